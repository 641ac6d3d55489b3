/*
 * Moves and copies files given as paths relative to a root folder, resolving each one through
 * GetPathInRoot so the result stays inside that root. Both operations create the destination
 * folder first and replace an existing destination file. Any failure, including a path outside the
 * root, is rethrown as an ApplicationException that names the source.
 */
using System;
using System.IO;
using CoreLib.Interfaces;

namespace CoreLib.Helpers
{
    class FileCopier : IFileCopier
    {
        private readonly string _rootFolder;

        public FileCopier(string rootFolder)
        {
            _rootFolder = rootFolder;
        }

        #region IFileCopier Members

        /// <summary>
        /// Returns quietly when the source is missing, so a caller can back up a file that may not
        /// exist yet.
        /// </summary>
        public void MoveFileIfExists(string source, string dest)
        {
            try
            {
                string sourcePath = GetPathInRoot(source);
                if (!File.Exists(sourcePath))
                    return;
                
                string destPath = GetPathInRoot(dest);
                if (!Directory.Exists(Path.GetDirectoryName(destPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(destPath));

                if(File.Exists(destPath)) // File.Move doesn't overwrite, so delete first
                    File.Delete(destPath);

                File.Move(sourcePath, destPath);

            }
            catch (Exception)
            {
                throw new ApplicationException("Could not backup file " + source);
            }
        }

        public void CopyFile(string source, string dest)
        {
            try
            {
                string sourcePath = GetPathInRoot(source);
                string destPath = GetPathInRoot(dest);

                if (!Directory.Exists(Path.GetDirectoryName(destPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(destPath));

                File.Copy(sourcePath, destPath, true);
            }
            catch (Exception)
            {
                throw new ApplicationException("Could not copy file " + source);
            }
        }

        #endregion

        /// <summary>
        /// Rejects any path that resolves outside the root: with root C:\App, "..\x.dll" becomes
        /// C:\x.dll, fails the prefix check and throws. The separator is appended before the check
        /// so that a sibling such as C:\AppOld is not taken as inside C:\App. An empty root means
        /// the current directory.
        /// </summary>
        private string GetPathInRoot(string relativePath)
        {
            string root = Path.GetFullPath(String.IsNullOrEmpty(_rootFolder) ? "." : _rootFolder);
            string fullPath = Path.GetFullPath(Path.Combine(root, relativePath));
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ApplicationException("Invalid file name " + relativePath);
            return fullPath;
        }
    }
}
