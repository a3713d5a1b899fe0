/*
 * Decodes calendar-event data from olk15 files: the daily, weekly and monthly readers walk a list
 * of RecordInfo headers in step with a BinaryReader over the matching data and fill a pattern
 * object plus the recurrence start and end dates. The other helpers turn raw property bytes into
 * DataTable cell strings (status, categories, attachment paths, attendee lists), map a (DataType,
 * Indentifier) pair to a column name, count event files for progress and raise the percent event.
 * They share m_objLogger, m_dicAllOlkFilePaths, m_CalFolderPath and m_PreviousPercent. Most
 * methods log and swallow exceptions, so callers get partial or default values rather than an
 * error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Text;
using System.Collections;
using System.Globalization;
using log4net;
using System.Runtime.InteropServices;
using TORTEZA.SysMessagingItems;
using TORTEZA.Reader;

namespace OLKFileReader
{
    partial class OLKReader16 : IOLKReader
    {
        #region Private Functions

        #region []Set Recuurance Property

        /// <summary>
        /// Method to set Monthly Recuurance property.
        /// </summary>
        private void setMonthlyRec(BinaryReader br, System.Collections.ArrayList f_objArrayList, ref Monthly f_oMonthly, ref Recurrence f_rec)
        {
            // Each RecordInfo in f_objArrayList describes one value in the stream. The branches
            // must consume exactly the bytes of that value so that br stays aligned with the next
            // entry.
            try
            {
                // The loop starts at index 1, so entry 0 is neither read nor skipped here. br must
                // already sit at the data of entry 1.
                for (int i = 1; i < f_objArrayList.Count; i++)
                {
                    RecordInfo record = (RecordInfo)f_objArrayList[i];
                    // This sub-type record has to come before record 8 in the list. Record 8 is
                    // decoded only once RecSubType is Monthly; otherwise it falls through to
                    // the size skip.
                    if (record.DataType == 3 && record.Indentifier == 1) //Type of Monthly Reccur dayOfMonth / Third Satur day etc
                    {
                        // Every handled branch reads four bytes with ReadInt32 whatever
                        // record.Size says. For a raw value other than 2 or 3, RecSubType keeps
                        // its current value.
                        uint temValue = (uint)br.ReadInt32();

                        if (temValue == 2)
                            f_oMonthly.RecSubType = RecSubType.Monthly;
                        else if (temValue == 3)
                            f_oMonthly.RecSubType = RecSubType.Yearly;
                    }
                    else if (record.DataType == 3 && record.Indentifier == 10) //No of weeks
                    {
                        // The raw week number goes into Week unchanged. Its name from the Weeks
                        // enum goes into RepeatforUnit, so 3 stores Week = 3 and "Third".
                        int RecurTypeUnitVal = br.ReadInt32();

                        Weeks week = default(Weeks);
                        setWeekValue(RecurTypeUnitVal, ref week);
                        f_oMonthly.Week = RecurTypeUnitVal;

                        f_oMonthly.RepeatforUnit = week.ToString();

                        // The fifth occurrence is shown as "Last", so 5 stores Week = 5 but
                        // RepeatforUnit = "Last".
                        if (f_oMonthly.RepeatforUnit == "Fifth")
                            f_oMonthly.RepeatforUnit = "Last";
                    }
                    else if (record.DataType == 3 && record.Indentifier == 2) //Reccurance Interval
                    {
                        // Unlike the daily reader, the monthly interval is stored as read, with no
                        // division.
                        f_oMonthly.Interval = br.ReadInt32();
                    }
                    else if (record.DataType == 3 && record.Indentifier == 3) //Reccurance Type
                    {
                        // An unlisted value sets no flag. The flags are only ever set, never
                        // cleared. Record 16 is decoded only when EndAfter or EndBy is already
                        // true, so record 3 must come before record 16 in the list.
                        switch ((uint)br.ReadInt32())
                        {
                            case 0x2003:
                                f_oMonthly.NoEndDate = true;
                                break;
                            case 0x2002:
                                f_oMonthly.EndAfter = true;
                                break;
                            case 0x2001:
                                f_oMonthly.EndBy = true;
                                break;
                        }
                    }
                    else if (record.DataType == 3 && record.Indentifier == 4) //Occurance count
                    {
                        f_oMonthly.Occurrence = br.ReadInt32();
                    }
                    else if (record.DataType == 3 && record.Indentifier == 6)
                    {
                        // The value is read only to move the stream past its four bytes.
                        int StartTime = br.ReadInt32();
                    }
                    else if (record.DataType == 3 && record.Indentifier == 8 && f_oMonthly.RecSubType == RecSubType.Monthly)  // if order of Month Repeat : fifth day of month OR 23rd day of month
                    {
                        // Read as uint and stored as its decimal text, so 23 becomes "23".
                        uint uiNumofDay = (uint)br.ReadInt32();

                        f_oMonthly.DayOfMonth = uiNumofDay.ToString();
                    }
                    else if (record.DataType == 3 && record.Indentifier == 9) // get Days property
                    {
                        // The raw value goes to the WeekDays overload of setDayValue, and the
                        // enum's name is stored in Week_Day.
                        int repeatOrderWeek = br.ReadInt32();

                        WeekDays week = default(WeekDays);

                        setDayValue(repeatOrderWeek, ref week);
                        f_oMonthly.Week_Day = week.ToString();
                    }
                    else if (record.DataType == 3 && record.Indentifier == 15)
                    {
                        // The value is treated as minutes since the 1601 base date. Dividing by
                        // 1440 keeps whole days and drops the time of day, so 4320 gives the base
                        // date plus 3 days. A negative int becomes a large uint, and AddDays then
                        // throws into the catch, which ends the loop.
                        uint uiStartTime = (uint)br.ReadInt32();
                        uint No_Of_Days = uiStartTime / 1440;
                        DateTime dt = new DateTime(1601, 1, 1);
                        dt = dt.AddDays(No_Of_Days);
                        f_rec.RecurrenceStartDate = dt;
                    }
                    else if (record.DataType == 3 && record.Indentifier == 16 && (f_oMonthly.EndAfter || f_oMonthly.EndBy))
                    {
                        // Decoded the same way as the start date, but only when an end condition
                        // was read earlier. Otherwise the else branch skips it and
                        // RecurrenceEndDate is left as it was.
                        uint uiEndTime = (uint)br.ReadInt32();
                        uint No_Of_EndDays = uiEndTime / 1440;
                        DateTime dtEnd = new DateTime(1601, 1, 1);
                        dtEnd = dtEnd.AddDays(No_Of_EndDays);
                        f_rec.RecurrenceEndDate = dtEnd;
                    }
                    else
                    {
                        // This branch also takes record 8 when the sub-type is not Monthly and
                        // record 16 when no end flag is set. Moving by Size keeps the next entry
                        // aligned.
                        br.BaseStream.Position += record.Size; // any other property just read the data acrd to  its size
                    }
                }
            }
            catch (Exception exc)
            {
                // Only the stack trace is logged. Fields already filled stay set, and br may be
                // left partway through a record.
                m_objLogger.Error(exc.StackTrace.ToString());
            }

        }

        /// <summary>
        /// Method to set Week Value.
        /// </summary>
        private void setWeekValue(int p_iWeek, ref Weeks p_objWeek)
        {
            // Values outside 1..5 match no case and leave p_objWeek as the caller passed it
            // (default(Weeks) in setMonthlyRec). The empty catch has nothing to catch here, since
            // the switch cannot throw.
            try
            {
                switch (p_iWeek)
                {
                    case 1:
                        p_objWeek = Weeks.First;
                        break;
                    case 2:
                        p_objWeek = Weeks.Second;
                        break;
                    case 3:
                        p_objWeek = Weeks.Third;
                        break;
                    case 4:
                        p_objWeek = Weeks.Fourth;
                        break;
                    case 5:
                        p_objWeek = Weeks.Fifth;
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Method to set Weekly Recurrance.
        /// </summary>
        private void setWeeklyRec(BinaryReader br, System.Collections.ArrayList f_objArrayList, ref Weekly f_oWeekly, ref Recurrence f_rec)
        {
            // Follows the same header-and-data walk as setMonthlyRec, starting at index 1 with
            // four-byte reads. The difference is that record 7 holds a bitmask of days, which is
            // turned into a list of bit indexes.
            try
            {
                for (int i = 1; i < f_objArrayList.Count; i++)
                {
                    RecordInfo record = (RecordInfo)f_objArrayList[i];

                    if (record.DataType == 3 && record.Indentifier == 2) //Reccurance Interval
                    {
                        f_oWeekly.Interval = br.ReadInt32();
                    }
                    else if (record.DataType == 3 && record.Indentifier == 3) //Reccurance Type
                    {
                        switch ((uint)br.ReadInt32())
                        {
                            case 0x2003:
                                f_oWeekly.NoEndDate = true;
                                break;
                            case 0x2002:
                                f_oWeekly.EndAfter = true;
                                break;
                            case 0x2001:
                                f_oWeekly.EndBy = true;
                                break;
                        }
                    }
                    else if (record.DataType == 3 && record.Indentifier == 4) //Occurance count
                    {
                        f_oWeekly.Occurrence = br.ReadInt32();
                    }
                    else if (record.DataType == 3 && record.Indentifier == 6)
                    {
                        int StartTime = br.ReadInt32();

                    }
                    else if (record.DataType == 3 && record.Indentifier == 7) // get Days property
                    {
                        // The mask goes to the string overload of setDayValue. A mask of 0x22
                        // (bits 1 and 5) yields "1;5".
                        int WeekDays = br.ReadInt32();

                        string objWeekDays = null;

                        // objWeekDays starts as null, so the pattern is built from scratch. When
                        // the mask is zero it stays null, and WeekDays becomes null.
                        setDayValue(WeekDays, ref objWeekDays);

                        f_oWeekly.WeekDays = objWeekDays;
                    }
                    else if (record.DataType == 3 && record.Indentifier == 15)
                    {
                        // Same minutes-to-days conversion as setMonthlyRec. 2880 gives the base
                        // date plus 2 days.
                        uint uiStartTime = (uint)br.ReadInt32();
                        uint No_Of_Days = uiStartTime / 1440;
                        DateTime dt = new DateTime(1601, 1, 1);
                        dt = dt.AddDays(No_Of_Days);
                        f_rec.RecurrenceStartDate = dt;
                    }
                    else if (record.DataType == 3 && record.Indentifier == 16 && (f_oWeekly.EndAfter || f_oWeekly.EndBy))
                    {
                        // As in the monthly reader, decoded only after an EndAfter or EndBy flag
                        // from record 3. Otherwise it is skipped by size.
                        uint uiEndTime = (uint)br.ReadInt32();
                        uint No_Of_EndDays = uiEndTime / 1440;
                        DateTime dtEnd = new DateTime(1601, 1, 1);
                        dtEnd = dtEnd.AddDays(No_Of_EndDays);
                        f_rec.RecurrenceEndDate = dtEnd;
                    }
                    else
                    {
                        // Unhandled records, and record 16 without an end flag, are stepped over
                        // so the following entry lines up.
                        br.BaseStream.Position += record.Size; // any other property just read the data acrd to  its size
                    }
                }
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Method to set Day Value.
        /// </summary>
        private void setDayValue(int p_iDay, ref string f_StrWeekDays)
        {
            // Expands p_iDay into 32 bit characters and appends the index of every set bit to
            // f_StrWeekDays, separated by ';'.
            try
            {
                // Index k of the returned array holds bit k of p_iDay, so the array index equals
                // the bit position.
                char[] Array = GetIntBinaryString(p_iDay);

                setWeek_day(Array, ref f_StrWeekDays);

                Array = null;
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }

        }

        /// <summary>
        /// method to Set Week_Day.
        /// </summary>
        private void setWeek_day(char[] p_oArray, ref string p_sPattern)
        {
            try
            {
                int iIndex;

                // All 32 positions are scanned, so bit 31 (a negative input) yields index 31 just
                // like the low bits.
                for (int iCount = 0; iCount < p_oArray.Length; iCount++)
                {
                    if (p_oArray[iCount] == '1')
                    {
                        // The existing value of p_sPattern is kept and added to. A null start
                        // behaves as empty, because string concatenation treats null as "".
                        p_sPattern = p_sPattern + iCount.ToString() + ";";
                    }
                }

                // For 0x05 the loop builds "0;2;", and cutting at the last ';' gives "0;2". With
                // no bits set and a null start, LastIndexOf runs on null and throws into the
                // catch, leaving p_sPattern unchanged.
                iIndex = p_sPattern.LastIndexOf(";");

                p_sPattern = p_sPattern.Remove(iIndex);
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }


        }

        /// <summary>
        /// Method to convert Int value to Binary String.
        /// </summary>
        private char[] GetIntBinaryString(int p_iNum)
        {
            // Bit iCount is written to ch[31 - iCount], so the array first reads most-significant
            // bit first.
            char[] ch = new char[32];

            int j = 31;
            int iCount = 0;

            try
            {
                while (iCount < 32)
                {
                    // 1 << 31 is int.MinValue, so the top bit is tested correctly for negative
                    // inputs too.
                    if ((p_iNum & (1 << iCount)) != 0)
                    {
                        ch[j] = '1';
                    }
                    else
                    {
                        ch[j] = '0';
                    }
                    j--;
                    iCount++;
                }

                // The reversal turns the array least-significant bit first, so ch[k] is bit k. For
                // example, 6 gives ch[1] = ch[2] = '1'.
                Array.Reverse(ch);
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }
            return ch;
        }

        /// <summary>
        /// Method to set Daily Recurrance.
        /// </summary>
        private void setDailyRec(BinaryReader br, System.Collections.ArrayList f_objArrayList, ref Daily f_oDaily, ref Recurrence f_rec)
        {
            // Same walk as the other recurrence readers, starting at index 1. Here, record 2 holds
            // the interval in minutes rather than a count.
            try
            {
                for (int i = 1; i < f_objArrayList.Count; i++)
                {
                    RecordInfo record = (RecordInfo)f_objArrayList[i];
                    if (record.DataType == 3 && record.Indentifier == 2) //Reccurance Type is Interval
                    {
                        int Interval = br.ReadInt32();
                        // Integer division turns minutes into whole days. 2880 gives 2, and
                        // anything under 1440 gives 0.
                        f_oDaily.Interval = Interval / 1440;
                    }
                    else if (record.DataType == 3 && record.Indentifier == 3) //Reccurance Type
                    {
                        // Same end-condition codes as the weekly and monthly readers. These flags
                        // decide whether record 16 is decoded below.
                        switch ((uint)br.ReadInt32())
                        {
                            case 0x2003:
                                f_oDaily.NoEndDate = true;
                                break;
                            case 0x2002:
                                f_oDaily.EndAfter = true;
                                break;
                            case 0x2001:
                                f_oDaily.EndBy = true;
                                break;
                        }
                    }
                    else if (record.DataType == 3 && record.Indentifier == 4) //Occurance count
                    {
                        f_oDaily.Occurrence = br.ReadInt32();
                    }
                    else if (record.DataType == 3 && record.Indentifier == 15)
                    {
                        // Same minutes-since-1601 conversion as the other readers. The time of day
                        // is discarded.
                        uint uiStartTime = (uint)br.ReadInt32();
                        uint No_Of_Days = uiStartTime / 1440;
                        DateTime dt = new DateTime(1601, 1, 1);
                        dt = dt.AddDays(No_Of_Days);
                        f_rec.RecurrenceStartDate = dt;
                    }
                    else if (record.DataType == 3 && record.Indentifier == 16 && (f_oDaily.EndAfter || f_oDaily.EndBy))
                    {
                        // Read only after EndAfter or EndBy is set. Otherwise the else branch
                        // steps over it.
                        uint uiEndTime = (uint)br.ReadInt32();
                        uint No_Of_EndDays = uiEndTime / 1440;
                        DateTime dtEnd = new DateTime(1601, 1, 1);
                        dtEnd = dtEnd.AddDays(No_Of_EndDays);
                        f_rec.RecurrenceEndDate = dtEnd;
                    }
                    else
                    {
                        // Skipping by Size keeps br aligned for records this reader does not
                        // decode.
                        br.BaseStream.Position += record.Size; // any other property just read the data acrd to  its size
                    }

                }
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }
        }

        #endregion

        #region []Read Event Prope.rty

        /// <summary>
        /// Method to read Status Property.
        /// </summary>
        private void readStatusPropertyForEvent(int p_Status, ref DataRow f_Row, string f_strColumnName, ref DataTable m_objDataTable)
        {
            try
            {
                string strData = null;
                // Only codes 0 to 3 have text. Any other code leaves strData null, and null is
                // what gets assigned to the cell.
                switch (p_Status)
                {
                    case 0:
                        strData = "Busy";
                        break;
                    case 1:
                        strData = "Free";
                        break;
                    case 2:
                        strData = "Tentative";
                        break;
                    case 3:
                        strData = "Out Of Office";
                        break;
                }

                // The column is created when missing and the value written either way.
                if (!m_objDataTable.Columns.Contains(f_strColumnName))
                    m_objDataTable.Columns.Add(f_strColumnName);

                f_Row[f_strColumnName] = strData;
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }
        }

        /// <summary>
        /// method to read Categories Property For Contact.
        /// </summary>
        private void readCategoriesPropertyForContact(byte[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable m_objDataTable)
        {
            // Each category code sits in the first byte of a four-byte slot. Its name from
            // Categories is appended to strCategory in the order found.
            string strCategory = null;

            try
            {
                // The step is effectively four: += 3 in the header plus iCount++ in the body. So
                // the bytes read are bt[0], bt[4], bt[8] and so on.
                for (int iCount = 0; iCount < bt.Length; iCount += 3)
                {
                    int index = bt[iCount];
                    iCount++;

                    // Codes not listed are ignored. A code that repeats adds its name again.
                    switch (index)
                    {
                        case 28:
                            strCategory += Categories.Holiday_Card;
                            break;
                        case 22:
                            strCategory += Categories.Red_Categories;
                            break;
                        case 23:
                            strCategory += Categories.Orange_Categories;
                            break;
                        case 8:
                            strCategory += Categories.Travel;
                            break;
                        case 10:
                            strCategory += Categories.Team;
                            break;
                        case 3:
                            strCategory += Categories.Personal;
                            break;
                        case 7:
                            strCategory += Categories.Networking;
                            break;
                        case 4:
                            strCategory += Categories.Manager;
                            break;
                        case 1:
                            strCategory += Categories.Junk;
                            break;
                        case 9:
                            strCategory += Categories.Holiday;
                            break;
                        case 5:
                            strCategory += Categories.Friends;
                            break;
                        case 6:
                            strCategory += Categories.Family;
                            break;
                        case 11:
                            strCategory += Categories.Category_Amrila;
                            break;
                        case 12:
                            strCategory += Categories.Archive_CMW;
                            break;
                        case 21:
                            strCategory += Categories.Blue_Categories;
                            break;
                        default:
                            break;

                    }
                }
                // The column is created when missing and the value written either way. TrimEnd
                // removes trailing commas that the appended category names carry.
                if (!m_objDataTable.Columns.Contains(f_strColumnName))
                    m_objDataTable.Columns.Add(f_strColumnName);

                // When no code matched, strCategory is still null. TrimEnd then throws into the
                // catch, and no value is written.
                f_Row[f_strColumnName] = strCategory.TrimEnd(',');
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }
        }

        /// <summary>
        /// method to read Categories Property For Event.
        /// </summary>
        private void readCategoriesPropertyForEvent(byte[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable m_objDataTable)
        {
            // Same four-byte-slot decoding and code table as readCategoriesPropertyForContact.
            try
            {
                string strCategory = null;

                // The effective step is four bytes here too. Only the first byte of each slot is
                // looked at.
                for (int iCount = 0; iCount < bt.Length; iCount += 3)
                {
                    int index = bt[iCount];
                    iCount++;

                    switch (index)
                    {
                        case 28:
                            strCategory += Categories.Holiday_Card;
                            break;
                        case 22:
                            strCategory += Categories.Red_Categories;
                            break;
                        case 23:
                            strCategory += Categories.Orange_Categories;
                            break;
                        case 8:
                            strCategory += Categories.Travel;
                            break;
                        case 10:
                            strCategory += Categories.Team;
                            break;
                        case 3:
                            strCategory += Categories.Personal;
                            break;
                        case 7:
                            strCategory += Categories.Networking;
                            break;
                        case 4:
                            strCategory += Categories.Manager;
                            break;
                        case 1:
                            strCategory += Categories.Junk;
                            break;
                        case 9:
                            strCategory += Categories.Holiday;
                            break;
                        case 5:
                            strCategory += Categories.Friends;
                            break;
                        case 6:
                            strCategory += Categories.Family;
                            break;
                        case 11:
                            strCategory += Categories.Category_Amrila;
                            break;
                        case 12:
                            strCategory += Categories.Archive_CMW;
                            break;
                        case 21:
                            strCategory += Categories.Blue_Categories;
                            break;
                        default:
                            break;

                    }

                }
                // As with contacts, the value is written whether or not the column existed.
                if (!m_objDataTable.Columns.Contains(f_strColumnName))
                    m_objDataTable.Columns.Add(f_strColumnName);

                // If no category matched, this throws on null and the catch logs it, so the cell
                // is left as it was.
                f_Row[f_strColumnName] = strCategory.TrimEnd(',');
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Method to get Attachment Source File Path From Dictionary.
        /// </summary>
        private string getAttachmentSourceFilePathFromDictionary(string hexValueOfFilePath, string p_strFileExtension)
        {
            // Builds the lookup key for m_dicAllOlkFilePaths and returns the stored path. Returns
            // null when the lookup fails.
            string path = null;
            string fileNameToSearch = null;

            try
            {
                // Input is BitConverter text such as "AB-CD-…": 16 bytes as 47 characters.
                // Removing the dashes leaves 32 hex digits.
                fileNameToSearch = hexValueOfFilePath.Replace("-", "");

                // Dashes at 8, 13, 18 and 23 give the 8-4-4-4-12 grouping. The digits keep
                // BitConverter's upper case and byte order, so the dictionary keys must match
                // exactly.
                fileNameToSearch = fileNameToSearch.Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-") + p_strFileExtension;

                // A failed lookup or a short input lands in the empty catch, and the method
                // returns null.
                path = m_dicAllOlkFilePaths[fileNameToSearch];
            }
            catch (Exception )
            {

            }
            return path;
        }

        /// <summary>
        /// method to read Attachment Property For Event.
        /// </summary>
        private void readAttachmentPropertyForEvent(byte[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable m_objDataTable)
        {
            try
            {
                // Bytes 4..19 of the property hold the 16-byte attachment id. Input shorter than
                // 20 bytes makes BitConverter throw into the catch, and nothing is written.
                string hexValueOfFilePath = BitConverter.ToString(bt, 4, 16);

                string path = "";
                // When the dictionary of known file paths has entries, the path comes from it.
                // Otherwise the path is built from m_CalFolderPath and the id.
                if (m_dicAllOlkFilePaths.Count != 0)
                    path = getAttachmentSourceFilePathFromDictionary(hexValueOfFilePath, ".olk15CalAttachment");
                else
                    path = getCalenderAttachmentFilePath(hexValueOfFilePath);

                // As in the status and category readers, the path is written whether or not the
                // column already existed.
                if (!m_objDataTable.Columns.Contains(f_strColumnName))
                    m_objDataTable.Columns.Add(f_strColumnName);

                f_Row[f_strColumnName] = path;
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }
        }

        /// <summary>
        /// method to read Attachment Path.
        /// </summary>
        private void readAttachmentPath(byte[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable m_objDataTable)
        {
            try
            {
                // Same 16-byte id at offset 4 as the calendar attachment reader, but the image
                // extension and folder are used instead.
                string hexValueOfFilePath = BitConverter.ToString(bt, 4, 16);

                string path = "";
                // A non-empty dictionary is preferred over building the path under the Images
                // folder.
                if (m_dicAllOlkFilePaths.Count != 0)
                    path = getAttachmentSourceFilePathFromDictionary(hexValueOfFilePath, ".olk15Image");
                else
                    path = getContactAttachmentFilePath(hexValueOfFilePath);

                if (!m_objDataTable.Columns.Contains(f_strColumnName))
                    m_objDataTable.Columns.Add(f_strColumnName);

                // When the dictionary lookup fails, path is null and null is what gets written.
                f_Row[f_strColumnName] = path;
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Method to get Contact Attachment File Path.
        /// </summary>
        private string getContactAttachmentFilePath(string hexValueOfFilePath)
        {
            string path = null;

            try
            {
                // The first byte of the id, as two hex digits, picks the numbered subfolder.
                string strFolderNoHex = hexValueOfFilePath.Substring(0, 2);

                // Hex "1F" parses to 31, so the folder name is written in decimal.
                int iFolderNo = int.Parse(strFolderNoHex, NumberStyles.HexNumber);

                hexValueOfFilePath = hexValueOfFilePath.Replace("-", "");

                string strFileName = hexValueOfFilePath.Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");

                // For first byte 0x1F this gives m_CalFolderPath + "\Images\31" + separator +
                // "<grouped id>.olk15Image". The literal backslashes are fixed, while the final
                // separator follows the platform.
                path = m_CalFolderPath + "\\Images\\" + iFolderNo + Path.DirectorySeparatorChar + strFileName + ".olk15Image";
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }
            return path;
        }

        /// <summary>
        /// Method to get Calender Attachment File Path.
        /// </summary>
        private string getCalenderAttachmentFilePath(string hexValueOfFilePath)
        {
            string path = null;

            try
            {
                // As for contact images, the first id byte parsed from hex becomes a decimal
                // subfolder number.
                string strFolderNoHex = hexValueOfFilePath.Substring(0, 2);
                int iFolderNo = int.Parse(strFolderNoHex, NumberStyles.HexNumber);

                hexValueOfFilePath = hexValueOfFilePath.Replace("-", "");

                string strFileName = hexValueOfFilePath.Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");

                // Same layout as the contact path, but under "Calendar Attachments" with the
                // .olk15CalAttachment extension.
                path = m_CalFolderPath + "\\Calendar Attachments\\" + iFolderNo + Path.DirectorySeparatorChar + strFileName + ".olk15CalAttachment";
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.StackTrace.ToString());
            }
            return path;
        }

        /// <summary>
        /// method to read Embeeded Value For Event.
        /// </summary>
        private void readEmbeededValueForEvent(byte[] bt, ref DataRow f_Row, string p_strColumnName)
        {
            MemoryStream MemoryStrem = null;
            BinaryReader oBinaryReader = null;

            byte[] btSingleItem = null;
            string strData__ = string.Empty;
            System.Collections.ArrayList arrRec = new System.Collections.ArrayList();
            try
            {
                // The layout is a four-byte entry count, then one 16-bit size per entry, then the
                // entries back to back in that order.
                MemoryStrem = new MemoryStream(bt);
                oBinaryReader = new BinaryReader(MemoryStrem);

                // The count is unsigned, so a corrupt header can ask for far more sizes than the
                // buffer has. ReadInt16 then runs past the end and the catch logs it.
                uint dwentryCount = ((uint)(oBinaryReader.ReadInt32()));
                for (int i = 0; i < dwentryCount; i++)
                {
                    RecordInfo recordInfo;
                    recordInfo = new RecordInfo();
                    // Cast to ushort, so each entry may be up to 65535 bytes.
                    recordInfo.Size = (ushort)oBinaryReader.ReadInt16();
                    arrRec.Insert(i, recordInfo);
                }


                for (int i = 0; i < arrRec.Count; i++)
                {
                    RecordInfo recordInfo = (RecordInfo)arrRec[i];

                    int iLength = recordInfo.Size;

                    btSingleItem = new byte[iLength];

                    // Each entry's bytes are copied from the current offset, and the position
                    // moves past them so the next entry starts right after.
                    Array.Copy(bt, oBinaryReader.BaseStream.Position, btSingleItem, 0, iLength);
                    oBinaryReader.BaseStream.Position += iLength;
                    // Every entry adds ";", so two attendees give "A;B;". An entry that decodes to
                    // null adds only ";".
                    strData__ += readSingleItemForEvent(btSingleItem) + ";";

                }

                // The column must already exist, or this indexer throws into the catch. A value
                // already in the cell is kept, and this list is dropped.
                string strResult = f_Row[p_strColumnName].ToString();
                if (string.IsNullOrEmpty(strResult))
                    f_Row[p_strColumnName] = strData__;

            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.Message);
                m_objLogger.Error(exc.StackTrace.ToString());
            }
            finally
            {
                // The stream is disposed before the reader is closed. Closing the reader
                // afterwards does no further harm to the already-disposed stream.
                if (MemoryStrem != null)
                {
                    MemoryStrem.Dispose();
                    MemoryStrem = null;
                }
                if (oBinaryReader != null)
                {
                    oBinaryReader.Close();
                    oBinaryReader = null;
                }
                if (btSingleItem != null)
                    btSingleItem = null;
            }
        }

        /// <summary>
        /// method to read Single Item For Event.
        /// </summary>
        private string readSingleItemForEvent(byte[] btSingleItem)
        {
            string strData = string.Empty;

            MemoryStream oMemoryStream = null;
            BinaryReader oBinaryReader = null;
            string strResult = null;
            System.Collections.ArrayList arrRec = new System.Collections.ArrayList();
            string strFirstPart = null;

            try
            {
                oMemoryStream = new MemoryStream(btSingleItem);
                oBinaryReader = new BinaryReader(oMemoryStream);

                // The layout is a 16-bit property count, a 10-byte gap, eight-byte headers (id
                // byte, 2 skipped bytes, type byte, int32 size), then the data of each property in
                // header order.
                ushort wNumofProperty = ((ushort)(oBinaryReader.ReadInt16()));

                oBinaryReader.BaseStream.Position += 10; // flag 

                for (int i = 0; i < wNumofProperty; i++)
                {
                    RecordInfo recordInfo;
                    recordInfo = new RecordInfo();
                    recordInfo.Indentifier = oBinaryReader.ReadByte();
                    oBinaryReader.BaseStream.Position += 2; // Flag 
                    recordInfo.DataType = oBinaryReader.ReadByte();
                    recordInfo.Size = oBinaryReader.ReadInt32();

                    arrRec.Insert(i, recordInfo);
                }


                for (int i = 0; i < arrRec.Count; i++)
                {
                    RecordInfo recordInfo = (RecordInfo)arrRec[i];

                    int iLength = recordInfo.Size;

                    // The role code is read as four bytes whatever its size field says. Codes 0, 1
                    // and 2 set the prefix, and any other code leaves it null.
                    if (recordInfo.DataType == 3 && recordInfo.Indentifier == 1)
                    {
                        int type = oBinaryReader.ReadInt32();

                        switch (type)
                        {
                            case 0:
                                strFirstPart = "required ";
                                break;

                            case 1:
                                strFirstPart = "optional ";
                                break;

                            case 2:
                                strFirstPart = "resource ";
                                break;
                        }

                    }
                    else if (recordInfo.DataType == 30 && recordInfo.Indentifier == 1)
                    {
                        // The UTF-8 address text is added to strData rather than replacing it, so
                        // a second 30/1 property would extend it.
                        byte[] btData = oBinaryReader.ReadBytes(iLength);
                        strData += Encoding.UTF8.GetString(btData);
                    }
                    else if (recordInfo.DataType == 31 && recordInfo.Indentifier == 1)
                    {
                        // The result is built only when this UTF-16 name arrives. That means 3/1
                        // and 30/1 must come before it, and with no 31/1 property the method
                        // returns null.
                        byte[] btData = oBinaryReader.ReadBytes(iLength);
                        string strDataName = Encoding.Unicode.GetString(btData);
                        // With prefix "required ", name "Ann" and address "addr", the result is
                        // "required Ann<addr>". With an empty name, it is "required addr".
                        if (string.IsNullOrEmpty(strDataName))
                            strResult = strFirstPart + strData;
                        else
                            strResult = strFirstPart + strDataName + "<" + strData + ">";
                    }
                    else
                        oBinaryReader.BaseStream.Position += iLength;


                }
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.Message);
                m_objLogger.Error(exc.StackTrace.ToString());
            }
            finally
            {
                if (oMemoryStream != null)
                {
                    oMemoryStream.Dispose();
                    oMemoryStream = null;
                }
                if (oBinaryReader != null)
                {
                    oBinaryReader = null;
                }
            }
            // Returns null when there was no 31/1 property or when decoding failed before that
            // point.
            return strResult;


        }

        /// <summary>
        /// method to read Single Item.
        /// </summary>
        private string readSingleItem(BinaryReader br, int f_NoOFRecord)
        {
            // Reads from br's current position, skips a run of eight-byte header slots, then
            // decodes an ASCII address and a UTF-16 name into "name<address>".
            string strResult = null;

            try
            {
                // Skips (f_NoOFRecord - 2) slots of eight bytes. For 5 records that is 24 bytes,
                // and for 2 or fewer nothing is skipped.
                for (int iCount = 0; iCount < f_NoOFRecord - 2; iCount++)
                {
                    br.BaseStream.Position += 8;
                }

                br.BaseStream.Position += 4;

                // iAddressLength is the byte length of the ASCII part and iNameLength the byte length of the UTF-16
                // part. Both are read in that order after the fixed header gaps.
                int iAddressLength = br.ReadInt32();

                br.BaseStream.Position += 4;

                int iNameLength = br.ReadInt32();

                // A fixed 10-byte gap separates the length fields from the address bytes.
                br.BaseStream.Position += 10;

                byte[] btData = br.ReadBytes(iAddressLength);

                string strAddress = Encoding.ASCII.GetString(btData);

                // The name follows straight after the address. iNameLength counts bytes, so 6
                // bytes decode to 3 UTF-16 characters.
                btData = br.ReadBytes(iNameLength);

                string strName = Encoding.Unicode.GetString(btData);

                strResult = strName + "<" + strAddress + ">";
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.Message);
                m_objLogger.Error(exc.StackTrace.ToString());
            }
            return strResult;
        }

        /// <summary>
        /// method to get Column Name For Event .
        /// </summary>
        private string getColumnNameForEvent(RecordInfo p_record)
        {
            // Returns the column name for a record. When no branch matches, it returns
            // string.Empty.
            string sColumnName = string.Empty;
            try
            {
                // The checks run in order and the first match wins, so 30/1 is the Organizer column;
                // readDataTableForEvent takes the sender (From) from it too.
                if (p_record.DataType == 30 && p_record.Indentifier == 1)
                    return sColumnName = AppointmentItemProp.Organizer;

                if (p_record.DataType == 13 && p_record.Indentifier == 9)
                    return sColumnName = AppointmentItemProp.TimeZone;

                if (p_record.DataType == 2 && p_record.Indentifier == 128)
                    return sColumnName = AppointmentItemProp.IsPrivate;

                if (p_record.DataType == 13 && p_record.Indentifier == 2)
                    return sColumnName = AppointmentItemProp.RecurrenceObject;

                if (p_record.DataType == 3 && p_record.Indentifier == 29)
                    return sColumnName = AppointmentItemProp.Status;

                if (p_record.DataType == 13 && p_record.Indentifier == 128)
                    return sColumnName = AppointmentItemProp.Categories;

                if (p_record.DataType == 3 && p_record.Indentifier == 19)
                    return sColumnName = AppointmentItemProp.Duration;

                if (p_record.DataType == 11 && p_record.Indentifier == 11)
                    return sColumnName = AppointmentItemProp.ResponseStatus;

                if (p_record.DataType == 11 && p_record.Indentifier == 9)
                    return sColumnName = AppointmentItemProp.ReminderSet;

                if (p_record.DataType == 11 && p_record.Indentifier == 3)
                    return sColumnName = AppointmentItemProp.IsRecurring;

                if (p_record.DataType == 11 && p_record.Indentifier == 125)
                    return sColumnName = AppointmentItemProp.Unread;

                if (p_record.DataType == 11 && p_record.Indentifier == 7)
                    return sColumnName = AppointmentItemProp.AllDayEvent;

                if (p_record.DataType == 13 && p_record.Indentifier == 130)
                    return sColumnName = AppointmentItemProp.AttachmentFilePath;

                if (p_record.DataType == 31 && p_record.Indentifier == 4)
                    return sColumnName = AppointmentItemProp.Location;

                if (p_record.DataType == 3 && p_record.Indentifier == 0)
                    return sColumnName = EmailProp.ItemId;

                if (p_record.DataType == 3 && p_record.Indentifier == 82)
                    return sColumnName = EmailProp.ParentId;

                if (p_record.DataType == 3 && p_record.Indentifier == 6)
                    return sColumnName = AppointmentItemProp.ReminderTime;

                if (p_record.DataType == 3 && p_record.Indentifier == 23)
                    return sColumnName = AppointmentItemProp.StartDateTime;

                if (p_record.DataType == 3 && p_record.Indentifier == 24)
                    return sColumnName = AppointmentItemProp.EndDateTime;

                if (p_record.DataType == 77 && p_record.Indentifier == 16)
                    return sColumnName = AppointmentItemProp.LastModificationTime;

                if (p_record.DataType == 77 && p_record.Indentifier == 17)
                    return sColumnName = AppointmentItemProp.CreationTime;

                if (p_record.DataType == 77 && p_record.Indentifier == 1)
                    return sColumnName = EmailProp.SentTime;

                if (p_record.DataType == 77 && p_record.Indentifier == 2)
                    return sColumnName = EmailProp.ReceivedTime;

                if (p_record.DataType == 30 && p_record.Indentifier == 1)
                    return sColumnName = AppointmentItemProp.From;

                if (p_record.DataType == 13 && p_record.Indentifier == 11)
                    return sColumnName = AppointmentItemProp.To;

                // Catch-all for text, binary and other types. Only identifiers 1, 2, 7 and 0x21
                // get a name here, and pairs already matched above never reach it. So Subject
                // comes from 31/2, 30/2 or 7/2 but not from 13/2.
                if (p_record.DataType == 31 || p_record.DataType == 30 || p_record.DataType == 13 || p_record.DataType == 7 || (p_record.DataType == 3 && p_record.Indentifier == 7))
                {
                    switch (p_record.Indentifier)
                    {
                        case 0x1:
                            sColumnName = AppointmentItemProp.Body;
                            break;

                        case 0x2:
                            sColumnName = AppointmentItemProp.Subject;
                            break;


                        case 0x7:
                            sColumnName = AppointmentItemProp.AllDayEvent;
                            break;



                        case 0x21:
                            sColumnName = AppointmentItemProp.AttachmentName;
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.Message);
                m_objLogger.Error(exc.StackTrace.ToString());
            }
            // Any other pair returns string.Empty.
            return sColumnName;

        }

        #endregion

        #region []All Calculateions For Progress Bar

        /// <summary>
        /// Get All Event Count.
        /// </summary>
        private int getAllEventCount(DirectoryInfo[] f_Alldir)
        {
            // Counts .olk15Event files for progress reporting.
            int iTotalCount = 0;
            FileInfo[] allFiles = null;
            try
            {
                // Only the first DirectoryInfo passed in is used. An empty array throws into the
                // catch, and the method returns 0.
                string sFolderPath = f_Alldir[0].FullName;
                // Files are counted in each directory returned by getDirectoryInfo for that path.
                DirectoryInfo[] _dirInfo = this.getDirectoryInfo(sFolderPath);

                for (int _dircount = 0; _dircount < _dirInfo.Length; _dircount++)
                {
                    string searchPattern = "*.olk15Event";
                    allFiles = this.getAllFiles(_dirInfo[_dircount].FullName, searchPattern);
                    // A running total. If a later directory fails, the count so far is returned.
                    iTotalCount = iTotalCount + allFiles.Length;
                }
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.Message);
                m_objLogger.Error(exc.StackTrace.ToString());
            }
            return iTotalCount;
        }
        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Update Reader percent.
        /// </summary>
        /// <param name="iPercentage">Percentage to update.</param>
        private void updateReaderPercent(short iPercentage)
        {
            try
            {
                // Raises eGetPercentage only when it has subscribers.
                if (this.eGetPercentage != null)
                    this.eGetPercentage(iPercentage);

                // Recorded after the event is raised, so an exception from a handler skips this
                // update and m_PreviousPercent keeps the previous value.
                m_PreviousPercent = iPercentage;
            }
            catch (Exception exc)
            {
                m_objLogger.Error(exc.Message);
                m_objLogger.Error(exc.StackTrace.ToString());
            }
        }

        #endregion
    }
}
