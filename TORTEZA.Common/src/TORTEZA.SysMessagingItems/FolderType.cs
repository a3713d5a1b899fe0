/*
 * Lists folder kinds, several of them near-duplicate names such as Task, Tasks, TaskFolder and
 * TASKSFOLDER. Unknown comes first, so it is the value of any unset FolderType field.
 */
namespace TORTEZA.SysMessagingItems
{
    /// <summary>Kind of folder an item or folder id belongs to.</summary>
    public enum FolderType
    {
        Unknown,
        Mail,
        MAILFOLDER,
        NormalMailFolder,
        SpecialFolder,
        SearchFolder,
        Inbox,
        InboxFolder,
        SentItemsFolder,
        DraftsFolder,
        DeletedItemsFolder,
        UserDefinedFolder,
        Calendar,
        Contact,
        Contacts,
        Journal,
        JournalFolder,
        Note,
        NOTES,
        NOTESFOLDER,
        Task,
        Tasks,
        TaskFolder,
        TASKSFOLDER
    }
}
