/*
 * Flags read by the updater states to decide how far the update runs without user input.
 */
namespace CoreLib.SoftwareUpdater
{
    public class SoftwareUpdaterOptions
    {
        public bool HideUserInterface { get; set; }

        public bool CheckForUpdates { get; set; }

        public bool DownloadAutomatically { get; set; }

        public bool InstallAutomatically { get; set; }
    }
}
