/*
 * Name tables for email items and category labels. EmailProp holds static strings equal to their
 * own field names, like the item name classes. Categories holds label strings that each end in a
 * comma.
 */
namespace OLKFileReader
{
    /// <summary>
    /// Properties of OLK Email items
    /// </summary>
    public class EmailProp
    {
        /// <summary>
        /// ParentId, ItemId, Subject, Categories and ReminderTime carry the same text as in the
        /// calendar and task name classes, so the text alone does not show which item kind a name
        /// belongs to.
        /// </summary>
        public static string ParentId = "ParentId";
        public static string ItemId = "ItemId";
        public static string Subject = "Subject";
        public static string ConversationTopic = "ConversationTopic";
        public static string To = "To";
        public static string CC = "CC";
        public static string Bcc = "Bcc";
        public static string From = "From";
        public static string HeaderInfo = "HeaderInfo";
        public static string Body = "Body";
        public static string AttachmentName = "AttachmentName";
        public static string MessageId = "MessageId";
        public static string MessageSourceFileName = "MessageSourceFileName";
        public static string CalAttachment = "CalAttachment";

        public static string ReceivedTime = "ReceivedTime";
        public static string SentTime = "SentTime";        
        public static string LastModificationTime = "LastModificationTime";

        public static string Unread = "Unread";
        public static string Importance = "Importance";
        public static string Categories = "Categories";

        public static string FlagStartBy = "FlagStartBy";
        public static string FlagDueBy = "FlagDueBy";
        public static string ReminderTime = "ReminderTime";
        public static string CompletedTime = "CompletedTime";
        public static string ReminderSet = "ReminderSet";
        public static string SentOnBehalfOfEmailAddress = "SentOnBehalfOfEmailAddress";       
    }

    /// <summary>
    /// Each label ends with a comma, so joining labels yields a comma-terminated list: Travel then
    /// Team gives "Travel,Team,". Holiday_Card starts with a space and reads "Holiday Cards" in the
    /// plural, so Team then Holiday_Card gives "Team, Holiday Cards,".
    /// </summary>
    public class Categories
    {
        public static string Red_Categories = "Red Categories,";
        public static string Orange_Categories = "Orange Categories,";
        public static string Travel = "Travel,";
        public static string Team = "Team,";
        public static string Personal = "Personal,";
        public static string Networking = "Networking,";
        public static string Manager = "Manager,";
        public static string Junk = "Junk,";
        public static string Holiday = "Holiday,";
        public static string Friends = "Friends,";
        public static string Family = "Family,";
        public static string Category_Amrila = "Category Amrila,";
        public static string Archive_CMW = "Archive CMW,";
        public static string Blue_Categories = "Blue Categories,";
        public static string Holiday_Card = " Holiday Cards,";
    }
}
