namespace CoreLib.Interfaces
{
    /// <summary>
    /// Manages movnig and copying of files. Needed due to attempted unit tests.
    /// </summary>
    public interface IFileCopier
    {
        /// <summary>
        /// Moves the file.
        /// </summary>
        /// <param name="source">The file to move.</param>
        /// <param name="dest">Destination directory. No path will move the file in the directory the application is launched from: AppDomain.CurrentDomain.BaseDirectory;</param>
        void MoveFileIfExists(string source, string dest);

        /// <summary>
        /// Copies the file.
        /// </summary>
        /// <param name="source">The file to copy.</param>
        /// <param name="dest">Destination directory. No path will copy the file in the directory the application is launched from: AppDomain.CurrentDomain.BaseDirectory;</param>
        void CopyFile(string source, string dest);
    }
}
