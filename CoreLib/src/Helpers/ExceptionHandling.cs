using System;

namespace CoreLib.Helpers
{
    public class ExceptionHandling
    {
        public delegate void OnExceptionDelegate(Exception ex);
        public static event OnExceptionDelegate OnException;

        /// <summary>
        /// Writes line to log and raises the OnException event with the exception
        /// </summary>
        public static void HandleException(Exception ex)
        {
            Log.WriteLine(ex.ToString());
            // Raising the event is skipped when nobody has subscribed, but the log line is always
            // written first.
            if (OnException != null)
                OnException(ex);
        }

        /// <summary>
        /// Writes line to log and raises the OnException event with the userMessage as the description
        /// </summary>
        public static void HandleException(string userMessage, Exception ex)
        {
            // The user message becomes the new exception's Message, and the original exception is
            // kept as its InnerException.
            HandleException(new ApplicationException(userMessage, ex));
        }
    }
}
