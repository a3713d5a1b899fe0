namespace TORTEZA.SysMessagingItems
{
    /// <summary>Identifies a task by its folder and its own id; ToString gives the id.</summary>
    public class TaskID
    {
        public FolderID m_objFolderID;
        public string strTaskID;

        public TaskID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, FolderType p_objFolderType)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID, p_objFolderType);
            strTaskID = p_strItemID;
        }

        public override string ToString()
        {
            return strTaskID;
        }
    }
}
