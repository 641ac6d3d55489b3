/*
 * First update step. When checks are enabled, it downloads the remote executable, compares its
 * assembly version with the running one, and then either proceeds toward downloading or ends the
 * flow with a null state. Proceeding always creates a SoftwareUpdaterDownloadingState.
 */
using System.IO;

namespace CoreLib.SoftwareUpdater
{
    public class SoftwareUpdaterCheckVersionState : SoftwareUpdaterStateBase
    {
        internal SoftwareUpdaterCheckVersionState(SoftwareUpdaterStateContext context)
            : base(context)
        {
        }

        protected override void StateThread()
        {
            if (_context.Options.CheckForUpdates)
            {
                ProgressBarValue = 0;
                ProgressBarMax = 1;
                // The remote name drops any _Beta suffix, so a beta build compares against the
                // release executable.
                _context.FileDownloader.DownloadFile(VersionChecker.RemoveBetaFromExe(_context.VersionChecker.ExeFileName), Defines.DownloadedExeForVersion);
                OnlineVersion = VersionChecker.GetVersionOfFile(Defines.DownloadedExeForVersion).ToString();
                LocalVersion = _context.VersionChecker.GetCurrentVersion().ToString();
                ProgressBarValue = 1;
                IsBusy = false;
                FirePropertyChanged("");

                // An upgrade is needed on any difference in major version or on a higher online
                // version. Without automatic download, the state waits idle for the user's
                // Proceed.
                if (VersionChecker.NeedToUpgrade(_context.VersionChecker.GetCurrentVersion(), VersionChecker.GetVersionOfFile(Defines.DownloadedExeForVersion)))
                {
                    if (_context.Options.DownloadAutomatically)
                        ProceedCommand.Execute(null);
                }
                else
                    _context.StateContext.SetState(null);

                File.Delete(Path.Combine(_context.VersionChecker.ExeDirectory, Defines.DownloadedExeForVersion));

            }
            else
                _context.StateContext.SetState(null);
        }

        public string OnlineVersion { get; private set; }
        public string LocalVersion { get; private set; }

        protected override void DoProceed()
        {
            _context.StateContext.SetState(new SoftwareUpdaterDownloadingState(_context));
        }
    }
}
