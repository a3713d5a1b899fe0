namespace TORTEZA.SysMessagingItems
{
    /// <summary>Identifies a note by its folder and its own id; ToString gives the id.</summary>
    public class NoteID
    {
        public FolderID m_objFolderID;
        public string strNoteID;

        public NoteID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, FolderType p_objFolderType)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID, p_objFolderType);
            strNoteID = p_strItemID;
        }

        public override string ToString()
        {
            return strNoteID;
        }
    }
}
