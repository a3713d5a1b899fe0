/*
 * Identifies a folder by reader id, mailbox id and folder id. The four-argument constructor chains
 * to the three-argument one and then sets the type, which otherwise stays FolderType.Unknown.
 * ToString returns only the folder id, which is what MailID and AppointmentID build on.
 */
namespace TORTEZA.SysMessagingItems
{
    /// <summary>Identifies a folder of a mailbox read by one reader.</summary>
    public class FolderID
    {
        public string m_strReaderID;
        public string m_strMailboxID;
        public string m_strFolderID;
        public FolderType m_FolderType;

        public FolderID(string p_strReaderID, string p_strMailboxID, string p_strFolderID)
        {
            m_strReaderID = p_strReaderID;
            m_strMailboxID = p_strMailboxID;
            m_strFolderID = p_strFolderID;
        }

        public FolderID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, FolderType p_objFolderType)
            : this(p_strReaderID, p_strMailboxID, p_strFolderID)
        {
            m_FolderType = p_objFolderType;
        }

        public override string ToString()
        {
            return m_strFolderID;
        }
    }
}
