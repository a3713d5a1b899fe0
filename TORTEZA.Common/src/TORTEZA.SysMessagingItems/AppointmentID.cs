/*
 * Pairs a FolderID with the item's own id. Both constructors build a new FolderID from the reader,
 * mailbox and folder ids, and the five-argument one also sets its FolderType. ToString returns
 * only the item id, so items with the same id in different folders print alike.
 */
namespace TORTEZA.SysMessagingItems
{
    /// <summary>Identifies a calendar item by its folder and its own id; ToString gives the id.</summary>
    public class AppointmentID
    {
        public FolderID m_objFolderID;
        public string strCalendarID;

        public AppointmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            strCalendarID = p_strItemID;
        }

        public AppointmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, FolderType p_objFolderType)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID, p_objFolderType);
            strCalendarID = p_strItemID;
        }

        public override string ToString()
        {
            return strCalendarID;
        }
    }
}
