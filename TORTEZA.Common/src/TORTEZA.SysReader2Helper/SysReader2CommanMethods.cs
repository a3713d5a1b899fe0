using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.SysReader2Helper
{
    /// <summary>
    /// Helpers shared by the Reader2 readers.
    /// </summary>
    public class SysReader2CommanMethods
    {
        /// <summary>
        /// Tests an item against the request's object filter: the item passes when it is there and
        /// is of the kind asked.
        /// </summary>
        public void applyFilter(ref bool p_blPassed, GetParams p_objGetParams, object p_objItem, MailItemType p_objItemType)
        {
            switch (p_objItemType)
            {
                case MailItemType.MAIL:
                    p_blPassed = p_objItem is Mail;
                    break;
                case MailItemType.CALENDAR:
                    p_blPassed = p_objItem is AppointmentItem;
                    break;
                case MailItemType.Contact:
                    p_blPassed = p_objItem is ContactItem;
                    break;
                case MailItemType.OLKNote:
                    p_blPassed = p_objItem is NoteItem;
                    break;
                case MailItemType.Task_object:
                    p_blPassed = p_objItem is TaskItem;
                    break;
            }
        }
    }
}
