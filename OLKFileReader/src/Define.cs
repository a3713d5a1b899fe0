/*
 * Declares the plain data types for reading OLK files: an exception code, an enum of property type
 * codes, and three field-only structs for an email, a folder's name and ids, and a record header.
 */
using System;

namespace OLKFileReader
{
    /// <summary>
    /// Its only member is 1, so a default olkException is 0, which matches no named member.
    /// </summary>
    internal enum olkException
    {
        FOLDER_HIERARCHY_IS_NOT_PROPER = 1
    }

    /// <summary>
    /// Aliases share numbers with earlier members, so a switch can hold only one name of each pair
    /// as a case.
    /// </summary>
    internal enum DataType
    {
        TypeString = 0x1D,
        TypeInt16 = 0x02,
        TypeInt32 = 0x03,
        TypeFloatSingle = 0x04,
        TypeFloatDouble = 0x05,
        TypeInt64 = 0x06,
        TypeTimeApp = 0x07,
        TypeInt32Error = 10,
        TypeBool = 11,
        TypeEmbedded = 13,
        TypeUInt64 = 20,

        TypeString8 = 30,
        TypeString16 = 31,
        TypeTimeSys = 64,
        TypeGUID = 72,
        TypeId = 32,
        TypeNewdateTime = 77,    // semi-confirmed

        // The same codes under the names the olk14 task and note parsers use.
        PtypInteger16 = TypeInt16,
        PtypInteger32 = TypeInt32,
        PtypeDateTime64 = TypeTimeApp,
        PtypBoolean = TypeBool,
        PtypBinary = TypeEmbedded,
        PtypString = TypeString16,
        PtypInteger64 = TypeId
    }

    /// <summary>
    /// FlagStartBy alone is nullable; the other unset DateTime fields read DateTime.MinValue.
    /// </summary>
    struct EmailItem
    {
        public string ParentId;
        public string ItemId;
        public string Subject;
        public string ConversationTopic;
        public string To;
        public string CC;
        public string Bcc;
        public string From;
        public string HeaderInfo;
        public string Body;
        public string AttachmentName;
        public string AttachmentCount;
        public string AttachmentSourceFileNo;
        public string MessageId;
        public string MessageSourceFileName;
        public string CalAttachment;
        public DateTime ReceivedTime;
        public DateTime SentTime;
        public DateTime LastModificationTime;
        public DateTime CreationTime;
        public string olkFilePath;
        public bool Unread;
        public string Importance;
        public string Categories;
        public DateTime? FlagStartBy;
        public DateTime FlagDueBy;
        public DateTime ReminderTime;
        public DateTime CompletedTime;
        public bool ReminderSet;
        public string SentOnBehalfOfEmailAddress;        
    }

    struct FolderObj
    {
        public string strFolderName;
        public string ParentFolderId;
        public string FolderType;
        public string FolderId;
    }
    /// <summary>
    /// The byte field DataType hides the DataType enum's name inside this struct.
    /// </summary>
    struct RecordInfo
    {
        public byte DataType;
        public byte Indentifier;
        public int Size;
    }
}
