/*
 * Shared set of collaborators handed to every updater state: the state holder, options, version
 * facts, and the file, download and process helpers.
 */
using CoreLib.Interfaces;

namespace CoreLib.SoftwareUpdater
{
    class SoftwareUpdaterStateContext
    {
        internal IStateContext StateContext { get; set; }
        internal SoftwareUpdaterOptions Options { get; set; }
        internal VersionChecker VersionChecker { get; set; }
        internal IFileDownloader FileDownloader { get; set; }
        internal IFileCopier FileCopier { get; set; }
        internal IProcessHelper ProcessHelper { get; set; }
    }
}
