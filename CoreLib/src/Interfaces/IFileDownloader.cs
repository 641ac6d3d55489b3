namespace CoreLib.Interfaces
{
    /// <summary>
    /// Interface for file downloader. Makes it possible to unit test.
    /// </summary>
    public interface IFileDownloader
    {
        /// <summary>
        /// Downloads a file from the url and stores it in the specified file.
        /// </summary>
        /// <param name="url">The url to download from.</param>
        /// <param name="localFileName">Path and name of the file to store the result in.</param>
        void DownloadFile(string url, string localFileName);
    }
}
