/*
 * Provides version and location facts about the running assembly, plus static helpers that compare
 * versions and switch between normal and _Beta exe names.
 */
using System;
using System.IO;
using System.Reflection;

namespace CoreLib.SoftwareUpdater
{
    public class VersionChecker
    {
        private readonly Assembly _assembly;

        public VersionChecker()
        {
            // Falls back to the executing assembly when there is no entry assembly, as when the
            // code is hosted by an unmanaged process.
            _assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        }

        internal VersionChecker(Assembly assembly)
        {
            _assembly = assembly;
        }

        public Version GetCurrentVersion()
        {
            return _assembly.GetName().Version;
        }

        internal static Version GetVersionOfFile(string fileName)
        {
            return AssemblyName.GetAssemblyName(fileName).Version;
        }

        internal string ExeFileName
        {
            get { return Path.GetFileName(_assembly.Location); }
        }

        internal string ExeDirectory
        {
            get { return Path.GetDirectoryName(_assembly.Location); }
        }

        /// <summary>
        /// Any change in major version counts, even toward a lower one: 2.0 against 1.5 returns
        /// true, while 1.2 against 1.1 returns false.
        /// </summary>
        internal static bool NeedToUpgrade(Version currentVersion, Version onlineVersion)
        {
            if (currentVersion.Major != onlineVersion.Major)
                return true;
            return currentVersion < onlineVersion;
        }

        internal static bool IsBetaFileName(string assemblyLocation)
        {
            return assemblyLocation.Contains("_Beta.exe");
        }

        internal bool IsBeta
        {
            get
            {
                return IsBetaFileName(_assembly.Location);
            }
        }

        /// <summary>
        /// Replaces every ".exe" occurrence, so App.exe becomes App_Beta.exe; RemoveBetaFromExe
        /// reverses this.
        /// </summary>
        internal static string MakeBetaExe(string exeName)
        {
            return exeName.Replace(".exe", "_Beta.exe");
        }
        
        internal static string RemoveBetaFromExe(string exeName)
        {
            return exeName.Replace("_Beta.exe", ".exe");
        }
    }
}
