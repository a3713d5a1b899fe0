using System;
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
        /// Tests an item against the request's object filter: the item passes when the filter
        /// has no date range or when the item's own date (a mail's received time, or its sent
        /// time when it has none; an event's start; a note's or task's last modification) lies
        /// within dtFromDate..dtToDate. A contact has no date of its own and always passes.
        /// </summary>
        public void applyFilter(ref bool p_blPassed, GetParams p_objGetParams, object p_objItem, MailItemType p_objItemType)
        {
            p_blPassed = false;
            if (p_objItem == null)
                return;
            if (p_objGetParams == null || p_objGetParams.ObjectFilter == null)
            {
                p_blPassed = true;
                return;
            }

            DateTime? l_dtItemDate = null;
            switch (p_objItemType)
            {
                case MailItemType.MAIL:
                    Mail l_objMail = p_objItem as Mail;
                    if (l_objMail != null)
                        l_dtItemDate = l_objMail.ReceivedDateTime != DateTime.MinValue ? l_objMail.ReceivedDateTime : l_objMail.SentOn;
                    break;
                case MailItemType.CALENDAR:
                    AppointmentItem l_objAppointment = p_objItem as AppointmentItem;
                    if (l_objAppointment != null)
                        l_dtItemDate = l_objAppointment.Start;
                    break;
                case MailItemType.OLKNote:
                    NoteItem l_objNote = p_objItem as NoteItem;
                    if (l_objNote != null)
                        l_dtItemDate = l_objNote.LastModificationTime;
                    break;
                case MailItemType.Task_object:
                    TaskItem l_objTask = p_objItem as TaskItem;
                    if (l_objTask != null)
                        l_dtItemDate = l_objTask.LastModificationTime;
                    break;
                case MailItemType.Contact:
                    p_blPassed = p_objItem is ContactItem;
                    return;
            }

            if (l_dtItemDate == null)
                return;
            p_blPassed = l_dtItemDate.Value >= p_objGetParams.ObjectFilter.dtFromDate
                && l_dtItemDate.Value <= p_objGetParams.ObjectFilter.dtToDate;
        }
    }
}
