/*
 * Holds one calendar item as plain public fields with no behaviour. Nothing is initialised here:
 * Appointment_ID, RecurrenceObject and Attachments start null, and every date starts at
 * DateTime.MinValue. MailManipulator.SetRecurrenceString reads RecurrenceObject only when it holds
 * a Recurrence, and only then writes RecurrenceString.
 */
using System;
using System.Collections;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>A calendar item as a reader reports it; RecurrenceObject holds a Recurrence and RecurrenceString its text.</summary>
    public class AppointmentItem
    {
        public AppointmentID Appointment_ID;
        public IPMClassType m_objIPMClassType;
        public string Subject;
        public string Location;
        public string Organizer;
        public string SenderName;
        public string SenderEmailAddress;
        public string To;
        public string CC;
        public string BCC;
        public string RequiredAttendees;
        public string OptionalAttendees;
        public string Resources;
        public string Categories;
        public string Body;
        public string HTMLBody;
        public string RTFBody;
        public string TimeZone;
        public string StartTimeZone;
        public string EndTimeZone;
        public string FolderPath;
        public string SourceFilePath;
        public DateTime Start;
        public DateTime End;
        public DateTime CreationTime;
        public DateTime LastModificationTime;
        public DateTime ReminderTime;
        public int Duration;
        public int ReminderMinutesBeforeStart;
        public int Size;
        public bool AllDayEvent;
        public bool IsPrivate;
        public bool IsRecurring;
        public bool ReminderSet;
        public BodyFormat BodyFormat;
        public BusyStatus BusyStatus;
        public ResponseStatus ResponseStatus;
        public object RecurrenceObject;
        public string RecurrenceString;
        /// <summary>
        /// Unlike Mail.Attachments, this list is not created by the class, so it is null until a
        /// caller assigns it.
        /// </summary>
        public ArrayList Attachments;
    }
}
