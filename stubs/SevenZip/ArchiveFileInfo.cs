// Stands in for SevenZipSharp's SevenZip.ArchiveFileInfo (one entry of an archive), as filled by
// the SevenZipExtractor stand-in from Debian's 7-Zip command line (7zz).
using System;

namespace SevenZip
{
    /// <summary>
    /// One archive entry. FileName has '\' between folders. DuplicateFilePath is the path of the
    /// entry's extracted copy on disk once ExtractFiles wrote it.
    /// </summary>
    public struct ArchiveFileInfo
    {
        public int Index;
        public string FileName;
        public bool IsDirectory;
        public ulong Size;
        public DateTime CreationTime;
        public DateTime LastAccessTime;
        public DateTime LastWriteTime;
        public string DuplicateFilePath;
    }
}
