namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies an attachment by the folder and item it belongs to and its number within the
    /// item; ToString gives m_strAttachmentID.
    /// </summary>
    public class AttachmentID
    {
        public FolderID m_objFolderID;
        public string m_strItemID;
        public string m_strAttachmentID;
        public IPMClassType m_objIPMClassType;

        public AttachmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, string p_strAttachmentID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            m_strItemID = p_strItemID;
            m_strAttachmentID = p_strAttachmentID;
        }

        public AttachmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, string p_strAttachmentID, IPMClassType p_objIPMClassType)
            : this(p_strReaderID, p_strMailboxID, p_strFolderID, p_strItemID, p_strAttachmentID)
        {
            m_objIPMClassType = p_objIPMClassType;
        }

        public override string ToString()
        {
            return m_strAttachmentID;
        }
    }
}
