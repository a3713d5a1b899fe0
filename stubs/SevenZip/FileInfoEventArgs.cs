// Stands in for SevenZipSharp's SevenZip.FileInfoEventArgs (the entry an extraction event is about).
using System;

namespace SevenZip
{
    public class FileInfoEventArgs : EventArgs
    {
        public ArchiveFileInfo FileInfo;

        public FileInfoEventArgs(ArchiveFileInfo p_objFileInfo)
        {
            FileInfo = p_objFileInfo;
        }
    }
}
