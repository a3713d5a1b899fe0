// TEMPORARY (issue 5): declarations of the OLKReader16 members that OLKReader16.cs does not hold
// yet, so that the part compiles. Their owner (helper OLK16) writes them for real in
// OLKReader16.cs; delete this file as soon as those are there.
using System;
using System.IO;

namespace OLKFileReader
{
    internal partial class OLKReader16
    {
        private void raiseMailboxFoundEvent() { throw new NotImplementedException(); } // TODO(OLK16)
        private DirectoryInfo[] getDirectoryInfo(string p_strPath) { throw new NotImplementedException(); } // TODO(OLK16)
        private FileInfo[] getAllFiles(string p_strPath, string p_strPattern) { throw new NotImplementedException(); } // TODO(OLK16)
        private string getColumnNameForFolder(RecordInfo p_record) { throw new NotImplementedException(); } // TODO(OLK16)
        private string getColumnNameForEmail(RecordInfo p_record) { throw new NotImplementedException(); } // TODO(OLK16)
        private string getAttColumnName(RecordInfo p_record) { throw new NotImplementedException(); } // TODO(OLK16)
        private string readSingleItem(byte[] p_bytItem) { throw new NotImplementedException(); } // TODO(OLK16)
        private ushort ReverseBytes(ushort p_value) { throw new NotImplementedException(); } // TODO(OLK16)
        private uint ReverseBytes(uint p_value) { throw new NotImplementedException(); } // TODO(OLK16)
    }
}
