/*
 * Converts one parsed calendar record (CalItem) into an AppointmentItem, places it under a folder
 * and hands it to subscribers. ProcessSingleCalender builds the appointment ID and calls
 * SysMapAppointmentItemProp, which copies fields, converts times through GetLocalTimeFromIanaTZ
 * and reads any side attachment file through processAttachmentForEvent,
 * validate_Position_Of_Attachments and readAttachment. An optional calendar filter is applied
 * next, and then raiseCalenderFoundEvent either counts the item into a known folder or creates a
 * "Recovered Folder" before firing eventCalendarFound. The methods share reader state:
 * m_objHshTable (folder ID to folder object), m_objOlkFolders, f_RecoveredFolderCnt and, while
 * scanning, m_dicMappingFlderToMail. The ID must be set before mapping, because attachment IDs are
 * built from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using TimeZoneConverter;


namespace OLKFileReader
{
    #region OLK Reader

    internal partial class OLKReader16
        : IOLKReader
    {

        #region "OLKReader methods"

        /// <summary>
        /// This function processes all calendar Events
        /// </summary>
        /// <returns>False if any exception occur else true</returns>
        bool ProcessSingleCalender(ref CalItem objEvent, UInt32 p_EventCount,GetParams p_objGetParams)
        {
            // Ends up true only when raiseCalenderFoundEvent ran and returned true; an item
            // rejected by the filter, or any exception, gives false.
            bool l_blRetVal = false;
            AppointmentItem l_sysAppointmentItem = null;
            AppointmentID l_objEventID = null;
            bool l_bIsFilterApplied = false;
            TORTEZA.SysReader2Helper.SysReader2CommanMethods l_objSysReader2CommanMethods = null;
            Dictionary<object, string> l_dicCalender = null;
            try
            {
                // A fresh item is built for every record, so nothing carries over from the
                // previous event.
                l_sysAppointmentItem = new TORTEZA.SysMessagingItems.AppointmentItem();

                // Contact and calendar folder types both produce a Calendar-typed ID. A mail
                // folder uses the constructor without a folder type. Any other folder type leaves
                // l_objEventID null, so Appointment_ID stays null for the rest of the path.
                if (objEvent.FolderType == OLKFolderTypes.REGULAR_CONTACT_FOLDER)
                {
                    l_objEventID = new TORTEZA.SysMessagingItems.AppointmentID(this.m_strReaderID, this.m_strMailBoxID, objEvent.ParentId, objEvent.ItemId, TORTEZA.SysMessagingItems.FolderType.Calendar);
                }
                else if (objEvent.FolderType == OLKFolderTypes.REGULAR_CALENDER_FOLDER)
                {
                    l_objEventID = new TORTEZA.SysMessagingItems.AppointmentID(this.m_strReaderID, this.m_strMailBoxID, objEvent.ParentId, objEvent.ItemId, TORTEZA.SysMessagingItems.FolderType.Calendar);
                }
                else if (objEvent.FolderType == OLKFolderTypes.REGULAR_MAIL_FOLDER)
                {
                    // Whatever folder type this constructor leaves, raiseCalenderFoundEvent later
                    // forces the ID's folder type to Calendar.
                    l_objEventID = new TORTEZA.SysMessagingItems.AppointmentID(this.m_strReaderID, this.m_strMailBoxID, objEvent.ParentId, objEvent.ItemId);
                }

                // The ID has to be in place before mapping, because processAttachmentForEvent
                // reads the folder and calendar IDs from Appointment_ID.
                l_sysAppointmentItem.Appointment_ID = l_objEventID;

                // Mapping runs before the filter so the filter tests populated fields. Through ref
                // it also overwrites objEvent's start and end with the converted times.
                SysMapAppointmentItemProp(ref l_sysAppointmentItem, ref objEvent);

                // While scanning, each event is recorded as parent folder ID -> (AppointmentID ->
                // source file path).
                if (this.m_blScanningIsInProgress)
                {
                    // The first event seen for a folder creates its inner dictionary; later events
                    // of that folder are appended to the existing one.
                    if (!this.m_dicMappingFlderToMail.ContainsKey(objEvent.ParentId))
                    {
                        Dictionary<object, string> l_dicCalderTemp = new Dictionary<object, string>();
                        l_dicCalderTemp.Add(l_objEventID, objEvent.CalFilePath);
                        this.m_dicMappingFlderToMail.Add(objEvent.ParentId, l_dicCalderTemp);
                    }
                    else
                    {
                        this.m_dicMappingFlderToMail.TryGetValue(objEvent.ParentId, out l_dicCalender);
                        l_dicCalender.Add(l_objEventID, objEvent.CalFilePath);
                    }
                }

                // With a calendar filter the appointment is raised only when it passes it.
                if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsCalFilter)
                {
                    // A new helper is made on each call; its verdict comes back through the ref
                    // flag l_bIsFilterApplied, not through a return value.
                    l_objSysReader2CommanMethods = new TORTEZA.SysReader2Helper.SysReader2CommanMethods();
                    l_objSysReader2CommanMethods.applyFilter(ref l_bIsFilterApplied, p_objGetParams, l_sysAppointmentItem, TORTEZA.SysReader2Helper.MailItemType.CALENDAR);
                    if (l_bIsFilterApplied)
                        if (raiseCalenderFoundEvent(ref l_sysAppointmentItem, ref objEvent, p_EventCount))
                            l_blRetVal = true;
                }
                else
                {
                    if (raiseCalenderFoundEvent(ref l_sysAppointmentItem, ref objEvent, p_EventCount))
                        l_blRetVal = true;
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with message and stack trace, and no event is raised for
                // this record.
                l_blRetVal = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                // Setting the locals to null only drops this method's references; subscribers that
                // received the item keep theirs.
                if (l_sysAppointmentItem != null)
                    l_sysAppointmentItem = null;
                if (l_objEventID != null)
                    l_objEventID = null;
            }
            return l_blRetVal;
        }

        /// <summary>
        /// Raises Calender found event along with recovered folder
        /// </summary>
        /// <param name="p_sysAppointmentItem"></param>
        /// <param name="p_objEvent"></param>
        /// <param name="p_EventCount"></param>
        /// <returns>false if any exception occur else true</returns>
        bool raiseCalenderFoundEvent(ref AppointmentItem p_sysAppointmentItem, ref CalItem p_objEvent, UInt32 p_EventCount)
        {
            // True once eventCalendarFound has been invoked, or skipped when it has no
            // subscribers; false if any step throws.
            bool l_blRetVal = false;
            try
            {
                // Forces the ID's folder part to Calendar whichever constructor built it,
                // including the mail-folder case.
                p_sysAppointmentItem.Appointment_ID.m_objFolderID.m_FolderType = TORTEZA.SysMessagingItems.FolderType.Calendar;

                // Known parent: FolderPath is a backslash, the mailbox name, the path from
                // getFolderPath and a closing backslash. With mailbox name M and returned path P,
                // the result is \MP\.
                if (this.m_objHshTable.ContainsKey(p_objEvent.ParentId))
                { 
                    p_sysAppointmentItem.FolderPath = "\\" + this.m_strMailBoxName + getFolderPath(ref this.m_objHshTable, p_objEvent.ParentId) + "\\";
                    // During scanning the folder's FolderItemCount is bumped and written back
                    // under the same key. A missing entry or failed cast is swallowed, so the
                    // appointment is still raised.
                    if (this.m_blScanningIsInProgress)
                    {
                        try
                        {
                            Folder l_objExistingFolder = (Folder)this.m_objOlkFolders[p_objEvent.ParentId];
                            l_objExistingFolder.FolderItemCount++;
                            this.m_objOlkFolders[p_objEvent.ParentId] = l_objExistingFolder;
                        }
                        catch
                        {
                        }
                    }

                }
                else
                {
                    // Unknown parent: a synthetic folder is created under the mailbox root and
                    // numbered from the incremented counter. With the counter at 0, the first such
                    // parent becomes "Recovered Folder(1)".
                    this.f_RecoveredFolderCnt++;

                    FolderObj l_objNewRecoveredFolder = new FolderObj();
                    l_objNewRecoveredFolder.FolderId = p_objEvent.ParentId;
                    l_objNewRecoveredFolder.ParentFolderId = this.m_strMailBoxID;
                    l_objNewRecoveredFolder.strFolderName = "Recovered Folder(" + this.f_RecoveredFolderCnt + ")";
                    l_objNewRecoveredFolder.FolderType = TORTEZA.SysMessagingItems.FolderType.Calendar.ToString();

                    // Registering the folder lets later events with the same parent take the
                    // known-folder branch, so they only bump the count and create no second
                    // folder.
                    this.m_objHshTable[l_objNewRecoveredFolder.FolderId] = l_objNewRecoveredFolder;

                    Folder l_objNewOlkFolder;

                    l_objNewOlkFolder = new Folder(new FolderID(this.m_strReaderID, this.m_strMailBoxID, l_objNewRecoveredFolder.FolderId),
                                        this.m_strMailBoxName, this.m_strMailBoxID, l_objNewRecoveredFolder.strFolderName);
                    // The value computed here is overwritten two statements below by the
                    // mailbox-prefixed form, and that form is the one kept.
                    l_objNewOlkFolder.m_folderPath = getFolderPath(ref this.m_objHshTable, ref l_objNewRecoveredFolder);
                    l_objNewOlkFolder.m_FolderType = TORTEZA.SysMessagingItems.FolderType.Calendar;
                    // The count starts at 1 for this event whether or not scanning is in progress.
                    l_objNewOlkFolder.FolderItemCount = 1;
                    l_objNewOlkFolder.m_folderPath = "\\" + this.m_strMailBoxName + getFolderPath(ref this.m_objHshTable, p_objEvent.ParentId) + "\\";
                    this.m_objOlkFolders[l_objNewOlkFolder.m_objFolderID.m_strFolderID] = l_objNewOlkFolder;
                    // eGetFolder announces the new folder before eventCalendarFound fires, so
                    // subscribers see the folder before its first item.
                    if (eGetFolder != null) eGetFolder.Invoke(l_objNewOlkFolder);
                }

                // Fired in both branches; the null check skips invocation when nothing is
                // subscribed.
                if (eventCalendarFound != null) eventCalendarFound.Invoke(p_sysAppointmentItem);
                l_blRetVal = true;
            }
            catch (Exception ex)
            {
                l_blRetVal = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return l_blRetVal;
        }

        /// <summary>
        /// Gets Local Time From Iana TZ.
        /// </summary>
        /// <param name="f_CalenderDate"></param>
        /// <param name="p_strIanaTimeZone"></param>
        /// <param name="p_str_TZdisplayName"></param>
        /// <returns>Local Time From Iana TZ</returns>
        public DateTime GetLocalTimeFromIanaTZ(DateTime f_CalenderDate, String p_strIanaTimeZone, ref String p_str_TZdisplayName)
        {
            // Fallback result: the input date, unconverted.
            DateTime l_dttmTimeZone = f_CalenderDate;
            try
            {
                // A null zone string throws here. The second attempt then fails too, so the date
                // comes back unchanged and the display name becomes just two quote characters.
                p_strIanaTimeZone = p_strIanaTimeZone.Trim(' ');
                // First attempt treats the string as an IANA ID, maps it to a Windows ID and loads
                // that zone.
                string windowsTimeZoneString = TZConvert.IanaToWindows(p_strIanaTimeZone);
                TimeZoneInfo l_objTimeZoneInfo = TZConvert.GetTimeZoneInfo(windowsTimeZoneString);
                // The date is read as wall-clock time in the event's zone, converted to UTC, then
                // to the machine's local zone. For example, 10:00 in a UTC+2 zone gives 08:00 UTC,
                // which is 08:00 on a UTC+0 machine. A date whose Kind is Local or Utc and does
                // not match the zone makes ConvertTimeToUtc throw, and the fallbacks run.
                l_dttmTimeZone = TimeZoneInfo.ConvertTimeToUtc(f_CalenderDate, l_objTimeZoneInfo).ToLocalTime();
                // The display name is returned wrapped in double quotes.
                p_str_TZdisplayName = "\"" + l_objTimeZoneInfo.DisplayName + "\"";
            }
            catch (Exception)
            {
                try
                {
                    // Second attempt passes the trimmed string straight to GetTimeZoneInfo, which
                    // also accepts Windows IDs that IanaToWindows rejects.
                    TimeZoneInfo l_objTimeZoneInfo = TZConvert.GetTimeZoneInfo(p_strIanaTimeZone);
                    l_dttmTimeZone = TimeZoneInfo.ConvertTimeToUtc(f_CalenderDate, l_objTimeZoneInfo).ToLocalTime();
                    p_str_TZdisplayName = "\"" + l_objTimeZoneInfo.DisplayName + "\"";
                }
                catch (Exception)
                {
                    // Last resort: the date stays unconverted and the display name is the quoted
                    // raw zone string.
                    l_dttmTimeZone = f_CalenderDate;
                    p_str_TZdisplayName = "\"" + p_strIanaTimeZone + "\"";
                }
            }
            return l_dttmTimeZone;
        }


        /// <summary>
        /// This function maps CalItem object to  AppointmentItem object
        /// </summary>
        /// <param name="objAppointment">AppointmentItem which is mapped to CalItem object</param>
        /// <param name="objCalItem">CalItem object</param>
        void SysMapAppointmentItemProp(ref AppointmentItem sysAppointmentItem, ref CalItem objEvent)
        {
            // Only a few steps have their own try. Any other statement that throws ends the
            // mapping there and is only logged, leaving every later field unset.
            try
            {
                string[] split; 
                sysAppointmentItem.Subject = objEvent.Subject;
                sysAppointmentItem.Location = objEvent.Location;
                sysAppointmentItem.SourceFilePath = objEvent.CalFilePath;
                sysAppointmentItem.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.Appointment;
                // Status is matched case-sensitively against four exact strings; any other value
                // leaves BusyStatus at its default.
                if (!String.IsNullOrEmpty(objEvent.Status))
                {
                    switch (objEvent.Status)
                    {
                        case "Busy":
                            {
                                sysAppointmentItem.BusyStatus = TORTEZA.SysMessagingItems.BusyStatus.Busy;
                                break;
                            }
                        case "Free":
                            {
                                sysAppointmentItem.BusyStatus = TORTEZA.SysMessagingItems.BusyStatus.Free;
                                break;
                            }
                        case "Tentative":
                            {
                                sysAppointmentItem.BusyStatus = TORTEZA.SysMessagingItems.BusyStatus.Tentative;
                                break;
                            }
                        case "Out Of Office":
                            {
                                sysAppointmentItem.BusyStatus = TORTEZA.SysMessagingItems.BusyStatus.OutOfOffice;
                                break;
                            }
                    }
                }

                // MinValue means no start. The converted value is written back into objEvent, and
                // the reminder code below reads it.
                if (objEvent.StartDateTime != DateTime.MinValue)
                {
                    try
                    {
                        String l_EventTimeZone = "";
                        objEvent.StartDateTime = GetLocalTimeFromIanaTZ(objEvent.StartDateTime, objEvent.TimeZone, ref l_EventTimeZone);

                        sysAppointmentItem.Start = objEvent.StartDateTime;    // by default scanner's timezone information set
                        sysAppointmentItem.StartTimeZone = l_EventTimeZone;
                        // StartTimeZone and TimeZone both receive the quoted display name from the
                        // conversion.
                        sysAppointmentItem.TimeZone = l_EventTimeZone;
                    }
                    catch (Exception){}
                }
                // The end time is converted when a duration or an end is present; a non-numeric
                // duration throws after End is set.
                if (!String.IsNullOrEmpty(objEvent.Duration) || objEvent.EndDateTime != DateTime.MinValue)
                {
                    try
                    {
                        String l_EventTimeZone = "";
                        // When only Duration is present, EndDateTime may still be MinValue; it is
                        // passed to the converter as is.
                        objEvent.EndDateTime = GetLocalTimeFromIanaTZ(objEvent.EndDateTime, objEvent.TimeZone, ref l_EventTimeZone);

                        sysAppointmentItem.End = objEvent.EndDateTime;
                        sysAppointmentItem.EndTimeZone = l_EventTimeZone;

                        // Convert.ToInt32 on a null string returns 0, so an event with an end but
                        // no duration gets Duration 0.
                        sysAppointmentItem.Duration = Convert.ToInt32(objEvent.Duration);
                    }
                    catch (Exception){}
                }

                // Creation and modification times are copied without zone conversion, unlike start
                // and end.
                if (objEvent.CreationTime != DateTime.MinValue)
                {
                    sysAppointmentItem.CreationTime = objEvent.CreationTime;
                }

                if (objEvent.LastModificationTime != DateTime.MinValue)
                {
                    sysAppointmentItem.LastModificationTime = objEvent.LastModificationTime;
                }
                sysAppointmentItem.ReminderSet = objEvent.ReminderSet;
                
                // ReminderTime holds minutes before start: "15" gives 15, and ReminderTime itself
                // is set to the already converted start. A non-numeric value throws and ends the
                // rest of the mapping.
                if (!String.IsNullOrEmpty(objEvent.ReminderTime))
                {
                    sysAppointmentItem.ReminderTime = objEvent.StartDateTime;
                    sysAppointmentItem.ReminderMinutesBeforeStart = Convert.ToInt32(objEvent.ReminderTime);
                }
                if (!String.IsNullOrEmpty(objEvent.Categories))
                {
                    // Only trailing semicolons are stripped: "Red;Blue;" becomes "Red;Blue".
                    sysAppointmentItem.Categories = objEvent.Categories.TrimEnd(';');
                }
                if (!String.IsNullOrEmpty(sysAppointmentItem.SourceFilePath))
                {
                    // Size starts as the byte length of the source file; a length beyond the int
                    // range throws OverflowException and ends the mapping.
                    FileInfo l_objfileInfo = new FileInfo(sysAppointmentItem.SourceFilePath);
                    sysAppointmentItem.Size = System.Convert.ToInt32(l_objfileInfo.Length);
                }


                // The format test is case-insensitive. "{\RTF" anywhere in the body means RTF;
                // otherwise any of the HTML markers means HTML. Everything else, including a null
                // or empty body, is stored as Plain.
                if (!String.IsNullOrEmpty(objEvent.Body) && objEvent.Body.ToUpper().Contains("{\\RTF"))
                {
                    sysAppointmentItem.BodyFormat = TORTEZA.SysMessagingItems.BodyFormat.RTF;
                    sysAppointmentItem.RTFBody = objEvent.Body;
                }
                else if (!String.IsNullOrEmpty(objEvent.Body) && (objEvent.Body.ToUpper().Contains("HTML") || objEvent.Body.ToUpper().Contains("</FONT>") || objEvent.Body.ToUpper().Contains("</DIV>") || objEvent.Body.ToUpper().Contains("</SPAN>")))
                {
                    sysAppointmentItem.BodyFormat = TORTEZA.SysMessagingItems.BodyFormat.HTML;
                    sysAppointmentItem.HTMLBody = objEvent.Body;
                }
                else
                {
                    sysAppointmentItem.BodyFormat = TORTEZA.SysMessagingItems.BodyFormat.Plain;
                    sysAppointmentItem.Body = objEvent.Body;
                }

                // Any value other than "true", compared case-insensitively, sets false. The flag
                // is evaluated again further down together with the recurrence data.
                if (!String.IsNullOrEmpty(objEvent.IsRecurring))
                {
                    if (String.Equals(objEvent.IsRecurring.ToLower(), "true"))
                    {
                        sysAppointmentItem.IsRecurring = true;
                    }
                    else 
                    {
                        sysAppointmentItem.IsRecurring = false;
                    }
                }
                if (!String.IsNullOrEmpty(objEvent.AllDayEvent))
                {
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
                // The attachment file's size is added to Size, then its contents are parsed into
                // Attachments. The item's ID was set by the caller before mapping, so the
                // attachment IDs can be built from it.
                if (!String.IsNullOrEmpty(objEvent.AttachmentFilePath) && File.Exists(objEvent.AttachmentFilePath))
                {
                    try
                    {
                        FileInfo l_objfileInfo = new FileInfo(objEvent.AttachmentFilePath);
                        sysAppointmentItem.Size += Convert.ToInt32(l_objfileInfo.Length);
                        processAttachmentForEvent(Convert.ToInt32(l_objfileInfo.Length), sysAppointmentItem, objEvent.AttachmentFilePath);
                    }
                    catch (Exception){}
                }
                // RecurrenceObject must be assigned before SetRecurrenceString, which builds the
                // recurrence text from the item passed by ref.
                if (!String.IsNullOrEmpty(objEvent.IsRecurring))
                {
                    if (String.Equals(objEvent.IsRecurring.ToLower(), "true"))
                    {
                        sysAppointmentItem.IsRecurring = true;
                        sysAppointmentItem.RecurrenceObject = objEvent.RecurrenceObject;
                        TORTEZA.MessagingHelper.MailManipulator l_objMailManipulator = new TORTEZA.MessagingHelper.MailManipulator();
                        l_objMailManipulator.SetRecurrenceString(ref sysAppointmentItem);
                    }
                    else
                        sysAppointmentItem.IsRecurring = false;
                }

                // To is split on ';', and each entry is sorted by the first tag it contains:
                // "required", then "optional", then "resource". Every occurrence of that word is
                // removed and the rest is appended with ';'. "requiredA<a@x>;optionalB<b@x>"
                // yields "A<a@x>;" and "B<b@x>;". Entries with no tag are dropped.
                if (!String.IsNullOrEmpty(objEvent.To))
                {
                    string[] arrEmails = objEvent.To.Split(';');
                    for (int iCnt = 0; iCnt < arrEmails.Length; iCnt++)
                    {
                        String l_strDestAdd = arrEmails[iCnt];
                        if (l_strDestAdd.Contains("required"))
                        {
                            sysAppointmentItem.RequiredAttendees = sysAppointmentItem.RequiredAttendees + l_strDestAdd.Replace("required", "") + ";";
                        }
                        else if (l_strDestAdd.Contains("optional"))
                        {
                            sysAppointmentItem.OptionalAttendees = sysAppointmentItem.OptionalAttendees + l_strDestAdd.Replace("optional", "") + ";";
                        }
                        else if (l_strDestAdd.Contains("resource"))
                        {
                            sysAppointmentItem.Resources = sysAppointmentItem.Resources + l_strDestAdd.Replace("resource", "") + ";";
                        }
                    }
                }

                 // From is split on '<'. "Name <addr>" gives the sender name "Name " with its
                 // trailing space kept, and the address "addr" after removing '>' and trailing
                 // ';'. Without '<' only a name is set; with more than one '<' the address stays
                 // unset.
                 split = null;
                if (!String.IsNullOrEmpty(objEvent.From))
                {
                    split = objEvent.From.Split('<');
                    if (!String.IsNullOrEmpty(split[0])) sysAppointmentItem.SenderName = split[0];
                    if (split.Length == 2 && !String.IsNullOrEmpty(split[1]))
                    {
                        sysAppointmentItem.SenderEmailAddress = split[1].Replace(">", "");
                        sysAppointmentItem.SenderEmailAddress = sysAppointmentItem.SenderEmailAddress.TrimEnd(';');
                    }
                }

                // Inserts a space before each '<' and drops trailing ';'. "A<a@x>;" becomes "A
                // <a@x>", which is copied to To; optional attendees go to CC and resources to BCC
                // in the same way.
                if (!String.IsNullOrEmpty(sysAppointmentItem.RequiredAttendees))
                {
                    sysAppointmentItem.RequiredAttendees = sysAppointmentItem.RequiredAttendees.Replace("<", " <");
                    sysAppointmentItem.RequiredAttendees = sysAppointmentItem.RequiredAttendees.TrimEnd(';');
                    sysAppointmentItem.To = sysAppointmentItem.RequiredAttendees;    
                }

                if (!String.IsNullOrEmpty(sysAppointmentItem.OptionalAttendees))
                {
                    sysAppointmentItem.OptionalAttendees = sysAppointmentItem.OptionalAttendees.Replace("<", " <");
                    sysAppointmentItem.OptionalAttendees = sysAppointmentItem.OptionalAttendees.TrimEnd(';');
                    sysAppointmentItem.CC = sysAppointmentItem.OptionalAttendees;
                }
                if (!String.IsNullOrEmpty(sysAppointmentItem.Resources))
                {
                    sysAppointmentItem.Resources = sysAppointmentItem.Resources.Replace("<", " <");
                    sysAppointmentItem.Resources = sysAppointmentItem.Resources.TrimEnd(';');
                    sysAppointmentItem.BCC = sysAppointmentItem.Resources;
                }

                if (!String.IsNullOrEmpty(objEvent.Organizer))
                {
                    // The organizer gets the same spacing and trimming as the attendee lists.
                    sysAppointmentItem.Organizer = objEvent.Organizer.Replace("<", " <");
                    sysAppointmentItem.Organizer = sysAppointmentItem.Organizer.TrimEnd(';');
                }
                
                //  0-None ,1-Organized ,  2-Tentative / Not Responded, 3-Accepted, 4-Declined, 5-Not Responding
                if (!String.IsNullOrEmpty(objEvent.ResponseStatus))
                {
                    // Only "true", compared case-insensitively, maps to Organized; any other value
                    // leaves ResponseStatus at its default.
                    if (String.Equals(objEvent.ResponseStatus.ToLower(), "true"))
                    {
                        sysAppointmentItem.ResponseStatus = TORTEZA.SysMessagingItems.ResponseStatus.Organized;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged; the caller still goes on to filter and raise the
                // partly mapped item.
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Checks whether the attachment boundary marker "--B_" starts at the given index
        /// </summary>
        /// <param name="p_bytMailData">Data buffer</param>
        /// <param name="p_iIndex">Index to check</param>
        /// <returns>true if the marker is found else false</returns>
        bool IsBoundaryMarkerFound(ref byte[] p_bytMailData, ref int p_iIndex)
        {
            // The four bytes from p_iIndex onward are read without a bounds check. The caller
            // keeps p_iIndex + 3 inside the buffer by stopping once i + 4 reaches the length.
            if (p_bytMailData[p_iIndex] == 45 && p_bytMailData[p_iIndex + 1] == 45 && p_bytMailData[p_iIndex + 2] == 66 && p_bytMailData[p_iIndex + 3] == 95)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Scan and reads all attachments for event and stores as and when it finds.
        /// </summary>
        /// <param name="p_FileSize">FileSize</param>
        /// <param name="sysAppointmentItem">AppointmentItem</param>
        /// <param name="p_AttachmentFilePath">AttachmentFilePath</param>
        void processAttachmentForEvent(int p_FileSize, AppointmentItem sysAppointmentItem, string p_AttachmentFilePath)
        {
            Attachment l_objAttachment = null;
            string l_strContentType = "filename";
            int l_iLastPoint = 0;
            bool blEmbededFound = false;
            int l_iAttCnt = 0;

            byte[] l_bytDataBuffer = null;
            long curAttachmentPositon = 0;
            long TemPosOfAttachments = 0;

            List<long> CurPosOfAttachments = new List<long>();
            List<long> ValidatedAttachments = null;
            string l_strAttachmentData = null;
            int l_iAttachmentCntInCalItem = 0;
            try
            {
                // The whole attachment file is loaded into memory for the marker scan.
                l_bytDataBuffer = File.ReadAllBytes(p_AttachmentFilePath);
                
                // l_iAttCnt advances in step with i, so the recorded positions are byte offsets
                // into the file.
                for (int i = 0; i < l_bytDataBuffer.Length; i++, l_iAttCnt++)
                {
                    if ((i + 4) >= l_bytDataBuffer.Length)
                    {
                        l_iAttCnt = l_iAttCnt + 4;
                        break;
                    }
                    // An offset is recorded only if it is larger than the previous marker's. Since
                    // the tracker starts at 0 and the test is strict, a marker at offset 0 is
                    // never recorded: markers at 0 and 120 leave just 120.
                    if (IsBoundaryMarkerFound(ref l_bytDataBuffer, ref i))
                    {
                        curAttachmentPositon = l_iAttCnt;
                        if (TemPosOfAttachments < curAttachmentPositon)
                        {
                            CurPosOfAttachments.Add(curAttachmentPositon);
                        }
                        TemPosOfAttachments = l_iAttCnt;
                        curAttachmentPositon = 0;
                    }
                }

                //Scan condition one			
                string ValidationPoint_Normal = System.Text.Encoding.UTF8.GetString(l_bytDataBuffer, 0, 105);

                //Now the CurPosOfAttachments shall contains all Markers for all attachments
                //this file attachment finder method is used only for finding embedded attachment in email.
                ValidatedAttachments = validate_Position_Of_Attachments(CurPosOfAttachments, l_bytDataBuffer);

                //Now Reads all the Attachments and Store as and when it finds.
                sysAppointmentItem.Attachments = new ArrayList();

                // Folder and calendar IDs from the item's ID become part of each attachment's ID.
                string l_strFolderID = sysAppointmentItem.Appointment_ID.m_objFolderID.m_strFolderID;

                string l_strEventID = sysAppointmentItem.Appointment_ID.strCalendarID;

                // With no validated markers, or with the rfc822 header (lowercase, case-sensitive)
                // in the first 105 bytes, the whole file is parsed as one attachment. Otherwise
                // each span between consecutive validated markers is one. A file shorter than 105
                // bytes makes the earlier GetString throw, and no attachments are read.
                if (ValidatedAttachments.Count == 0 || ValidationPoint_Normal.Contains("content-type: message/rfc822"))
                {

                    byte[] bytDataBuffer = File.ReadAllBytes(p_AttachmentFilePath);
                    l_strAttachmentData = System.Text.Encoding.UTF8.GetString(bytDataBuffer, 0, bytDataBuffer.Length);
                    // The name starts 6 characters after the first "name". It ends 2 characters
                    // before "content-disposition" for embedded mail, or before
                    // "content-transfer-encoding" otherwise. With "name" at 40 and the encoding
                    // header at 100, iFileNameSize is 98 - 46 = 52.
                    int iLastPointTest = l_strAttachmentData.IndexOf("name") + 6;
                    string l_strAttachmentFirstData = l_strAttachmentData.Substring(0, iLastPointTest);
                    if (l_strAttachmentFirstData.Contains("content-type: message/rfc822"))
                    {
                        l_iLastPoint = l_strAttachmentData.IndexOf("content-disposition") - 2;
                        // blEmbededFound makes readAttachment keep the text as UTF-8 bytes instead
                        // of Base64-decoding it; readAttachment clears the flag afterwards.
                        blEmbededFound = true;
                    }
                    else
                        l_iLastPoint = l_strAttachmentData.IndexOf("content-transfer-encoding") - 2;
                    int iFileNameSize = l_iLastPoint - (iLastPointTest);
                    // The text is cut to begin 10 characters after the first "filename";
                    // readAttachment's fixed offsets are counted from that point.
                    l_strAttachmentData = l_strAttachmentData.Remove(0, l_strAttachmentData.IndexOf(l_strContentType) + 10);
                    l_objAttachment = readAttachment(ref blEmbededFound, iFileNameSize, l_strAttachmentData, l_iAttachmentCntInCalItem, l_strFolderID, l_strEventID);
                    if (l_objAttachment != null)
                    {
                        sysAppointmentItem.Attachments.Add(l_objAttachment);
                        l_iAttachmentCntInCalItem++;
                    }
                    l_objAttachment = null;

                }
                else
                {
                    using (FileStream fs = File.OpenRead(p_AttachmentFilePath))
                    {
                        // The loop runs Count - 1 times and reads spans between consecutive
                        // markers: [120, 900, 1500] gives 120–900 and 900–1500. The part after the
                        // last marker is never read.
                        for (int i = 0; i < ValidatedAttachments.Count - 1; i++)
                        {
                            long curAttachmentMarkerPosition = (ValidatedAttachments[i]);

                            fs.Position = (int)curAttachmentMarkerPosition;

                            long TemPosOfAttachmentsA = ValidatedAttachments[i + 1];

                            long iLen = TemPosOfAttachmentsA - curAttachmentMarkerPosition;

                            l_bytDataBuffer = new byte[iLen];
                            int iReadCount = 0;
                            // A zero-byte read leaves l_strAttachmentData null, since it is
                            // cleared at the end of each pass. The IndexOf below then throws into
                            // the outer catch, ending the loop.
                            if ((iReadCount = fs.Read(l_bytDataBuffer, 0, (int)iLen)) > 0)
                            {
                                l_strAttachmentData = System.Text.Encoding.UTF8.GetString(l_bytDataBuffer, 0, (int)iLen);
                            }

                            //find the length of the file Name -
                            int isFileNamelen = l_strAttachmentData.IndexOf("name") + 6;
                            // Unlike the single-file path, the rfc822 test here looks at the whole
                            // span, not only the text up to the name.
                            if (l_strAttachmentData.Contains("content-type: message/rfc822"))
                            {
                                l_iLastPoint = l_strAttachmentData.IndexOf("content-disposition") - 2;
                                blEmbededFound = true;
                            }
                            else
                                l_iLastPoint = l_strAttachmentData.IndexOf("content-transfer-encoding") - 2;
                            int l_Len = l_iLastPoint - (isFileNamelen);
                            l_strAttachmentData = l_strAttachmentData.Remove(0, l_strAttachmentData.IndexOf(l_strContentType) + 10);
                            // The running count is passed as the attachment index; it only
                            // advances when an attachment object comes back.
                            l_objAttachment = readAttachment(ref blEmbededFound, l_Len, l_strAttachmentData, l_iAttachmentCntInCalItem, l_strFolderID, l_strEventID);
                            if (l_objAttachment != null)
                            {
                                sysAppointmentItem.Attachments.Add(l_objAttachment);
                                l_iAttachmentCntInCalItem++;
                            }
                            l_objAttachment = null;
                            l_strAttachmentData = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Attachments already added stay on the item, because the list was created before
                // parsing began.
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Validate_Position_Of_Attachments
        /// </summary>
        /// <param name="f_TemPosOfAttachments">TemPosOfAttachments</param>
        /// <param name="f_bytDataBuffer">f_bytDataBuffer</param>
        /// <returns>List<long></returns>
        List<long> validate_Position_Of_Attachments(List<long> f_TemPosOfAttachments, byte[] f_bytDataBuffer)
        {
            // Keeps the first marker and each later marker whose first 24 bytes, read as ASCII,
            // match the first marker's exactly. Markers with different text are dropped, and an
            // empty input gives an empty list.
            List<long> ValidatedAttachments = new List<long>();
            string LastString = null;
            try
            {
                for (int AttachmentSeekPos = 0; AttachmentSeekPos < f_TemPosOfAttachments.Count; AttachmentSeekPos++)
                {
                    // A marker less than 24 bytes from the end of the buffer makes GetString
                    // throw, so the list collected so far is returned.
                    string ValidationPoint_Normal = System.Text.Encoding.ASCII.GetString(f_bytDataBuffer, (int)f_TemPosOfAttachments[AttachmentSeekPos], 24);

                    if (AttachmentSeekPos == 0)
                    {
                        ValidatedAttachments.Add(f_TemPosOfAttachments[AttachmentSeekPos]);
                        LastString = ValidationPoint_Normal;
                    }
                    else
                    {
                        // Every marker is compared with the first one kept, not with the one
                        // before it.
                        if (string.Compare(LastString, ValidationPoint_Normal) == 0)
                            ValidatedAttachments.Add(f_TemPosOfAttachments[AttachmentSeekPos]);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return ValidatedAttachments;
        }

        /// <summary>
        /// Scan and reads attachment
        /// </summary>
        /// <param name="p_isEmbededAttach">Is EmbededAttach</param>
        /// <param name="f_FilenameLen">FilenameLen</param>
        /// <param name="p_strAttachmentData">AttachmentData</param>
        /// <param name="p_AttCnt">AttCnt</param>
        /// <param name="p_FolderID">FolderID</param>
        /// <param name="p_AppointmentID">AppointmentID</param>
        /// <returns>Attachment</returns>
        Attachment readAttachment(ref bool p_isEmbededAttach, int f_FilenameLen, string p_strAttachmentData, int p_AttCnt, string p_FolderID, string p_AppointmentID)
        {
            // Stays null if anything throws before construction. After construction, a later
            // failure such as a bad extension still returns the partly filled attachment.
            Attachment l_objAttachment = null;
            string strFileName = null;
            string l_strFilename = null;
            byte[] l_bFilename = null;
            string l_strFile = null;
            string utfString = "=?";
            byte[] decodbytes = null;
            try
            {
                // The name is the slice starting at index 9, with length f_FilenameLen - 12: for
                // 52 that is 40 characters. A negative length throws and leaves strFileName null.
                try
                {
                    //filename that converted from base64 to string
                    strFileName = p_strAttachmentData.Substring(9, f_FilenameLen - 12);
                    // An encoded-word name ("=?UTF-8?B?...?=") is split on "?=" and each piece
                    // Base64-decoded; pieces that fail to decode are skipped, so a name with no
                    // decodable piece leaves strFileName null.
                    if (strFileName.Contains(utfString))
                    {
                        l_strFilename = null;
                        // StringSplitOptions.None keeps a trailing empty piece; it decodes to zero
                        // bytes and adds nothing to the name.
                        string[] arrSplittedFileName = strFileName.Split(new string[] { "?=" }, StringSplitOptions.None);
                        for (int i = 0; i < arrSplittedFileName.Length; i++)
                        {
                            l_strFile = arrSplittedFileName[i];
                            try
                            {
                                // Only the exact uppercase "=?UTF-8?B?" prefix is removed. A piece
                                // with any other prefix fails Base64 decoding and is skipped.
                                if (l_strFile.Contains("=?UTF-8?B?")) l_strFile = l_strFile.Replace("=?UTF-8?B?", "");
                                l_bFilename = System.Convert.FromBase64String(l_strFile);
                                l_strFilename += System.Text.Encoding.UTF8.GetString(l_bFilename);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        strFileName = l_strFilename;
                    }
                    else
                    {
                        // A plain name is itself Base64; failure leaves strFileName as the raw slice, logged
                        // above.
                        l_bFilename = System.Convert.FromBase64String(strFileName);
                        strFileName = System.Text.Encoding.UTF8.GetString(l_bFilename);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogger.Error(ex.StackTrace.ToString());
                }

                //the file data
                p_strAttachmentData = p_strAttachmentData.Remove(0, f_FilenameLen + 1);
                // Embedded mail is kept as the UTF-8 bytes of its text, while other content must
                // be valid Base64 or the call returns null. Resetting the flag makes the next call
                // decode Base64 unless the caller sets it again.
                if (p_isEmbededAttach)
                {
                    p_isEmbededAttach = false;
                    decodbytes = System.Text.Encoding.UTF8.GetBytes(p_strAttachmentData);
                }
                else
                {
                    decodbytes = System.Convert.FromBase64String(p_strAttachmentData);
                }
                
                l_objAttachment = new Attachment();
                // The running index p_AttCnt is part of the ID and is also written to
                // m_strAttachmentID.
                l_objAttachment.Attachment_ID = new AttachmentID(this.m_strReaderID, m_strMailBoxID, p_FolderID, p_AppointmentID, p_AttCnt.ToString(), IPMClassType.Appointment);
                l_objAttachment.Attachment_ID.m_strAttachmentID = p_AttCnt.ToString();
                l_objAttachment.FileSize = decodbytes.Length;
                l_objAttachment.Hidden = false;
                l_objAttachment.PathName = strFileName;
                l_objAttachment.FileName = strFileName;
                l_objAttachment.DisplayName = strFileName;
                l_objAttachment.Attachment_Path = strFileName;
                l_objAttachment.AsArray = decodbytes;
                // The extension is everything from the last '.', inclusive: "a.b.pdf" gives
                // ".pdf". A null name or one without '.' throws here, so the attachment comes back
                // without extension or embedded message.
                l_objAttachment.Extension = strFileName.Remove(0, strFileName.LastIndexOf('.'));
                // The test is case-insensitive. An .eml attachment is written to a GUID-named file
                // under m_strDestFolderPath, parsed by MailManipulator and stored as
                // EmbeddedMessage, and the temporary file is then deleted.
                if (l_objAttachment.Extension.ToLower() == ".eml")
                {
                    l_objAttachment.IsEmbeded = true;
                    if (l_objAttachment.IsEmbeded)
                    {
                        String l_EmbeddedAttachmentFilePath = this.m_strDestFolderPath + Path.DirectorySeparatorChar + System.Guid.NewGuid().ToString() + ".eml";
                        File.WriteAllBytes(l_EmbeddedAttachmentFilePath, l_objAttachment.AsArray);
                        TORTEZA.MessagingHelper.MailManipulator l_objMailManipulator = new TORTEZA.MessagingHelper.MailManipulator();
                        l_objMailManipulator.MailHeaderPropertiesMappingUsingChilkat(l_EmbeddedAttachmentFilePath, this.m_strDestFolderPath, m_strDestFolderPath);
                        if (l_objMailManipulator.m_objMail != null)
                            l_objAttachment.EmbeddedMessage = l_objMailManipulator.m_objMail;
                        if (File.Exists(l_EmbeddedAttachmentFilePath)) File.Delete(l_EmbeddedAttachmentFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return l_objAttachment;
        }
        #endregion
    }
    #endregion
}
