/*
 * Downloads remote files into a local root folder, and GetPathInRoot keeps every local target
 * inside that root. The remote base is fixed at construction, and each download appends the remote
 * file name to it.
 */
using System;
using System.IO;
using System.Net;
using CoreLib.Interfaces;

namespace CoreLib.Helpers
{
    class FileDownloader : IFileDownloader
    {
        private readonly string _remoteRootFolder;
        private readonly string _localRootFolder;

        /// <summary>
        /// Builds the base as root/programName/, adding the slash only when it is missing: root
        /// "updates" with program "App" gives "updates/App/".
        /// </summary>
        public FileDownloader(string remoteRootFolder, string localRootFolder, string programName)
        {
            _localRootFolder = localRootFolder;
            _remoteRootFolder = remoteRootFolder;
            if (!_remoteRootFolder.EndsWith("/"))
                _remoteRootFolder += "/";
            _remoteRootFolder += programName;
            _remoteRootFolder += "/";
        }

        #region IFileDownloader Members

        /// <summary>
        /// The local folder is created before the download. Only WebException is turned into an
        /// ApplicationException, so other failures, such as a rejected local path, propagate
        /// unchanged.
        /// </summary>
        public void DownloadFile(string remoteFileName, string localFileName)
        {
            string destPath = GetPathInRoot(localFileName);
            
            if (!Directory.Exists(Path.GetDirectoryName(destPath)))
                Directory.CreateDirectory(Path.GetDirectoryName(destPath));

            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.DownloadFile(_remoteRootFolder + remoteFileName, destPath);
                }
            }
            catch (WebException)
            {
                throw new ApplicationException("Could not download file " + remoteFileName);
               
            }
        }

        #endregion

        private string GetPathInRoot(string relativePath)
        {
            string root = Path.GetFullPath(String.IsNullOrEmpty(_localRootFolder) ? "." : _localRootFolder);
            string fullPath = Path.GetFullPath(Path.Combine(root, relativePath));
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ApplicationException("Invalid file name " + relativePath);
            return fullPath;
        }
    }
}
