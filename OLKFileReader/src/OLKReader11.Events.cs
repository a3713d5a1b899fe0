/*
 * Reads calendar event files from a four-level folder tree, turns each one into an appointment
 * item with its attachments, and maps contact record fields to column names. readAllEvent first
 * gets a file total from getAllEventCount, then walks the same tree. For each *.olk14Event file it
 * fills a CalItem through readOlk14Calender and readDataTableForEvent and hands it to
 * ProcessSingleCalender, while reporting progress and checking m_blStopScanning.
 * SysMapAppointmentItemProp copies a filled CalItem onto an AppointmentItem and uses
 * GetLocalTimeFromIanaTZ only to get a time zone display name. For the attachment file it calls
 * processAttachmentForEvent, which finds offsets with IsBoundaryMarkerFound, filters them with
 * validate_Position_Of_Attachments and builds each attachment through readAttachment. Errors are
 * logged to m_objLogger and not rethrown, so every method returns whatever it built before the
 * failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security;
using System.Runtime.InteropServices;
using System.Web.Configuration;

using log4net;
using log4net.Appender;
using log4net.Core;

using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.MessagingHelper;
using System.IO.Compression;
using TimeZoneConverter;
using System.Web;
using System.Security.Cryptography;
using System.Diagnostics;

namespace OLKFileReader
{
    public partial class OLKReader11 : IOLKReader, TORTEZA.Reader.Reader2.IReader2, TORTEZA.Reader.IReader
    {
        /// <summary>
        /// Maps a record's (DataType, Indentifier) pair to a contact column name. Only the listed
        /// pairs are known; any other pair, including a known identifier under a different
        /// DataType, gives null. For example, DataType 0x1F with identifier 0x02 gives LastName,
        /// while DataType 0x1D with 0x02 matches no case and gives null.
        /// </summary>
        private string getColumnNameForContact(RecordInfo p_objRecord)
        {

            string strColumnName = null;
            try
            {
                // The first two pairs return at once through an assignment expression; every later
                // branch only sets strColumnName and reaches the shared return at the end.
                if (p_objRecord.DataType == 0x20 && p_objRecord.Indentifier == 0)
                    return
                        strColumnName = ContactsItemProp.ItemId;

                else if (p_objRecord.DataType == 0x0D && p_objRecord.Indentifier == 0x80)
                    return
                        strColumnName = ContactsItemProp.Categories;
                else if (p_objRecord.DataType == 0x03)
                {
                    // Under this DataType only identifiers 0x01 and 0xe8 are mapped; any other
                    // identifier leaves the name null.
                    if (p_objRecord.Indentifier == 0x01)
                        strColumnName = ContactsItemProp.ParentId;
                    else if (p_objRecord.Indentifier == 0xe8)
                        strColumnName = ContactsItemProp.UserPhotoSourceFilePath;
                }
                else if (p_objRecord.DataType == 0x1D)
                {
                    switch (p_objRecord.Indentifier)
                    {
                        // Identifiers 0x66 and 0x67 both map to WorkEmail, so a record with either
                        // one lands in the same column.
                        case 0x66:
                            strColumnName = ContactsItemProp.WorkEmail;
                            break;
                        case 0x67:
                            strColumnName = ContactsItemProp.WorkEmail;
                            break;
                        case 0x68:
                            strColumnName = ContactsItemProp.HomeEmail;
                            break;
                        case 0x69:
                            strColumnName = ContactsItemProp.OtherEmail;
                            break;
                        case 0x78:
                            strColumnName = ContactsItemProp.IMAddress;
                            break;
                    }
                }
                else if (p_objRecord.DataType == 0x1F)
                {

                    // Largest table: each identifier under DataType 0x1F maps to one text column.
                    // The cases are not in numeric order (0x40 to 0x4a and 0x0D5 come last), but a
                    // switch matches the value directly, so their order has no effect.
                    switch (p_objRecord.Indentifier)
                    {
                        case 0x01:
                            strColumnName = ContactsItemProp.FirstName;
                            break;
                        case 0x02:
                            strColumnName = ContactsItemProp.LastName;
                            break;
                        case 0x04:
                            strColumnName = ContactsItemProp.ContactNotesBody;
                            break;
                        case 0x06:
                            strColumnName = ContactsItemProp.HomeAddressStreet;
                            break;
                        case 0x07:
                            strColumnName = ContactsItemProp.HomeAddressCity;
                            break;
                        case 0x08:
                            strColumnName = ContactsItemProp.HomeAddressState;
                            break;
                        case 0x09:
                            strColumnName = ContactsItemProp.HomeAddressPostalCode;
                            break;
                        case 0x0A:
                            strColumnName = ContactsItemProp.HomeAddressCountry;
                            break;
                        case 0x0B:
                            strColumnName = ContactsItemProp.HomeTelephoneNumber;
                            break;
                        case 0x0C:
                            strColumnName = ContactsItemProp.HomeFaxNumber;
                            break;
                        case 0x0E:
                            strColumnName = ContactsItemProp.HomeWebAddress;
                            break;
                        case 0x0F:
                            strColumnName = ContactsItemProp.Home2TelephoneNumber;
                            break;
                        case 0x14:
                            strColumnName = ContactsItemProp.CompanyName;
                            break;
                        case 0x15:
                            strColumnName = ContactsItemProp.JobTitle;
                            break;
                        case 0x16:
                            strColumnName = ContactsItemProp.BusinessAddressStreet;
                            break;
                        case 0x17:
                            strColumnName = ContactsItemProp.BusinessAddressCity;
                            break;
                        case 0x18:
                            strColumnName = ContactsItemProp.BusinessAddressState;
                            break;
                        case 0x19:
                            strColumnName = ContactsItemProp.BusinessAddressPostalCode;
                            break;
                        case 0x1A:
                            strColumnName = ContactsItemProp.BusinessAddressCountry;
                            break;
                        case 0x1B:
                            strColumnName = ContactsItemProp.Department;
                            break;
                        case 0x1C:
                            strColumnName = ContactsItemProp.OfficeLocation;
                            break;
                        case 0x1D:
                            strColumnName = ContactsItemProp.BusinessTelephoneNumber;
                            break;
                        case 0x1E:
                            strColumnName = ContactsItemProp.BusinessFaxNumber;
                            break;

                        case 0x1F:
                            strColumnName = ContactsItemProp.PagerNumber;
                            break;
                        case 0x20:
                            strColumnName = ContactsItemProp.WorkWebAddress;
                            break;

                        case 0x21:
                            strColumnName = ContactsItemProp.MobileTelephoneNumber;
                            break;

                        case 0x22:
                            strColumnName = ContactsItemProp.Business2TelephoneNumber;
                            break;

                        case 0x23:
                            strColumnName = ContactsItemProp.PrimaryTelephoneNumber;
                            break;

                        case 0x25:
                            strColumnName = ContactsItemProp.AssistantTelephoneNumber;
                            break;
                        case 0x3E:
                            strColumnName = ContactsItemProp.NickName;
                            break;
                        case 0x3F:
                            strColumnName = ContactsItemProp.Title;
                            break;
                        case 0x4B:
                            strColumnName = ContactsItemProp.Birthday;
                            break;
                        case 0x4C:
                            strColumnName = ContactsItemProp.Anniversary;
                            break;
                        case 0x5A:
                            strColumnName = ContactsItemProp.OtherPhone1;
                            break;
                        case 0x5B:
                            strColumnName = ContactsItemProp.OtherPhone2;
                            break;
                        case 0x5C:
                            strColumnName = ContactsItemProp.OtherPhone3;
                            break;
                        case 0x5D:
                            strColumnName = ContactsItemProp.OtherPhone4;
                            break;
                        case 0x6A:
                            strColumnName = ContactsItemProp.MiddleName;
                            break;
                        case 0xc8:
                            strColumnName = ContactsItemProp.Spouse;
                            break;
                        case 0xc9:
                            strColumnName = ContactsItemProp.Children;
                            break;
                        case 0xd6:
                            strColumnName = ContactsItemProp.Age;
                            break;
                        case 0xe5:
                            strColumnName = ContactsItemProp.BloodType;
                            break;
                        case 0xe6:
                            strColumnName = ContactsItemProp.Interests;
                            break;
                        case 0x40:
                            strColumnName = ContactsItemProp.Suffix;
                            break;
                        case 0x41:
                            strColumnName = ContactsItemProp.Custom1;
                            break;
                        case 0x42:
                            strColumnName = ContactsItemProp.Custom2;
                            break;
                        case 0x43:
                            strColumnName = ContactsItemProp.Custom3;
                            break;
                        case 0x44:
                            strColumnName = ContactsItemProp.Custom4;
                            break;
                        case 0x45:
                            strColumnName = ContactsItemProp.Custom5;
                            break;
                        case 0x46:
                            strColumnName = ContactsItemProp.Custom6;
                            break;
                        case 0x47:
                            strColumnName = ContactsItemProp.Custom7;
                            break;
                        case 0x48:
                            strColumnName = ContactsItemProp.Custom8;
                            break;
                        case 0x49:
                            strColumnName = ContactsItemProp.Date1;
                            break;
                        case 0x4a:
                            strColumnName = ContactsItemProp.Date2;
                            break;
                        case 0x0D5:
                            strColumnName = ContactsItemProp.AstrologicalSign;
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure inside the mapping is only logged, and the method still returns
                // whatever name was set before it, normally null.
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            // A null result means the pair has no contact column; callers must expect null for
            // every unmapped pair.
            return strColumnName;

        }

        /// <summary>
        /// Counts the *.olk14Contact files found five directory levels below the first entry of
        /// p_Alldir. Only the innermost level is searched for files, so contact files stored at a
        /// shallower level are not counted.
        /// </summary>
        private int getAllContactCount(DirectoryInfo[] p_Alldir)
        {//get  all contact count from Database  
            int iTotalCount = 0;
            FileInfo[] allFiles = null;
            try
            {
                // Only p_Alldir[0] is read. An empty array throws here, and the catch below turns
                // that into a count of 0.
                string f_OneLevelDir = p_Alldir[0].FullName;
                DirectoryInfo[] f_BillionLevelDir = getDirectoryInfo(f_OneLevelDir);
                for (int j = 0; j < f_BillionLevelDir.Length; j++)
                {

                    string f_TwoLevelDir = f_BillionLevelDir[j].FullName;
                    DirectoryInfo[] f_MillionLevelDir = getDirectoryInfo(f_TwoLevelDir);
                    for (int k = 0; k < f_MillionLevelDir.Length; k++)
                    {

                        string f_ThreeLevelDir = f_MillionLevelDir[k].FullName;
                        DirectoryInfo[] f_ThousandLevelDir = getDirectoryInfo(f_ThreeLevelDir);
                        for (int l = 0; l < f_ThousandLevelDir.Length; l++)
                        {

                            string f_hundredLevelDir = f_ThousandLevelDir[l].FullName;
                            DirectoryInfo[] f_tenLevelDir = getDirectoryInfo(f_hundredLevelDir);
                            for (int m = 0; m < f_tenLevelDir.Length; m++)
                            {

                                // Files are only matched at the innermost level, after
                                // getDirectoryInfo has been applied four times to the root.
                                string exts = @"*.olk14Contact";
                                allFiles = getAllFiles(f_tenLevelDir[m].FullName, exts);
                                iTotalCount += allFiles.Length;
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // If a folder fails partway through, the error is logged and the count gathered up
                // to that point is returned.
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return iTotalCount;
        }

        /// <summary>
        /// Reads and processes every *.olk14Event file in the folder tree below f_Alldir[0] and
        /// updates progress from 10 to 100 percent. Each level of the walk has its own try/catch,
        /// so a bad file or folder is logged and the walk moves on to its next sibling.
        /// </summary>
        private void readAllEvent(DirectoryInfo[] f_Alldir)
        {

            FileInfo[] allFiles = null;
            DataTable dt = null;
            uint iEventCnt = 0;
            int iTotalCount = 0;
            short Percent = 0;

            try
            {
                // The total is taken before the walk, because the progress formula below divides
                // by it. It must cover the same folders and extension as this walk.
                iTotalCount = getAllEventCount(f_Alldir);
                string f_OneLevelDir = f_Alldir[0].FullName;
                // m_CalFolderPath is set to the parent of the first root folder before any event
                // is processed, so code that runs during ProcessSingleCalender can already read
                // it.
                m_CalFolderPath = Path.GetDirectoryName(f_OneLevelDir);
                DirectoryInfo[] f_BillionLevelDir = getDirectoryInfo(f_OneLevelDir);
                for (int j = 0; j < f_BillionLevelDir.Length; j++)
                {
                    try
                    {
                        // The stop flag is checked at every level. break only leaves the current
                        // loop, so each enclosing loop checks the flag again and exits in turn
                        // until the whole walk ends.
                        if (m_blStopScanning)
                            break;

                        string f_TwoLevelDir = f_BillionLevelDir[j].FullName;
                        DirectoryInfo[] f_MillionLevelDir = getDirectoryInfo(f_TwoLevelDir);
                        for (int k = 0; k < f_MillionLevelDir.Length; k++)
                        {
                            if (m_blStopScanning)
                                break;

                            string f_ThreeLevelDir = f_MillionLevelDir[k].FullName;
                            DirectoryInfo[] f_ThousandLevelDir = getDirectoryInfo(f_ThreeLevelDir);
                            for (int l = 0; l < f_ThousandLevelDir.Length; l++)
                            {
                                try
                                {
                                    if (m_blStopScanning)
                                        break;

                                    string f_hundredLevelDir = f_ThousandLevelDir[l].FullName;
                                    DirectoryInfo[] f_tenLevelDir = getDirectoryInfo(f_hundredLevelDir);
                                    for (int m = 0; m < f_tenLevelDir.Length; m++)
                                    {
                                        try
                                        {
                                            if (m_blStopScanning)
                                                break;

                                            string exts = @"*.olk14Event";
                                            allFiles = getAllFiles(f_tenLevelDir[m].FullName, exts);
                                            foreach (FileInfo objFile in allFiles)
                                            {
                                                try
                                                {
                                                    if (m_blStopScanning)
                                                        break;

                                                    // Per file: readOlk14Calender gives a DataTable,
                                                    // readDataTableForEvent copies its rows into a new
                                                    // CalItem that already holds the source path, and
                                                    // ProcessSingleCalender then handles that item.
                                                    dt = readOlk14Calender(objFile.FullName);
                                                    CalItem objEvent = new CalItem();
                                                    objEvent.CalFilePath = objFile.FullName;
                                                    readDataTableForEvent(dt, ref objEvent);
                                                    // The running count is passed before it is
                                                    // incremented, so the first event gets index 0, the
                                                    // second 1, and so on.
                                                    ProcessSingleCalender(ref objEvent, iEventCnt, null);
                                                    iEventCnt++;
                                                    // Progress is scaled into the range 10 to 100: for
                                                    // example, 50 of 200 files gives 50*90 = 4500, then
                                                    // 4500/200 = 22 in integer division, then 22 + 10 =
                                                    // 32. Because of integer division the value rises in
                                                    // whole steps.
                                                    Percent = (short)((iEventCnt * 90) / iTotalCount + 10);
                                                    // updateReaderPercent is called only when the new
                                                    // value is above m_PreviousPercent, so equal or
                                                    // lower values cause no call.
                                                    if (Percent > m_PreviousPercent)
                                                        updateReaderPercent(Percent);
                                                    // The table reference is cleared after each file, so
                                                    // nothing from one event carries over to the next
                                                    // iteration.
                                                    dt = null;
                                                }

                                                catch (System.Exception ex6)
                                                {
                                                    // A file that throws is logged and skipped.
                                                    // iEventCnt is not advanced for it, so progress
                                                    // counts only files that went through
                                                    // ProcessSingleCalender.
                                                    m_objLogger.Error(" --> readAllEvent:Iterate in f_ThousandLevelDir file loop :  " + ex6.Message);
                                                    m_objLogger.Error(ex6.StackTrace.ToString());
                                                }
                                            }
                                        }

                                        catch (System.Exception ex5)
                                        {
                                            // A failure while listing files in one innermost
                                            // folder skips the rest of that folder only; the next
                                            // folder is still read.
                                            m_objLogger.Error(" --> readAllEvent:Iterate in f_MillionLevelDir file loop :  " + ex5.Message);
                                            m_objLogger.Error(ex5.StackTrace.ToString());
                                        }
                                    }
                                }
                                catch (System.Exception ex4)
                                {
                                    m_objLogger.Error(" --> readAllEvent:Iterate in f_BillionLevelDir file loop :  " + ex4.Message);
                                    m_objLogger.Error(ex4.StackTrace.ToString());
                                }
                            }
                        }
                    }

                    catch (System.Exception ex3)
                    {
                        // A failure at this level skips everything under the current top-level
                        // folder; the loop then continues with the next one.
                        m_objLogger.Error(" --> readAllEvent:Iterate in f_TrillionLevelDir file loop :  " + ex3.Message);
                        m_objLogger.Error(ex3.StackTrace.ToString());
                    }
                }
            }
            catch (System.Exception Ex)
            {
                // Reached only for errors outside the per-level handlers, such as an empty
                // f_Alldir or a failing count, and ends the walk after logging.
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Counts *.olk14Event files with exactly the same four-level walk and extension as
        /// readAllEvent, so the progress denominator matches the files that walk can reach. An
        /// error stops the count early and returns the partial total.
        /// </summary>
        private int getAllEventCount(DirectoryInfo[] f_Alldir)
        {
            int iTotalCount = 0;
            FileInfo[] allFiles = null;

            try
            {
                string f_OneLevelDir = f_Alldir[0].FullName;
                DirectoryInfo[] f_BillionLevelDir = getDirectoryInfo(f_OneLevelDir);
                for (int j = 0; j < f_BillionLevelDir.Length; j++)
                {

                    string f_TwoLevelDir = f_BillionLevelDir[j].FullName;
                    DirectoryInfo[] f_MillionLevelDir = getDirectoryInfo(f_TwoLevelDir);
                    for (int k = 0; k < f_MillionLevelDir.Length; k++)
                    {

                        string f_ThreeLevelDir = f_MillionLevelDir[k].FullName;
                        DirectoryInfo[] f_ThousandLevelDir = getDirectoryInfo(f_ThreeLevelDir);
                        for (int l = 0; l < f_ThousandLevelDir.Length; l++)
                        {

                            string f_hundredLevelDir = f_ThousandLevelDir[l].FullName;
                            DirectoryInfo[] f_tenLevelDir = getDirectoryInfo(f_hundredLevelDir);
                            for (int m = 0; m < f_tenLevelDir.Length; m++)
                            {

                                string exts = @"*.olk14Event";
                                allFiles = getAllFiles(f_tenLevelDir[m].FullName, exts);
                                // The progress percentage in readAllEvent divides by this number.
                                iTotalCount += allFiles.Length;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After a failure the partial count is still returned; a lower total than the real
                // number of files makes the computed percentage larger.
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return iTotalCount;
        }

        /// <summary>
        /// Treats f_CalenderDate as wall-clock time in the named zone and returns it converted to
        /// this machine's local time. The zone's display name, in double quotes, comes back through
        /// p_str_TZdisplayName. Any failure leaves the date unchanged, so the method does not throw
        /// to its caller.
        /// </summary>
        public DateTime GetLocalTimeFromIanaTZ(DateTime f_CalenderDate, string p_strIanaTimeZone, ref string p_str_TZdisplayName)
        {
            DateTime dt_CalenderDateTime = f_CalenderDate;
            try
            {
                // Only spaces are trimmed. A null name throws here and goes straight to the
                // fallback, which then fails as well and returns the date unchanged with a display
                // name of two quote marks.
                p_strIanaTimeZone = p_strIanaTimeZone.Trim(' ');
                // First attempt: map the IANA name to a Windows zone id, for example
                // America/New_York to Eastern Standard Time, then load that zone.
                string strWindowsTimeZone = TZConvert.IanaToWindows(p_strIanaTimeZone);
                TimeZoneInfo targetZone = TZConvert.GetTimeZoneInfo(strWindowsTimeZone);
                // The date is read as time in the target zone, converted to UTC, then to local
                // time. For example, 09:00 in a zone at UTC-5 becomes 14:00 UTC and then this
                // machine's local time. A wall time that does not exist in that zone, such as one
                // inside a daylight-saving gap, throws and moves on to the fallback.
                dt_CalenderDateTime = TimeZoneInfo.ConvertTimeToUtc(f_CalenderDate, targetZone).ToLocalTime();
                p_str_TZdisplayName = "\"" + targetZone.DisplayName + "\"";

            }
            catch (Exception)
            {
                try
                {
                    // Second attempt: the trimmed name is passed to TZConvert.GetTimeZoneInfo as
                    // it is, which covers a name that is already a Windows zone id.
                    TimeZoneInfo targetZone = TZConvert.GetTimeZoneInfo(p_strIanaTimeZone);
                    dt_CalenderDateTime = TimeZoneInfo.ConvertTimeToUtc(f_CalenderDate, targetZone).ToLocalTime();
                    p_str_TZdisplayName = "\"" + targetZone.DisplayName + "\"";
                }
                catch (Exception)
                {
                    // When both attempts fail, the raw zone name in quotes is used as the display
                    // name and the date stays as given.
                    dt_CalenderDateTime = f_CalenderDate;
                    p_str_TZdisplayName = "\"" + p_strIanaTimeZone + "\"";
                }
            }
            return dt_CalenderDateTime;
        }

        /// <summary>
        /// Copies a CalItem read from disk onto an AppointmentItem. It sets status, body format,
        /// times, reminder, attachments, recurrence and attendees. Sentinel values (null or empty
        /// strings, DateTime.MinValue) leave the matching target field untouched. Any step that
        /// throws ends the rest of the mapping, and the fields set so far are kept.
        /// </summary>
        private void SysMapAppointmentItemProp
            (ref AppointmentItem sysAppointmentItem, ref CalItem objEvent)
        {


            try
            {
                sysAppointmentItem.Subject = objEvent.Subject;
                sysAppointmentItem.Location = objEvent.Location;
                sysAppointmentItem.SourceFilePath = objEvent.CalFilePath;
                // The class type is always set to UNKNOWN here, whatever the source event holds.
                sysAppointmentItem.m_objIPMClassType = IPMClassType.UNKNOWN;

                if (!string.IsNullOrEmpty(objEvent.Status))
                {
                    // Only the strings "0" to "3" are mapped; any other status leaves BusyStatus
                    // at its existing value.
                    switch (objEvent.Status)
                    {
                        case "0":
                            sysAppointmentItem.BusyStatus = BusyStatus.Free;
                            break;
                        case "1":
                            sysAppointmentItem.BusyStatus = BusyStatus.Tentative;
                            break;
                        case "2":
                            sysAppointmentItem.BusyStatus = BusyStatus.Busy;
                            break;
                        case "3":
                            sysAppointmentItem.BusyStatus = BusyStatus.OutOfOffice;
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(objEvent.Categories))
                {
                    // Trailing semicolons are removed, so "Work;Home;" becomes "Work;Home".
                    sysAppointmentItem.Categories = objEvent.Categories.TrimEnd(';');
                }


                if (!string.IsNullOrEmpty(sysAppointmentItem.SourceFilePath))
                {
                    FileInfo fileinfo = new FileInfo(sysAppointmentItem.SourceFilePath);
                    // The item size starts as the event file's length. A length above int.MaxValue
                    // makes Convert.ToInt32 throw, which skips every field after this one.
                    sysAppointmentItem.Size = Convert.ToInt32(fileinfo.Length);
                }


                // Format is chosen by content and in order, ignoring case: RTF if the body
                // contains "{\RTF", otherwise HTML if it contains HTML, </FONT>, </DIV> or
                // </SPAN>, otherwise plain text.
                if (!string.IsNullOrEmpty(objEvent.Body) && (objEvent.Body.ToUpper().Contains("{\\RTF")))
                {
                    sysAppointmentItem.BodyFormat = BodyFormat.RTF;
                    sysAppointmentItem.RTFBody = objEvent.Body;

                }
                else
                {
                    // Any of these four markers anywhere in the body is enough, so plain text that
                    // happens to mention the word "html" is also stored as HTML.
                    if (!string.IsNullOrEmpty(objEvent.Body) && ((objEvent.Body.ToUpper().Contains("HTML")) || (objEvent.Body.ToUpper().Contains("</FONT>")) || (objEvent.Body.ToUpper().Contains("</DIV>")) || (objEvent.Body.ToUpper().Contains("</SPAN>"))))
                    {
                        sysAppointmentItem.BodyFormat = BodyFormat.HTML;
                        sysAppointmentItem.HTMLBody = objEvent.Body;
                    }
                    else
                    {
                        // A null or empty body also reaches this branch, so BodyFormat is always
                        // set to Plain when there is no body.
                        sysAppointmentItem.BodyFormat = BodyFormat.Plain;
                        sysAppointmentItem.Body = objEvent.Body;
                    }
                }
                if (!string.IsNullOrEmpty(objEvent.AllDayEvent))
                {
                    // Only "true" in any letter case sets the flag; any other non-empty value
                    // clears it.
                    if (String.Equals(objEvent.AllDayEvent.ToLower(), "true"))
                    {
                        sysAppointmentItem.AllDayEvent = true;
                    }
                    else
                    {
                        sysAppointmentItem.AllDayEvent = false;
                    }
                }

                sysAppointmentItem.IsPrivate = objEvent.IsPrivate;             




                // DateTime.MinValue marks a time the source did not supply; such a time is not
                // copied.
                if (objEvent.CreationTime != DateTime.MinValue)
                {
                    sysAppointmentItem.CreationTime = objEvent.CreationTime;
                }
                if (objEvent.LastModificationTime != DateTime.MinValue)
                {
                    sysAppointmentItem.LastModificationTime = objEvent.LastModificationTime;
                }
                if (objEvent.StartDateTime != DateTime.MinValue)
                {
                    try
                    {
                        string str_TZdisplayName = "";
                        // Start keeps the raw source time. GetLocalTimeFromIanaTZ is called only
                        // for the display name, and its converted time is thrown away.
                        sysAppointmentItem.Start = objEvent.StartDateTime;
                        // get Time zone for header  in local Time :)

                        GetLocalTimeFromIanaTZ(objEvent.StartDateTime, objEvent.TimeZone, ref str_TZdisplayName);
                        sysAppointmentItem.TimeZone = str_TZdisplayName;
                        sysAppointmentItem.StartTimeZone = str_TZdisplayName;
                    }
                    catch (Exception)
                    { }
                }
                if (objEvent.EndDateTime != DateTime.MinValue)
                {
                    sysAppointmentItem.End = objEvent.EndDateTime;
                }
                // The reminder flag is copied as it is, even when no reminder time is given.
                sysAppointmentItem.ReminderSet = objEvent.ReminderSet;
                if (!string.IsNullOrEmpty(objEvent.ReminderTime))
                {
                    // ReminderTime is read as a count of minutes. A value that is not numeric
                    // throws and skips every field after this one. The reminder moment itself is
                    // set equal to the start time.
                    sysAppointmentItem.ReminderMinutesBeforeStart = Convert.ToInt32(objEvent.ReminderTime);
                    sysAppointmentItem.ReminderTime = objEvent.StartDateTime;
                }

                if (!string.IsNullOrEmpty(objEvent.Duration))
                {
                    try
                    {
                        string str_TZdisplayName = "";

                        // Duration is parsed as an integer; End is assigned again here even when
                        // EndDateTime is MinValue, which the earlier check would have skipped.
                        sysAppointmentItem.Duration = Convert.ToInt32(objEvent.Duration);

                        sysAppointmentItem.End = objEvent.EndDateTime;
                        // get Time zone for header  in local Time :)
                        GetLocalTimeFromIanaTZ(objEvent.StartDateTime, objEvent.TimeZone, ref str_TZdisplayName);
                        // The end zone name is looked up from the start time and the same zone
                        // name as the start, so it matches StartTimeZone whenever that lookup
                        // succeeded.
                        sysAppointmentItem.EndTimeZone = str_TZdisplayName;
                    }
                    catch (Exception ex)
                    { }
                }

                #region attachments
                // An attachment file is processed only when its path is set and it exists on disk.
                // Its length is added to the size taken from the event file.
                if (!string.IsNullOrEmpty(objEvent.AttachmentFilePath) && File.Exists(objEvent.AttachmentFilePath))
                {
                    FileInfo fileinfo = new FileInfo(objEvent.AttachmentFilePath);
                    sysAppointmentItem.Size += Convert.ToInt32(fileinfo.Length);
                    processAttachmentForEvent(Convert.ToInt32(fileinfo.Length), sysAppointmentItem, objEvent.AttachmentFilePath);

                }
                #endregion

                #region recurrence
                if (!string.IsNullOrEmpty(objEvent.IsRecurring))
                {
                    if (String.Equals(objEvent.IsRecurring.ToLower(), "true"))
                    {
                        sysAppointmentItem.IsRecurring = true;
                        // The stored recurrence object must really be a Recurrence; any other type
                        // makes the cast throw, which skips the attendee and sender mapping below.
                        sysAppointmentItem.RecurrenceObject = (Recurrence)objEvent.RecurrenceObject;
                        MailManipulator mailManip = new MailManipulator();
                        mailManip.SetRecurrenceString(ref sysAppointmentItem);
                    }
                }
                #endregion

                #region Attendees
                if (!string.IsNullOrEmpty(objEvent.To))
                {
                    string[] recipients = objEvent.To.Split(';');
                    for (int i = 0; i < recipients.Length; i++)
                    {
                        string s_To = recipients[i];
                        // Checks run in this order, so an entry containing both "required" and
                        // "optional" counts as required. Replace removes every copy of the word,
                        // even one inside an address. Entries with no role word are dropped.
                        if (s_To.Contains("required"))
                            sysAppointmentItem.RequiredAttendees += s_To.Replace("required", "") + ";";
                        else if (s_To.Contains("optional"))
                            sysAppointmentItem.OptionalAttendees += s_To.Replace("optional", "") + ";";
                        else if (s_To.Contains("resource"))
                            sysAppointmentItem.Resources += s_To.Replace("resource", "") + ";";
                    }
                }
                #endregion
                string[] arrFrom = null;
                if (!string.IsNullOrEmpty(objEvent.From))
                {
                    arrFrom = objEvent.From.Split('<');
                    if (!String.IsNullOrEmpty(arrFrom[0]))
                        sysAppointmentItem.SenderName = arrFrom[0];
                    // An address is taken only when there is exactly one '<'; a sender with more
                    // than one leaves SenderEmailAddress unset.
                    if (arrFrom.Length == 2 && !String.IsNullOrEmpty(arrFrom[1]))
                    {
                        sysAppointmentItem.SenderEmailAddress = arrFrom[1].Replace(">", "");
                        sysAppointmentItem.SenderEmailAddress = sysAppointmentItem.SenderEmailAddress.TrimEnd(';');
                    }
                }

                #region Attendees
                if (!string.IsNullOrEmpty(sysAppointmentItem.RequiredAttendees))
                {
                    // A space is put before each '<' and the trailing ';' added in the loop above
                    // is removed, then the list is copied to To.
                    sysAppointmentItem.RequiredAttendees = sysAppointmentItem.RequiredAttendees.Replace("<", " <");
                    sysAppointmentItem.RequiredAttendees = sysAppointmentItem.RequiredAttendees.TrimEnd(';');
                    sysAppointmentItem.To = sysAppointmentItem.RequiredAttendees;
                }
                if (!string.IsNullOrEmpty(sysAppointmentItem.OptionalAttendees))
                {
                    sysAppointmentItem.OptionalAttendees = sysAppointmentItem.OptionalAttendees.Replace("<", " <");
                    sysAppointmentItem.OptionalAttendees = sysAppointmentItem.OptionalAttendees.TrimEnd(';');
                    // Optional attendees are copied to CC and resources, below, to BCC.
                    sysAppointmentItem.CC = sysAppointmentItem.OptionalAttendees;
                }
                if (!string.IsNullOrEmpty(sysAppointmentItem.Resources))
                {
                    sysAppointmentItem.Resources = sysAppointmentItem.Resources.Replace("<", " <");
                    sysAppointmentItem.Resources = sysAppointmentItem.Resources.TrimEnd(';');
                    sysAppointmentItem.BCC = sysAppointmentItem.Resources;
                }
                if (!string.IsNullOrEmpty(objEvent.Organizer))
                {
                    // The organizer gets the same space-before-'<' and trailing ';' cleanup as the
                    // attendee lists.
                    sysAppointmentItem.Organizer = objEvent.Organizer.Replace("<", " <");
                    sysAppointmentItem.Organizer = sysAppointmentItem.Organizer.TrimEnd(';');
                }
                if (!string.IsNullOrEmpty(objEvent.ResponseStatus))
                {
                    // Only a "true" response status, in any letter case, sets ACCEPTED; any other
                    // value leaves ResponseStatus as it was.
                    if (String.Equals(objEvent.ResponseStatus.ToLower(), "true"))
                    {
                        sysAppointmentItem.ResponseStatus = ResponseStatus.ACCEPTED;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure in the mapping is logged. Fields mapped before the failure stay set,
                // and later ones are left unset.
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }

        }

        /// <summary>
        /// Tests whether the four bytes starting at p_iIndex equal a fixed four-byte sequence. The
        /// caller must make sure p_iIndex + 3 is inside the array; processAttachmentForEvent does
        /// this by stopping its scan 4 bytes before the end.
        /// </summary>
        private bool IsBoundaryMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            if (p_bytMailData[p_iIndex] == 0x2D && p_bytMailData[p_iIndex + 1] == 0x2D
                && p_bytMailData[p_iIndex + 2] == 0x42 && p_bytMailData[p_iIndex + 3] == 0x5F)
                return true;
            else
                return false;

        }

        /// <summary>
        /// Splits the attachment file into attachments and adds them to
        /// sysAppointmentItem.Attachments. The whole file is scanned for boundary markers, and the
        /// list of offsets is filtered. The data is then parsed either as one block, when no
        /// offsets are left or the file starts with an embedded message, or as one block per pair
        /// of neighbouring offsets. Each block goes to readAttachment, which numbers the
        /// attachments from 0 upward.
        /// </summary>
        private void processAttachmentForEvent(int p_FileSize, AppointmentItem sysAppointmentItem, string p_AttachmentFilePath)
        {

            TORTEZA.SysMessagingItems.Attachment objAttach = null;
            string substr = "filename";
            int filenameLen = 0;
            bool isEmbedded = false;
            int no_AttCnt = 0;
            const int BUFFER_SIZE = 1048576;
            byte[] dataBuffer = null;
            long temPosition = 0;
            long endPos = -1;
            List<long> tem_Attachment_Position = new List<long>();
            List<long> Attachment_Position = null;
            string entireData = null;
            int endSpos = 0;
            try
            {

                // The whole file is loaded into memory at once for the byte scan.
                dataBuffer = File.ReadAllBytes(p_AttachmentFilePath);
                // endSpos starts at 0 and is incremented together with position, so during the
                // scan it always holds the same offset as position.
                for (int position = 0; position < dataBuffer.Length; position++, endSpos++)
                {
                   
                    // Stopping here keeps position + 3 inside the buffer for
                    // IsBoundaryMarkerFound.
                    if (position + 4 >= dataBuffer.Length)
                    {
                        endSpos += 4;
                        break;

                    }
                    if (IsBoundaryMarkerFound(ref dataBuffer, ref position))
                    {
                        temPosition =  endSpos;

                        // An offset is kept only when it lies past the last marker seen, so the
                        // list stays in strictly rising order. endPos starts at -1, so a marker
                        // at offset 0 is kept too.
                        if (endPos < temPosition)
                        {
                            tem_Attachment_Position.Add(temPosition);
                        }
                        endPos = endSpos;
                        temPosition = 0;
                    }

                }
                //Get all contents from 0 to 104 in byte array to convert them in to string.
                string substr_EmbAttachments = System.Text.Encoding.UTF8.GetString(dataBuffer, 0, 105);
                // Only markers whose first 24 bytes match the first marker's bytes are kept, so
                // other byte runs that match the marker's first four bytes are dropped.
                Attachment_Position = validate_Position_Of_Attachments(tem_Attachment_Position, dataBuffer);
                sysAppointmentItem.Attachments = new ArrayList();

                // The folder id and appointment id go into every attachment id built below.
                string str_FolderID = sysAppointmentItem.Appointment_ID.m_objFolderID.m_strFolderID;
                string str_MessageID = sysAppointmentItem.Appointment_ID.strCalendarID;

                //This logic to avoid count is 0 and where first attachment contains EML file. 
                if (Attachment_Position.Count == 0 || substr_EmbAttachments.Contains("content-type: message/rfc822"))
                {
                    // In this branch the file is read again and decoded as UTF-8 text in one
                    // piece.
                    byte[] bytMailMessage = File.ReadAllBytes(p_AttachmentFilePath);

                    entireData = System.Text.Encoding.UTF8.GetString(bytMailMessage, 0, bytMailMessage.Length);
                    #region TO IDENTIFY EMBEDED EML ATTACHMENT

                    // The name field starts 6 characters past the first "name" in the text; if
                    // "name" is not found, IndexOf returns -1 and the start becomes 5.
                    int position_Empty = entireData.IndexOf("name") + 6;
                    string copyString = entireData.Substring(0, position_Empty);
                    if (copyString.Contains("content-type: message/rfc822"))
                    {
                        // An embedded message ends its name field 2 characters before
                        // "content-disposition"; any other attachment ends it 2 characters before
                        // "content-transfer-encoding".
                        endSpos = entireData.IndexOf("content-disposition") - 2;
                        isEmbedded = true;
                    }
                    else
                        endSpos = entireData.IndexOf("content-transfer-encoding") - 2;

                    // filenameLen is the distance from the start of the name field to the end
                    // found above; readAttachment uses it to cut out the name and strip the header
                    // from the text.
                    filenameLen = endSpos - position_Empty;

                    #endregion
                    // Everything before "filename" is removed, along with that 8-letter word and
                    // the next 2 characters, so the text passed on begins 10 characters after the
                    // start of "filename".
                    entireData = entireData.Remove(0, ((entireData.IndexOf(substr)) + 10));

                    // isEmbedded is passed by reference, and readAttachment resets it to false
                    // once it has used it.
                    objAttach = readAttachment(ref isEmbedded, filenameLen, entireData, no_AttCnt, str_FolderID, str_MessageID);

                    if (objAttach != null)
                    {
                        sysAppointmentItem.Attachments.Add(objAttach);
                        // The counter advances only for attachments that were built, so attachment
                        // ids stay consecutive.
                        no_AttCnt++;
                    }
                    objAttach = null;
                }
                else
                {
                    //Using filestream to read and convert it in to string
                    //Streaming objects
                    using (FileStream EmailStream = File.OpenRead(p_AttachmentFilePath))
                    {
                        // Each attachment is the block between one kept offset and the next, so N
                        // offsets give N - 1 attachments. The bytes after the last offset are
                        // never read, and a single offset gives none.
                        for (int AttCounter = 0; AttCounter < Attachment_Position.Count - 1; AttCounter++)
                        {
                            // Seek to the start of the file, set at the desired position.
                            long startpos = Attachment_Position[AttCounter];
                            // The offset comes from the byte scan, so the stream seek lands on the
                            // same position in the file.
                            EmailStream.Position = (int)startpos;

                            // Set the end position of the file. 
                            // the remaining length which is readable.
                            long nextpos = Attachment_Position[AttCounter + 1];
                            // For example, offsets 100 and 2148 give a 2048-byte block read from
                            // byte 100.
                            long BytesTobeRead = nextpos - startpos;
                            dataBuffer = new byte[BytesTobeRead];

                            //Read the bytes into memory starting at the desired position.                    
                            if (EmailStream.Read(dataBuffer, 0, (int)BytesTobeRead) > 0)
                            {
                                entireData = System.Text.Encoding.UTF8.GetString(dataBuffer, 0, (int)BytesTobeRead);
                            }
                            #region TO IDENTIFY EMBEDED EML ATTACHMENT
                            int position_Empty = entireData.IndexOf("name") + 6;
                            // Here the whole block is searched for the embedded-message type,
                            // while the single-block branch checks only the text up to the name
                            // field.
                            if (entireData.Contains("content-type: message/rfc822"))
                            {
                                endSpos = entireData.IndexOf("content-disposition") - 2;
                                isEmbedded = true;
                            }
                            else
                                endSpos = entireData.IndexOf("content-transfer-encoding") - 2;

                            filenameLen = endSpos - position_Empty;
                            #endregion
                            // The same cut as in the single-block path: each block is handed on
                            // starting 10 characters after its first "filename".
                            entireData = entireData.Remove(0, ((entireData.IndexOf(substr)) + 10));

                            objAttach = readAttachment(ref isEmbedded, filenameLen, entireData, no_AttCnt, str_FolderID, str_MessageID);
                            if (objAttach != null)
                            {
                                sysAppointmentItem.Attachments.Add(objAttach);
                                no_AttCnt++;
                            }
                            objAttach = null;

                            // The text is cleared before the next block is read.
                            entireData = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged. Attachments added before the failure stay on the
                // item, and the rest of the file is skipped.
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Keeps the first offset, then every later offset whose first 24 bytes, read as ASCII,
        /// equal the first one's. Order is kept. An offset less than 24 bytes from the end throws,
        /// and the offsets kept so far are returned.
        /// </summary>
        private List<long> validate_Position_Of_Attachments(List<long> f_TemPosOfAttachments, byte[] f_bytDataBuffer)
        {
            List<long> f_ActualPosOfAttachments = new List<long>();
            String str_MatchNow = null;
            try
            {
                for (int i = 0; i < f_TemPosOfAttachments.Count; i++)
                {
                    // ASCII decoding turns any byte above 0x7F into '?', so markers that differ
                    // only in such bytes compare as equal.
                    String substr_FileName = System.Text.Encoding.ASCII.GetString(f_bytDataBuffer, (int)f_TemPosOfAttachments[i], 24);
                    if (i == 0)
                    {
                        // The first offset is always kept and becomes the reference text for every
                        // later comparison.
                        f_ActualPosOfAttachments.Add(f_TemPosOfAttachments[i]);
                        str_MatchNow = substr_FileName;
                    }
                    else if (String.Compare(str_MatchNow, substr_FileName) == 0)
                        f_ActualPosOfAttachments.Add(f_TemPosOfAttachments[i]);
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return f_ActualPosOfAttachments;
        }

        /// <summary>
        /// Builds one Attachment from a block of header-plus-body text. The name is cut out with
        /// f_FilenameLen and decoded; the header is removed; the body is decoded from base64, or
        /// taken as UTF-8 bytes when p_isEmbededAttach is set. A .eml attachment is also parsed
        /// into a message. Returns null only when the failure comes before the object is created.
        /// </summary>
        private TORTEZA.SysMessagingItems.Attachment readAttachment(ref bool p_isEmbededAttach, int f_FilenameLen, string p_AttachmentData, int p_AttCnt, string p_FolderID, string p_AppointmentID)
        {
            TORTEZA.SysMessagingItems.Attachment objAttach = null;
            string strfileName = null;
            string strCompleteName = null;
            byte[] arr_AttachmentByte = null;
            string strSingleFilename = null;
            string checkEncode = "=?";
            byte[] outputb;
            try
            {
                #region code to retrive file name of attachment

                try
                {

                    // The name is the f_FilenameLen - 12 characters starting at offset 9; a
                    // filenameLen below 12 makes the length negative, Substring throws, and
                    // strfileName stays null.
                    strfileName = p_AttachmentData.Substring(9, f_FilenameLen - 12);

                    //code to handle encoded attachments ex:=?iso-8859-1?Q?hi.txt?=
                    if (strfileName.Contains(checkEncode))
                    {
                        strCompleteName = null;
                        // Each "?=" ends one encoded word, and every piece is decoded by itself:
                        // an encoded word in its own charset, B or Q, in any case; a piece
                        // without one as base64 of UTF-8 text, skipped when it is no base64.
                        string[] arr_arrEncode = strfileName.Split(new string[] { "?=" }, StringSplitOptions.None);
                        for (int i = 0; i < arr_arrEncode.Length; i++)
                        {
                            strSingleFilename = arr_arrEncode[i];
                            try
                            {
                                if (strSingleFilename.Contains(checkEncode))
                                    strCompleteName += MimeKit.Utils.Rfc2047.DecodeText(System.Text.Encoding.ASCII.GetBytes(strSingleFilename.Trim() + "?="));
                                else
                                {
                                    outputb = Convert.FromBase64String(strSingleFilename);
                                    strCompleteName += System.Text.Encoding.UTF8.GetString(outputb);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        strfileName = strCompleteName;
                    }
                    else
                    {
                        // A name without an encoded word is read as base64 of UTF-8 text; if it is
                        // not valid base64, the raw substring stays as the name.
                        outputb = Convert.FromBase64String(strfileName);
                        strfileName = System.Text.Encoding.UTF8.GetString(outputb);
                    }
                }
                catch (Exception ex)
                {
                    // Name decoding failures are only logged; building continues with whatever
                    // name was reached.
                    m_objLogger.Error(ex.StackTrace.ToString());
                }
                #endregion

                // Removing f_FilenameLen + 1 characters drops the header part, so the rest is read
                // as the attachment body.
                p_AttachmentData = p_AttachmentData.Remove(0, f_FilenameLen + 1);

                // The embedded flag is cleared here, before the body is decoded, so it does not
                // carry over to the caller's next block.
                if (p_isEmbededAttach)
                {
                    p_isEmbededAttach = false;
                    arr_AttachmentByte = System.Text.Encoding.UTF8.GetBytes(p_AttachmentData);
                }
                else
                {
                    // Convert.FromBase64String skips whitespace, so a body split over several
                    // lines still decodes; any other non-base64 character throws and the method
                    // returns null.
                    arr_AttachmentByte = Convert.FromBase64String(p_AttachmentData);
                }

                objAttach = new TORTEZA.SysMessagingItems.Attachment();
                // The id combines reader, mailbox, folder and appointment ids with the counter,
                // and the counter is also stored as the attachment id.
                objAttach.Attachment_ID=new TORTEZA.SysMessagingItems.AttachmentID(m_strReaderID,m_strMailBoxID,p_FolderID,p_AppointmentID,p_AttCnt.ToString(),IPMClassType.UNKNOWN);
                objAttach.Attachment_ID.m_strAttachmentID = p_AttCnt.ToString();

                // FileSize is the decoded byte count, not the length of the encoded text.
                objAttach.FileSize = arr_AttachmentByte.Length;
                objAttach.Hidden = false;
                objAttach.PathName = strfileName;
                objAttach.FileName = strfileName;
                objAttach.DisplayName = strfileName;
                objAttach.Attachment_Path = strfileName;

                objAttach.AsArray = arr_AttachmentByte;

                // The extension keeps its dot, for example "report.pdf" gives ".pdf". A name with
                // no '.' makes Remove throw; the catch logs this and the object built so far is
                // returned without an extension.
                objAttach.Extension = strfileName.Remove(0, strfileName.LastIndexOf('.'));

                #region " extract when type is eml  "
                if (objAttach.Extension.ToLower() == ".eml")
                {
                    objAttach.IsEmbeded = true;
                    if (objAttach.IsEmbeded)
                    {

                        // The message is written to a uniquely named temporary .eml file in the
                        // destination folder so that MailManipulator can parse it from disk.
                        string propath = m_strDestFolderPath + Path.DirectorySeparatorChar + Guid.NewGuid().ToString() + ".eml";
                        File.WriteAllBytes(propath, objAttach.AsArray);

                        MailManipulator objMailManipulator = new MailManipulator();
                        // The parsed message is attached only when the parser produced one;
                        // otherwise EmbeddedMessage stays unset.
                        objMailManipulator.MailHeaderPropertiesMappingUsingChilkat(propath, m_strDestFolderPath, m_strDestFolderPath);
                        if (objMailManipulator.m_objMail != null)
                            objAttach.EmbeddedMessage = objMailManipulator.m_objMail;
                        // The temporary file is removed once parsing returns.
                        if (System.IO.File.Exists(propath))
                            System.IO.File.Delete(propath);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // A failure after the object was created still returns that object with the fields
                // set up to that point.
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return objAttach;
        }

    }
}
