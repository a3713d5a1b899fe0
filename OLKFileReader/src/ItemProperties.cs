/*
 * Name tables and plain record classes for calendar, contact, note and task items. The Prop
 * classes hold static strings whose values equal their own field names, such as Subject holding
 * "Subject". The Item classes are field-only holders whose public fields mostly share those names,
 * so a name from a Prop class lines up with the same-named field of the matching Item class. None
 * of the Item classes declares initializers, so each field starts at its type default: null for
 * strings and object, false for bools, 0 for numbers and DateTime.MinValue for dates.
 */
using System;

namespace OLKFileReader
{
    /// <summary>
    /// Property names for calendar appointments. Every name here has a same-named field in CalItem,
    /// which also has CalFilePath, Size and FolderType with no name here. These are static fields,
    /// not const, so they cannot serve as switch case labels and any code can reassign them.
    /// </summary>
    public class AppointmentItemProp
    {
        /// <summary>
        /// ParentId and ItemId carry the same text in ContactsProp, NotesProp and TasksProp, so the
        /// text alone does not tell item kinds apart.
        /// </summary>
        public static string ParentId = "ParentId";
        public static string ItemId = "ItemId";
        public static string Subject = "Subject";
        public static string To = "To";
        public static string From = "From";
        public static string Location = "Location";
        public static string Body = "Body";
        public static string AttachmentName = "AttachmentName";
        public static string StartDateTime = "StartDateTime";
        public static string CreationTime = "CreationTime";
        public static string LastModificationTime = "LastModificationTime";
        public static string EndDateTime = "EndDateTime";
        public static string AllDayEvent = "AllDayEvent";
        public static string AttachmentFilePath = "AttachmentFilePath";

        /// <summary>
        /// In CalItem, IsRecurring is held as a string while ReminderSet is a bool, so these two
        /// flags end up in different forms.
        /// </summary>
        public static string IsRecurring = "IsRecurring";
        public static string ReminderSet = "ReminderSet";

        public static string Duration = "Duration";
        public static string Categories = "Categories";
        public static string Status = "Status";

        /// <summary>
        /// RecurrenceObject names an object-typed field in CalItem, so anything reading that field
        /// must cast it back to the stored type.
        /// </summary>
        public static string RecurrenceObject = "RecurrenceObject";
        public static string ReminderTime = "ReminderTime";
        public static string Unread = "Unread";        
        public static string TimeZone = "TimeZone";

        public static string Organizer = "Organizer";
        public static string ResponseStatus = "ResponseStatus";
        public static string IsPrivate = "IsPrivate";

    }

