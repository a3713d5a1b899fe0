namespace TORTEZA.SysMessagingItems
{
    /// <summary>Identifies a contact by its folder and its own id; ToString gives the id.</summary>
    public class ContactID
    {
        public FolderID m_objFolderID;
        public string strContactID;

        public ContactID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, FolderType p_objFolderType)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID, p_objFolderType);
            strContactID = p_strItemID;
        }

        public override string ToString()
        {
            return strContactID;
        }
    }
}
