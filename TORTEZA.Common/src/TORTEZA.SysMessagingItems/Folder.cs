/*
 * Describes one mailbox folder. The constructor sets the id, mailbox name, parent id and name, and
 * leaves m_folderPath null, m_FolderType Unknown and FolderItemCount zero for callers to fill.
 */
namespace TORTEZA.SysMessagingItems
{
    public class Folder
    {
        public FolderID m_objFolderID;
        public string m_strMailboxName;
        public string m_strParentFolderID;
        public string m_strFolderName;
        public string m_folderPath;
        public FolderType m_FolderType;
        public int FolderItemCount;

        public Folder(FolderID p_objFolderID, string p_strMailboxName, string p_strParentFolderID, string p_strFolderName)
        {
            m_objFolderID = p_objFolderID;
            m_strMailboxName = p_strMailboxName;
            m_strParentFolderID = p_strParentFolderID;
            m_strFolderName = p_strFolderName;
        }
    }
}
