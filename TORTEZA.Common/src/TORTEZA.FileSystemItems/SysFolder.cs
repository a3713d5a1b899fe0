/*
 * Describes one folder as plain public fields: its names, path, parent and own ids, type and three
 * timestamps, with no behaviour of its own.
 */
using System;

namespace TORTEZA.FileSystemItems
{
    /// <summary>A folder found in an image.</summary>
    public class SysFolder
    {
        public string Name;
        public string ShortName;
        public string FolderPath;
        public long ParentFolderID;
        public FolderID FolderID;
        public SysFolderType FolderType;
        public DateTime Created;
        public DateTime Modified;
        public DateTime LastAccess;
    }
}