    /// <summary>
    /// Properties of Olk Contact item
    /// </summary>
    public class ContactsProp
    {        
        public static string HomeEmail = "HomeEmail";
        public static string OtherEmail = "OtherEmail";
        public static string WorkEmail = "WorkEmail";
        public static string ContactNotesBody = "ContactNotesBody";
        /// <summary>
        /// ContactsProp and ContactsItemProp hold the same names except here: this class has
        /// UserPhotoSourceFileNumber where ContactsItemProp has UserPhotoSourceFilePath, and only
        /// the latter matches a field in ContactsItem.
        /// </summary>
        public static string UserPhotoSourceFileNumber = "UserPhotoSourceFileNumber";      
        public static string IMAddress = "IMAddress";
        public static string Date2 = "Date2";
        public static string HomeWebAddress = "HomeWebAddress";
        public static string Date1 = "Date1";
        public static string AstrologicalSign = "AstrologicalSign";
        public static string WorkWebAddress = "WorkWebAddress";
        public static string Title = "Title";
        public static string Anniversary = "Anniversary";
        public static string Birthday = "Birthday";
        public static string Custom1 = "Custom1";
        public static string Custom2 = "Custom2";
        public static string Custom3 = "Custom3";
        public static string Custom4 = "Custom4";
        public static string Custom5 = "Custom5";
        public static string Custom6 = "Custom6";
        public static string Custom7 = "Custom7";
        public static string Custom8 = "Custom8";
        public static string NickName = "NickName";
        public static string OtherPhone1 = "OtherPhone1";
        public static string OtherPhone2 = "OtherPhone2";
        public static string OtherPhone3 = "OtherPhone3";
        public static string OtherPhone4 = "OtherPhone4";
        public static string Children = "Children";
        public static string Age = "Age";
        public static string Spouse = "Spouse";
        public static string BloodType = "BloodType";
        public static string Interests = "Interests";
        public static string Suffix = "Suffix";
        public static string AssistantTelephoneNumber = "AssistantTelephoneNumber";
        public static string PrimaryTelephoneNumber = "PrimaryTelephoneNumber";
        public static string Business2TelephoneNumber = "Business2TelephoneNumber";
        public static string MobileTelephoneNumber = "MobileTelephoneNumber";
        public static string PagerNumber = "PagerNumber";
        public static string BusinessFaxNumber = "BusinessFaxNumber";
        public static string BusinessTelephoneNumber = "BusinessTelephoneNumber";
        public static string OfficeLocation = "OfficeLocation";
        public static string Department = "Department";
        public static string BusinessAddressCountry = "BusinessAddressCountry";
        public static string BusinessAddressPostalCode = "BusinessAddressPostalCode";
        public static string BusinessAddressState = "BusinessAddressState";
        public static string BusinessAddressCity = "BusinessAddressCity";
        public static string BusinessAddressStreet = "BusinessAddressStreet";
        public static string ContactFilePath = "ContactFilePath";
        public static string FirstName = "FirstName";
        public static string LastName = "LastName";
        public static string MiddleName = "MiddleName";
        public static string ParentId = "ParentId";
        public static string ItemId = "ItemId";
        public static string Categories = "Categories";
        public static string HomeAddressStreet = "HomeAddressStreet";
        public static string HomeAddressCity = "HomeAddressCity";
        public static string HomeAddressState = "HomeAddressState";
        public static string HomeAddressCountry = "HomeAddressCountry";
        public static string HomeAddressPostalCode = "HomeAddressPostalCode";
        public static string HomeTelephoneNumber = "HomeTelephoneNumber";
        public static string Home2TelephoneNumber = "Home2TelephoneNumber";
        public static string HomeFaxNumber = "HomeFaxNumber";
        public static string CompanyName = "CompanyName";
        public static string JobTitle = "JobTitle";

    }


    /// <summary>
    /// Properties of Olk Contact item
    /// </summary>
    public class ContactsItemProp
    {
        /// <summary>
        /// Each name here has a field of the same name in ContactsItem; that class's lowercase size
        /// field has no name in this list.
        /// </summary>
        public static string HomeEmail = "HomeEmail";
        public static string OtherEmail = "OtherEmail";
        public static string WorkEmail = "WorkEmail";
        public static string ContactNotesBody = "ContactNotesBody";
        public static string UserPhotoSourceFilePath = "UserPhotoSourceFilePath";
        public static string IMAddress = "IMAddress";
        public static string Date2 = "Date2";
        public static string HomeWebAddress = "HomeWebAddress";
        public static string Date1 = "Date1";
        public static string AstrologicalSign = "AstrologicalSign";
        public static string WorkWebAddress = "WorkWebAddress";
        public static string Title = "Title";
        public static string Anniversary = "Anniversary";
        public static string Birthday = "Birthday";
        public static string Custom1 = "Custom1";
        public static string Custom2 = "Custom2";
        public static string Custom3 = "Custom3";
        public static string Custom4 = "Custom4";
        public static string Custom5 = "Custom5";
        public static string Custom6 = "Custom6";
        public static string Custom7 = "Custom7";
        public static string Custom8 = "Custom8";
        public static string NickName = "NickName";
        public static string OtherPhone1 = "OtherPhone1";
        public static string OtherPhone2 = "OtherPhone2";
        public static string OtherPhone3 = "OtherPhone3";
        public static string OtherPhone4 = "OtherPhone4";
        public static string Children = "Children";
        public static string Age = "Age";
        public static string Spouse = "Spouse";
        public static string BloodType = "BloodType";
        public static string Interests = "Interests";
        public static string Suffix = "Suffix";
        public static string AssistantTelephoneNumber = "AssistantTelephoneNumber";
        public static string PrimaryTelephoneNumber = "PrimaryTelephoneNumber";
        public static string Business2TelephoneNumber = "Business2TelephoneNumber";
        public static string MobileTelephoneNumber = "MobileTelephoneNumber";
        public static string PagerNumber = "PagerNumber";
        public static string BusinessFaxNumber = "BusinessFaxNumber";
        public static string BusinessTelephoneNumber = "BusinessTelephoneNumber";
        public static string OfficeLocation = "OfficeLocation";
        public static string Department = "Department";
        public static string BusinessAddressCountry = "BusinessAddressCountry";
        public static string BusinessAddressPostalCode = "BusinessAddressPostalCode";
        public static string BusinessAddressState = "BusinessAddressState";
        public static string BusinessAddressCity = "BusinessAddressCity";
        public static string BusinessAddressStreet = "BusinessAddressStreet";
        public static string ContactFilePath = "ContactFilePath";
        public static string FirstName = "FirstName";
        public static string LastName = "LastName";
        public static string MiddleName = "MiddleName";
        public static string ParentId = "ParentId";
        public static string ItemId = "ItemId";
        public static string Categories = "Categories";
        public static string HomeAddressStreet = "HomeAddressStreet";
        public static string HomeAddressCity = "HomeAddressCity";
        public static string HomeAddressState = "HomeAddressState";
        public static string HomeAddressCountry = "HomeAddressCountry";
        public static string HomeAddressPostalCode = "HomeAddressPostalCode";
        public static string HomeTelephoneNumber = "HomeTelephoneNumber";
        public static string Home2TelephoneNumber = "Home2TelephoneNumber";
        public static string HomeFaxNumber = "HomeFaxNumber";
        public static string CompanyName = "CompanyName";
        public static string JobTitle = "JobTitle";

    }

