using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>A note as a reader reports it; BodyFormat holds a BodyFormat value.</summary>
    public class NoteItem
    {
        public NoteID Note_ID;
        public IPMClassType m_objIPMClassType;
        public string Subject;
        public string Body;
        public string HTMLBody;
        public string RTFBody;
        public string Categories;
        public string FolderPath;
        public string SourceFilePath;
        public int BodyFormat;
        public DateTime CreationTime;
        public DateTime LastModificationTime;
    }
}
