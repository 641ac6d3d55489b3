/*
 * Parses manifest lines of the form name or name|downloadonce into FileRecords, skipping blank
 * lines.
 */
using System;
using System.Collections.Generic;

namespace CoreLib.SoftwareUpdater
{
    static class UpdateFilesParser
    {
        internal static List<FileRecord> ParseLines(IEnumerable<string> lines)
        {
            var list = new List<FileRecord>();
            foreach (string line in lines)
            {
                if (!String.IsNullOrWhiteSpace(line))
                {
                    // Empty parts are dropped, so "|a.dll" gives FileName a.dll.
                    // "a.dll|DownloadOnce" sets DownloadOnce, because the flag is compared in
                    // lower case, and any other second part leaves it false.
                    string[] parts = line.Split(new[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
                    var record = new FileRecord { FileName = parts[0] };
                    if (parts.Length > 1 && parts[1].ToLower().Equals("downloadonce"))
                        record.DownloadOnce = true;
                    list.Add(record);
                }
            }
            return list;
        }

        internal class FileRecord
        {
            public string FileName { get; set; }
            public bool DownloadOnce { get; set; }
        }
    }
}
