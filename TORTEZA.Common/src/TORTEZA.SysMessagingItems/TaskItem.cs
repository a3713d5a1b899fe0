using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>A task as a reader reports it; BodyFormat, Importance and Priority hold values of the enums of those names.</summary>
    public class TaskItem
    {
        public TaskID Task_ID;
        public IPMClassType m_objIPMClassType;
        public string Subject;
        public string Body;
        public string HTMLBody;
        public string RTFBody;
        public string Categories;
        public string FolderPath;
        public string SourceFilePath;
        public int BodyFormat;
        public int Importance;
        public int Priority;
        public int PercentComplete;
        public bool Complete;
        public bool ReminderSet;
        public Status Status;
        public DateTime CreationTime;
        public DateTime LastModificationTime;
        public DateTime StartDate;
        public DateTime DueDate;
        public DateTime DateCompleted;
        public DateTime ReminderTime;
    }
}
