/*
 * Holds one mail as plain public fields. Only two fields are initialised: Importance starts at
 * Normal, and Attachments starts as an empty ArrayList, so code can add to it without a null
 * check. Unset dates are DateTime.MinValue, which the .eml writer checks for SentOn; FlagStartBy
 * is nullable instead. When read from .eml, To, CC and BCC hold "name<address>" entries joined by
 * ";".
 */
using System;
using System.Collections;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>A mail as a reader reports it.</summary>
    public class Mail
    {
        public MailID m_objMailID;
        public IPMClassType m_objIPMClassType;
        public string Subject;
        public string ConversationTopic;
        public string SenderName;
        public string SenderEmailAddress;
        public string SentOnBehalfOfName;
        public string SentOnBehalfOfEmailAddress;
        public string To;
        public string CC;
        public string BCC;
        public string Categories;
        public string Body;
        public string HTMLBody;
        public string RTFBody;
        public string FlagRequest;
        public string InternetMessageID;
        public string TransportMessageHeader;
        public string FolderPath;
        public string m_strEMLFilePath;
        public DateTime SentOn;
        public DateTime ReceivedDateTime;
        public DateTime LastModificationTime;
        public DateTime ReminderTime;
        public DateTime FlagDueBy;
        public DateTime FlagCompleted;
        public DateTime? FlagStartBy;
        public BodyFormat BodyFormat;
        public byte[] ByteArrHtmlBody;
        public Importance Importance = Importance.Normal;
        public OlFlagStatus FlagStatus;
        public bool UnRead;
        public bool ReminderSet;
        public int Size;
        public ArrayList Attachments = new ArrayList();
    }
}
