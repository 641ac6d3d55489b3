namespace CoreLib.Helpers
{
    using System;

    /// <summary>
    /// This class offers help with command line and activation arguments when using ClickOnce.
    /// </summary>
    public class CommandLine
    {
        /// <summary>
        /// Gets the supplied file name, with or without path, from the ActivationArgs. This only works when using Click Once. Note that
        /// this method generates an UriFormatException if the sent ActivationArg is invalid(e.g. a short string). Be aware of that if you unit test
        /// this methodt.
        /// </summary>
        /// <returns>The complete file name, including the path, or an empty string if no switch was supplied.</returns>
        public static string GetFileName()
        {
            if (AppDomain.CurrentDomain.SetupInformation.ActivationArguments != null)
            {
                if (AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData != null)
                {
                    if (AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData.Length > 0)
                    {
                        var url = AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData[0];
                        var uri = new Uri(url);
                        return uri.LocalPath;
                    }
                }
            }

            var arguments = Environment.GetCommandLineArgs();

            if (arguments.Length == 2)
            {
                return arguments[1];
            }

            return "";
        }
    }
}
