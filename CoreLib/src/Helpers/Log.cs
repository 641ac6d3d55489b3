/*
 * Appends each line to a log file named after the entry assembly, such as App.log, resolved
 * against the current working directory.
 */
using System;
using System.IO;
using System.Reflection;

namespace CoreLib.Helpers
{
    public class Log
    {
        public static void WriteLine(string text)
        {
            string logFileName = Assembly.GetEntryAssembly().GetName().Name + ".log";
            File.AppendAllText(logFileName, text + Environment.NewLine);
        }

        public static void Write(Exception ex)
        {
            WriteLine(ex.ToString());
        }
    }
}
