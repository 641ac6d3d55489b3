using System;
using System.Linq;
using CoreLib.Helpers;

namespace CoreLibExample
{
    /// <summary>
    /// A short example of CoreLib's helpers. Run it with one file name as argument.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("Build date: " + VersionHelper.BuildDate);
            Console.WriteLine("Build time: " + VersionHelper.BuildTime);
            Console.WriteLine("Copyright: " + VersionHelper.Copyright);
            Console.WriteLine("File: " + CommandLine.GetFileName());

            var names = CountryNames.Names;
            Console.WriteLine("Countries: " + names.Count + ", the first: " + String.Join(", ", names.Take(3)));

            // The message is printed here and the exception is written to CoreLibExample.log.
            ExceptionHandling.OnException += ex => Console.WriteLine("Handled: " + ex.Message);
            ExceptionHandling.HandleException("The example could not go on", new InvalidOperationException("Example error"));
        }
    }
}
