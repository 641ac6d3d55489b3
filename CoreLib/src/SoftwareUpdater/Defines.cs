namespace CoreLib.SoftwareUpdater
{
    /// <summary>
    /// Provides defines for the SoftwareUpdater.
    /// </summary>
    public static class Defines
    {
        /// <summary>
        /// Beta site address.
        /// </summary>
        internal const string BetaSite = "http://203.0.113.10:9100/Downloads/";

        /// <summary>
        /// Official site address.
        /// </summary>
        internal const string OnlineSite = "http://www.updates.example/Downloads/";

        /// <summary>
        /// This file exists on the server and contains information about which files to download during updates, and the structure of the installation folder.
        /// </summary>
        internal const string UpdateFiles = "UpdateFiles.txt";

        /// <summary>
        /// Internal, unlike the names below, so it is visible only within this assembly and any
        /// assemblies it grants internal access to.
        /// </summary>
        internal const string UnitTest = "UnitTest";

        /// <summary>
        /// These names are public so code outside CoreLib can refer to them; each value is spelled
        /// exactly like its constant name.
        /// </summary>
        public const string ArriveNotifier = "ArriveNotifier";
        public const string OneLoftManager = "OneLoftManager";
        public const string InternetTime = "InternetTime";
        public const string FancierSuite = "FancierSuite";

        /// <summary>
        /// Stored in the registry as the exe file name.
        /// </summary>
        internal const string DownloadedExeForVersion = "DownloadedExeForVersion";

        /// <summary>
        /// Stored in the registry as the current version. 
        /// </summary>
        internal const string DownloadedVersion = "DownloadedVersion";

        /// <summary>
        /// The folder to backup old versions to.
        /// </summary>
        internal const string BackupFolder = "BackupVersions";

        /// <summary>
        /// Public as well, with a value identical to its name.
        /// </summary>
        public const string Auto = "Auto";
    }
}
