namespace CoreLib.Interfaces
{
    /// <summary>
    /// Interface for file downloader. Makes it possible to unit test.
    /// </summary>
    public interface IFileDownloader
    {
        /// <summary>
        /// Downloads a file from the remote folder and stores it in the specified file.
        /// </summary>
        /// <param name="remoteFileName">The name of the file in the remote folder.</param>
        /// <param name="localFileName">Path and name of the file to store the result in.</param>
        void DownloadFile(string remoteFileName, string localFileName);
    }
}