    /// <summary>
    /// Holder for one contact. Every field except size is a string, including Birthday,
    /// Anniversary, Age, Date1 and Date2, so dates and numbers keep whatever text was stored, and
    /// no parsing or range check happens here.
    /// </summary>
    public class ContactsItem
    {
      
        public string HomeEmail;
        public string OtherEmail;
        public string WorkEmail;
        public string ContactNotesBody;
        /// <summary>
        /// This name matches ContactsItemProp.UserPhotoSourceFilePath; the ContactsProp entry in
        /// the same position is UserPhotoSourceFileNumber and would not match.
        /// </summary>
        public string UserPhotoSourceFilePath;
        public string IMAddress;
        public string Date2;
        public string HomeWebAddress;
        public string Date1;
        public string AstrologicalSign;
        public string WorkWebAddress;
        public string Title;
        public string Anniversary;
        public string Birthday;
        public string Custom1;
        public string Custom2;
        public string Custom3;
        public string Custom4;
        public string Custom5;
        public string Custom6;
        public string Custom7;
        public string Custom8;
        public string NickName;
        public string OtherPhone1;
        public string OtherPhone2;
        public string OtherPhone3;
        public string OtherPhone4;
        public string Children;
        public string Age;
        public string Spouse;
        public string BloodType;
        public string Interests;
        public string Suffix;
        public string AssistantTelephoneNumber;
        public string PrimaryTelephoneNumber;
        public string Business2TelephoneNumber;
        public string MobileTelephoneNumber;
        public string PagerNumber;
        public string BusinessFaxNumber;
        public string BusinessTelephoneNumber;
        public string OfficeLocation;
        public string Department;
        public string BusinessAddressCountry;
        public string BusinessAddressPostalCode;
        public string BusinessAddressState;
        public string BusinessAddressCity;
        public string BusinessAddressStreet;
        public string ContactFilePath;
        public string FirstName;
        public string LastName;
        public string MiddleName;
        public string ParentId;
        public string ItemId;
        public string Categories;
        public string HomeAddressStreet;
        public string HomeAddressCity;
        public string HomeAddressState;
        public string HomeAddressCountry;
        public string HomeAddressPostalCode;
        public string HomeTelephoneNumber;
        public string Home2TelephoneNumber;
        public string HomeFaxNumber;
        public string CompanyName;
        public string JobTitle;
        /// <summary>
        /// The only non-string and only lowercase field; it reads 0 until set and has no entry in
        /// ContactsItemProp.
        /// </summary>
        public int size;
    }

    /// <summary>
    /// Names for note items. TasksProp repeats these ten names with identical text and adds date,
    /// flag and priority names. NumberOfCategories pairs with an Int16 field in NotesItem and
    /// TasksItem.
    /// </summary>
    public class NotesProp
    {
        public static string ParentId = "ParentId";
        public static string ItemId = "ItemId";
        public static string Categories = "Categories";
        /// <summary>
        /// Three separate body names, so a note can carry HTML, plain-text and RTF bodies
        /// independently, each in its own string field.
        /// </summary>
        public static string HtmlBody = "HtmlBody";
        public static string TextBody = "TextBody";
        public static string RtfBody = "RtfBody";
        public static string CreationTime = "CreationTime";
        public static string LastModificationTime = "LastModificationTime";
        public static string Subject = "Subject";
        public static string NumberOfCategories = "NumberOfCategories";
    }

