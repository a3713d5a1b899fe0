/*
 * Message classes that attachment ids, notes and tasks carry to tell item kinds apart.
 */
namespace TORTEZA.SysMessagingItems
{
    /// <summary>Message class of an item.</summary>
    public enum IPMClassType
    {
        /// <summary>
        /// UNKNOWN is zero, so AttachmentID's five-argument constructor leaves this value.
        /// </summary>
        UNKNOWN,
        Email,
        Appointment,
        Contact,
        Note,
        ActiveSyncNote,
        Task,
        ActiveSyncTask
    }
}
