/*
 * Pairs a FolderID with the mail's own id, the same shape as AppointmentID. Each constructor
 * builds a new FolderID, and the five-argument one also gives it a FolderType. ToString returns
 * only the mail id, not the folder part.
 */
namespace TORTEZA.SysMessagingItems
{
    /// <summary>Identifies a mail by its folder and its own id; ToString gives the id.</summary>
    public class MailID
    {
        public FolderID m_objFolderID;
        public string m_strMailID;

        public MailID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            m_strMailID = p_strItemID;
        }

        public MailID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, FolderType p_objFolderType)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID, p_objFolderType);
            m_strMailID = p_strItemID;
        }

        public override string ToString()
        {
            return m_strMailID;
        }
    }
}