    public class TasksProp
    {
        public static string ParentId = "ParentId";
        public static string ItemId = "ItemId";
        public static string Categories = "Categories";
        public static string HtmlBody = "HtmlBody";
        public static string TextBody = "TextBody";
        public static string RtfBody = "RtfBody";
        public static string CreationTime = "CreationTime";
        public static string LastModificationTime = "LastModificationTime";
        public static string Subject = "Subject";
        public static string NumberOfCategories = "NumberOfCategories";
        
        /// <summary>
        /// These are the names TasksProp adds beyond NotesProp. Spellings such as RemainderTime,
        /// IsFlaged, IsOverDued and IsReccuring are the exact key text and field names, so matching
        /// code must use them as written.
        /// </summary>
        public static string StartDate = "StartDate";
        public static string DueDate = "DueDate";
        public static string RemainderTime = "RemainderTime";
        public static string CompletedTime = "CompletedTime";

        public static string IsFlaged = "IsFlaged";
        public static string IsOverDued = "IsOverDued";
        public static string IsCompleted = "IsCompleted";
        public static string IsReccuring = "IsReccuring";
        public static string Priority = "Priority";

    }

    /// <summary>
    /// Holder for one task: NotesItem's fields plus task dates, flags and Priority, with
    /// TaskFilePath in place of NoteFilePath. Dates are DateTime values, so a date never set reads
    /// as DateTime.MinValue rather than null.
    /// </summary>
    public class TasksItem
    {
        public string TaskFilePath;
        public string ParentId;
        public string ItemId;
        /// <summary>
        /// Int16 caps the count at 32767. It is held apart from the Categories string, and nothing
        /// here keeps the two in step.
        /// </summary>
        public Int16 NumberOfCategories;
        public string Categories;
        public string HtmlBody;
        public string TextBody;
        public string RtfBody;

        public DateTime CreationTime;
        public DateTime LastModificationTime;


        public string Subject;
        public DateTime StartDate;
        public DateTime DueDate;
        public DateTime RemainderTime;
        public DateTime CompletedTime;

        /// <summary>
        /// Flags default to false, so an unset flag looks the same as an explicit false.
        /// </summary>
        public bool IsFlaged;
        public bool IsOverDued;
        public bool IsCompleted;
        public bool IsReccuring;
        /// <summary>
        /// Priority is free text, not a number, so any ordering of priorities is left to the code
        /// that reads it.
        /// </summary>
        public string Priority;
    }
    /// <summary>
    /// Holder for one note. Each NotesProp name has a same-named field here, plus NoteFilePath,
    /// which has no name in NotesProp.
    /// </summary>
    public class NotesItem
    {
        public string NoteFilePath;        
        public string ParentId;
        public string ItemId;
        public Int16 NumberOfCategories;                
        public string Categories;
        public string HtmlBody;
        public string TextBody;
        public string RtfBody;

        public DateTime CreationTime;
        public DateTime LastModificationTime;
        

        public string Subject;
    }

    /// <summary>
    /// Holder for one calendar item. ReminderSet and IsPrivate are bools defaulting to false, while
    /// IsRecurring, AllDayEvent, Unread, Duration and ReminderTime are strings that stay null when
    /// unset.
    /// </summary>
    public class CalItem
    {
        public string TimeZone;
        public DateTime CreationTime;
        public object RecurrenceObject;
        public string ReminderTime;
        public string Status;

        public string Categories;
        public string Duration;
        public string IsRecurring;
        public bool ReminderSet;
        public string ParentId;

        public string ItemId;
        public string Subject;
        public string To;
        public string From;
        public string Location;
        public string Body;
        public string AttachmentName;
        public DateTime StartDateTime;
        public DateTime LastModificationTime;
        public DateTime EndDateTime;
        public string AllDayEvent;
        public string CalFilePath;

        public int Size;
        public string Unread;
        public string AttachmentFilePath;
        public string Organizer;
        public string ResponseStatus;
        /// <summary>
        /// An int defaulting to 0, so an item with no folder type set reads the same as one whose
        /// type code is 0.
        /// </summary>
        public int FolderType;
        public bool IsPrivate;
    }
}
