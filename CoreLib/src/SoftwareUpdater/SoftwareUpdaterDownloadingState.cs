/*
 * Downloads the update manifest, then each file it lists, into the downloaded-version folder,
 * advancing progress once per file. Proceeding, which happens automatically when
 * InstallAutomatically is set, moves to installing.
 */
using System.IO;

namespace CoreLib.SoftwareUpdater
{
    public class SoftwareUpdaterDownloadingState : SoftwareUpdaterStateBase
    {
        internal SoftwareUpdaterDownloadingState(SoftwareUpdaterStateContext context)
            : base(context)
        {
        }

        protected override void StateThread()
        {
            ProgressBarValue = 0;
            ProgressBarMax = 1;

            // The manifest comes first because its lines name the files to fetch.
            _context.FileDownloader.DownloadFile(Defines.UpdateFiles, Path.Combine(Defines.DownloadedVersion, Defines.UpdateFiles));
            ProgressBarValue = 1;

            var filesToUpdate = UpdateFilesParser.ParseLines(File.ReadAllLines(Path.Combine(Defines.DownloadedVersion, Defines.UpdateFiles)));
            ProgressBarValue = 0;
            ProgressBarMax = filesToUpdate.Count;
            foreach (UpdateFilesParser.FileRecord fileRecord in filesToUpdate)
            {
                // A downloadonce file is fetched only when it is missing from the exe folder.
                // Every other file is fetched on each update.
                if (!fileRecord.DownloadOnce || !File.Exists(Path.Combine(_context.VersionChecker.ExeDirectory, fileRecord.FileName)))
                {
                    _context.FileDownloader.DownloadFile(fileRecord.FileName, Path.Combine(Defines.DownloadedVersion, fileRecord.FileName));
                    
                }
                ProgressBarValue += 1;
            }
            IsBusy = false;
            if(_context.Options.InstallAutomatically)
                ProceedCommand.Execute(null);
        }

        protected override void DoProceed()
        { 
            _context.StateContext.SetState(new SoftwareUpdaterInstallingState(_context));
        }

    }
}
