/*
 * For each manifest entry, moves the installed file into a backup folder named after the current
 * version, then copies the downloaded file into its place. Afterwards it switches to
 * SoftwareUpdaterSucceededState. Proceed and Cancel are both reported as disabled throughout.
 */
using System;
using System.IO;

namespace CoreLib.SoftwareUpdater
{
    public class SoftwareUpdaterInstallingState : SoftwareUpdaterStateBase
    {
        internal SoftwareUpdaterInstallingState(SoftwareUpdaterStateContext context) : base(context)
        {
        }

        protected override void StateThread()
        {
            ProgressBarValue = 0;

            var filesToCopy = UpdateFilesParser.ParseLines(File.ReadAllLines(Path.Combine(Defines.DownloadedVersion, Defines.UpdateFiles)));
            ProgressBarMax = filesToCopy.Count * 2;
            foreach (UpdateFilesParser.FileRecord fileRecord in filesToCopy)
            {
                string fileName = fileRecord.FileName;

                // On a beta install the main exe keeps its _Beta name, so a downloaded App.exe
                // replaces App_Beta.exe.
                if (_context.VersionChecker.IsBeta && 
                    VersionChecker.RemoveBetaFromExe(_context.VersionChecker.ExeFileName).ToLower() == fileRecord.FileName.ToLower())
                    fileName = VersionChecker.MakeBetaExe(fileName);

                string sourceFile = Path.Combine(Defines.DownloadedVersion, fileRecord.FileName);
                string destBackupFile = Path.Combine(Defines.BackupFolder,  _context.VersionChecker.GetCurrentVersion().ToString(), fileRecord.FileName);

                if (!fileRecord.DownloadOnce || !File.Exists(Path.Combine(_context.VersionChecker.ExeDirectory, fileName)))
                {
                    _context.FileCopier.MoveFileIfExists(fileName, destBackupFile);
                }
                ProgressBarValue += 1;
                // The check is repeated after the move. An existing downloadonce file is neither
                // moved nor replaced, while a missing one is copied in. Any other file was moved
                // away above and is always copied.
                if (!fileRecord.DownloadOnce || !File.Exists(Path.Combine(_context.VersionChecker.ExeDirectory, fileName)))
                {
                    _context.FileCopier.CopyFile(sourceFile, fileName);
                }
                ProgressBarValue += 1;
            }
            _context.StateContext.SetState(new SoftwareUpdaterSucceededState(_context));
        }

        protected override bool CanCancel()
        {
            return false;
        }

        protected override bool CanProceed()
        {
            return false;
        }

        protected override void DoProceed()
        {
        }
    }
}
