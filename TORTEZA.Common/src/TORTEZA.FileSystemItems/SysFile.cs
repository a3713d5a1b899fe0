using System;
using System.Collections.Generic;

namespace TORTEZA.FileSystemItems
{
    /// <summary>A file found in an image: names, paths, ids, dates, sizes and its extents.</summary>
    public class SysFile
    {
        public string Name;
        public string ShortName;
        public string FolderPath;
        public string SavedFilePath;
        public FileID FileID;
        public List<FolderID> ParentFolderIDs;
        public DateTime Created;
        public DateTime Modified;
        public DateTime LastAccess;
        public long ActualSize;
        public long SizeOnDisk;
        public List<long> Sizes;
        public List<long> Offsets;
        public List<string> FilePath;
    }
}
