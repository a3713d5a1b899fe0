/*
 * Walks a folder tree of .olk14Message files, turns each file's property table into an EmailItem
 * and then a Mail, places the mail in a folder and raises the mail-found event, optionally writing
 * an EML copy first. It also holds helpers that decode recurrence, category, attachment and
 * column-name records for calendar items. readAllMessages first counts the files with
 * getAllMessageCount. It then passes each file through readOlk14File, readDataTable and
 * ProcessSingleMail, which hands off to raiseEmailFoundEvent and, when blIscreateEml is set,
 * createEml, and it reports progress through updateReaderPercent. Shared state includes
 * m_objHshTable, m_objOlkFolders, m_dicMappingFlderToMail, the recovered-folder counter and
 * m_PreviousPercent. Most methods catch their own exceptions, log them and return a default, so a
 * failed step shows up as a missing value rather than a thrown error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

using System.Globalization;
using TORTEZA.SysReader2Helper;
using TORTEZA.MessagingHelper;
using TimeZoneConverter;

namespace OLKFileReader
{
    public partial class OLKReader11 : IOLKReader
    {
        #region RECURRANCE OBJECT .....

        /// <summary>
        /// To set Week day 
        /// </summary>
        /// <param name="p_oArray"></param>
        /// <param name="p_sPattern"></param>
        private void setWeek_day(char[] p_oArray, ref string p_sPattern)
        {
            // Appends the index of every '1' in the array, each followed by a semicolon, then cuts
            // the string from its last semicolon onward. For an empty pattern and '1' at indices
            // 2, 3 and 4, the result is "2;3;4". The indices are added after whatever p_sPattern
            // already holds.
            try
            {
                int l_lastIndex;
                for (int i = 0; i < p_oArray.Length; i++)
                {
                    if (p_oArray[i] == '1')
                    {
                        p_sPattern = p_sPattern + i.ToString() + ";";
                    }
                }
                // When no '1' was found, LastIndexOf may land on a semicolon already in the
                // pattern and cut there, or return -1 so Remove throws. In the throwing case the
                // catch logs it and the pattern stays as it was.
                l_lastIndex = p_sPattern.LastIndexOf(";");
                p_sPattern = p_sPattern.Remove(l_lastIndex);
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// This method Convert single int like 28 it convert into 32 bit binary string
        /// </summary>
        /// <param name="p_iNum"></param>
        /// <returns></returns>
        private char[] GetIntBinaryString(int p_iNum)
        {
            // Bit i is first stored at position 31 - i, and the Array.Reverse at the end moves it
            // back to index i, so the returned array lists bits from least to most significant.
            // For 28 (binary 11100), indices 2, 3 and 4 hold '1' and the other 29 hold '0'. For a
            // negative number, index 31 holds '1'.
            char[] b = new char[32];
            int pos = 31;
            int i = 0;

            try
            {
                while (i < 32)
                {
                    if ((p_iNum & (1 << i)) != 0)
                    {
                        b[pos] = '1';
                    }
                    else
                    {
                        b[pos] = '0';
                    }
                    pos--;
                    i++;
                }
                Array.Reverse(b);
            }
            catch (Exception)
            {
            }

            return b;
        }

        /// <summary>
        /// this method return WeekDay
        /// </summary>
        /// <param name="p_iDay"></param>
        /// <returns></returns>
        private void setDayValue(int p_iDay, ref string f_StrWeekDays)
        {
            try
            {
                // Turns the day mask into index form by chaining GetIntBinaryString and
                // setWeek_day, so a mask of 28 appends "2;3;4" to f_StrWeekDays.
                char[] dynarr = GetIntBinaryString(p_iDay);
                setWeek_day(dynarr, ref f_StrWeekDays);
                dynarr = null;
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// This method return Daily Recurrance
        /// </summary>
        /// <param name="br"></param>
        /// <param name="f_objArrayList"></param>
        /// <param name="f_oDaily"></param>
        /// <param name="f_rec"></param>
        private void setDailyRec(BinaryReader br, ArrayList f_objArrayList, ref Daily f_oDaily, ref Recurrence f_rec)
        {
            // Values are read from br in the same order as the entries of f_objArrayList, so br
            // must already sit at the value of entry 1; entry 0 is skipped and none of its bytes
            // are consumed here. Each matched entry consumes exactly four bytes passed through
            // ReverseBytes, while unmatched entries are stepped over by their Size. The stream
            // therefore stays in step only while matched records are four bytes long.
            try
            {
                for (int i = 1; i < f_objArrayList.Count; i++)
                {
                    RecordInfo v_oRecordInfo = (RecordInfo)f_objArrayList[i];
                    if (v_oRecordInfo.DataType == 0x03 && v_oRecordInfo.Indentifier == 0x02)
                    {
                        int v_iRes = (int)ReverseBytes(br.ReadUInt32());
                        // The value is in minutes, and 1440 minutes make a day, so 2880 gives an
                        // interval of 2; integer division drops any remainder.
                        f_oDaily.Interval = v_iRes / 1440;
                    }
                    else if (v_oRecordInfo.DataType == 0x03 && v_oRecordInfo.Indentifier == 0x03)
                    {
                        // Each of the three codes sets exactly one end flag. Any other code sets
                        // none, but its four bytes are still consumed.
                        switch (ReverseBytes(br.ReadUInt32()))
                        {
                            case 0x00002023:
                                f_oDaily.NoEndDate = true;
                                break;
                            case 0x00002022:
                                f_oDaily.EndAfter = true;
                                break;
                            case 0x00002021:
                                f_oDaily.EndBy = true;
                                break;
                        }
                    }
                    else if (v_oRecordInfo.DataType == 0x03 && v_oRecordInfo.Indentifier == 0x04)
                    {
                        f_oDaily.Occurrence = (int)ReverseBytes(br.ReadUInt32());
                    }
                    else if (v_oRecordInfo.DataType == 0x03 && v_oRecordInfo.Indentifier == 0x0F)
                    {
                        // Minutes since the base date built on the next line are reduced to whole
                        // days, so any time of day is dropped; a value of 1440 lands one day after
                        // the base.
                        uint v_uMinutes = ReverseBytes(br.ReadUInt32());
                        DateTime datetime = new DateTime(1601, 1, 1);
                        datetime = datetime.AddDays(v_uMinutes / 1440);
                        f_rec.RecurrenceStartDate = datetime;
                    }
                    else if (v_oRecordInfo.DataType == 0x03 && v_oRecordInfo.Indentifier == 0x10 && (f_oDaily.EndAfter || f_oDaily.EndBy))
                    {
                        // An end date is read only if an earlier record already set EndAfter or
                        // EndBy. When the end-mode record comes later, or selects no end date,
                        // this record falls to the branch below and its bytes are passed over by
                        // Size.
                        uint v_uMinutes = ReverseBytes(br.ReadUInt32());
                        DateTime datetime = new DateTime(1601, 1, 1);
                        datetime = datetime.AddDays(v_uMinutes / 1440);
                        f_rec.RecurrenceEndDate = datetime;
                    }
                    else
                    {

                        br.BaseStream.Position += v_oRecordInfo.Size;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, leaving on f_oDaily and f_rec whatever fields were
                // set before it.
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        #endregion RECURRANCE OBJECT.....

        /// <summary>
        /// To read Categories Property
        /// </summary>
        /// <param name="bt"></param>
        /// <param name="f_Row"></param>
        /// <param name="f_strColumnName"></param>
        /// <param name="p_objDataTable"></param>
        private void readCategoriesPropertyForEvent(byte[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable p_objDataTable)
        {
            // Codes are read at bytes 3, 7, 11 and so on, because the loop header adds 3 and the
            // body adds 1, giving a stride of four. For a 12-byte array the codes at 3, 7 and 11
            // are looked up. A code with no case adds nothing.
            try
            {
                string strCategories = null;

                for (var p = 3; p < bt.Length; p += 3)
                {
                    int decimalNumber = bt[p];
                    p++;
                    switch (decimalNumber)
                    {
                        case 28:
                            strCategories += Categories.Holiday_Card;
                            break;
                        case 22:
                            strCategories += Categories.Red_Categories;
                            break;
                        case 23:
                            strCategories += Categories.Orange_Categories;
                            break;
                        case 8:
                            strCategories += Categories.Travel;
                            break;
                        case 10:
                            strCategories += Categories.Team;
                            break;
                        case 3:
                            strCategories += Categories.Personal;
                            break;
                        case 7:
                            strCategories += Categories.Networking;
                            break;
                        case 4:
                            strCategories += Categories.Manager;
                            break;
                        case 1:
                            strCategories += Categories.Junk;
                            break;
                        case 9:
                            strCategories += Categories.Holiday;
                            break;
                        case 5:
                            strCategories += Categories.Friends;
                            break;
                        case 6:
                            strCategories += Categories.Family;
                            break;
                        case 11:
                            strCategories += Categories.Category_Amrila;
                            break;
                        case 12:
                            strCategories += Categories.Archive_CMW;
                            break;
                        case 21:
                            strCategories += Categories.Blue_Categories;
                            break;
                    }
                }
                // The column is created when missing and the value written either way. If no
                // code matched, strCategories is still null and TrimEnd throws. The catch logs that and
                // the cell stays empty.
                if (!p_objDataTable.Columns.Contains(f_strColumnName))
                {
                    p_objDataTable.Columns.Add(f_strColumnName);
                }
                // TrimEnd strips any commas left at the end of the joined category names.
                f_Row[f_strColumnName] = strCategories.TrimEnd(new char[] { ',' });
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// BitConverter return reverse bytes of value
        /// </summary>
        /// <param name="p_byteValue"></param>
        /// <returns></returns>
        private double ReverseBytesForEvent(byte[] p_byteValue)
        {
            // Reverses the bytes and reads the first eight as a 64-bit integer in the host's byte
            // order, so on a little-endian machine the input is read as big-endian:
            // {0,0,0,0,0,0,0,1} gives 1. With more than eight bytes, only the last eight of the
            // input count. With fewer, ToInt64 throws, the catch logs it and 0 is returned, and
            // the integer is handed back as a double.
            double longValue = 0;
            byte[] darray = null;
            try
            {
                int l_Count = 0;
                darray = new byte[p_byteValue.Length];
                for (int l_Index = p_byteValue.Length - 1; l_Index >= 0; l_Index--)
                {
                    darray[l_Count] = p_byteValue[l_Index];
                    l_Count++;
                }

                longValue = BitConverter.ToInt64(darray, 0);
                darray = null;
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            return longValue;
        }

        /// <summary>
        /// To read Attachment Property
        /// </summary>
        /// <param name="p_StringFilePath"></param>
        /// <returns></returns>
        private void readAttachmentPropertyForEvent(string p_StringFilePath, byte[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable p_objDataTable)
        {
            try
            {
                // Bytes 2 and 3 become hex text, the dash is dropped and the text is parsed back,
                // which reads them as a big-endian 16-bit number. For example, bytes 0x01 and 0x2C
                // give "012C", then 300, then "300". An array shorter than four bytes makes
                // ToString throw, and the cell is left unset.
                string strHexNumber = BitConverter.ToString(bt, 2, 2);
                strHexNumber = strHexNumber.Replace("-", "");
                Int32 value = Int32.Parse(strHexNumber, NumberStyles.HexNumber);
                string strAttachmentNumber = Convert.ToString(value);
                string strAttachmentFilePath = ""; ;
                // When m_dicAllOlkFilePaths has no entries, the path comes from
                // getAttachmentSourceFilePath; otherwise the dictionary-based lookup is called
                // with the same arguments.
                if (m_dicAllOlkFilePaths.Count == 0)
                    strAttachmentFilePath = getAttachmentSourceFilePath(p_StringFilePath, strAttachmentNumber);
                else
                    strAttachmentFilePath = getAttachmentSourceFilePathFromDictionary(p_StringFilePath, strAttachmentNumber);
                if (!p_objDataTable.Columns.Contains(f_strColumnName))
                    p_objDataTable.Columns.Add(f_strColumnName);
                f_Row[f_strColumnName] = strAttachmentFilePath;
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// To get Calender Attachment Path
        /// </summary>
        /// <param name="hexValueOfFilePath"></param>
        /// <returns></returns>
        private string getCalenderAttachmentFilePath(string hexValueOfFilePath)
        {
            string filepath = null;
            try
            {
                // Only the first two hex digits are used, so "1A..." gives 26 and the file is
                // looked for in the Calendar Attachments\26 folder under m_CalFolderPath.
                string strHex = hexValueOfFilePath.Substring(0, 2);
                Int32 value = Int32.Parse(strHex, NumberStyles.HexNumber);
                string filename = m_CalFolderPath + "\\Calendar Attachments\\" + value;
                // The first entry returned by Directory.GetFiles is taken, and that call does not
                // promise any order. A missing or empty folder, or input shorter than two
                // characters, throws, and null is returned.
                filepath = Directory.GetFiles(filename)[0];
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return filepath;
        }

        /// <summary>
        /// To get ColumnName
        /// </summary>
        /// <param name="p_record"></param>
        /// <returns></returns>
        private String getColumnNameForEvent(RecordInfo p_record)
        {
            // Tests the record's DataType and Indentifier pair branch by branch, and the first
            // match names the column. A record that matches nothing gets String.Empty, so callers
            // see an empty name rather than an exception.
            String l_strColName = String.Empty;
            try
            {
                if (p_record.DataType == 0x0B && p_record.Indentifier == 0x0B)
                {
                    return l_strColName = AppointmentItemProp.ResponseStatus;
                }
                else if (p_record.DataType == 0x1E && p_record.Indentifier == 1)
                {
                    return l_strColName = AppointmentItemProp.Organizer;
                }
                else if (p_record.DataType == 0x0D && p_record.Indentifier == 0x09)
                {
                    return l_strColName = AppointmentItemProp.TimeZone;
                }
                else if (p_record.DataType == 0x1F && p_record.Indentifier == 0x01)
                {
                    return l_strColName = AppointmentItemProp.Body;
                }
                else if (p_record.DataType == 0x02 && p_record.Indentifier == 0x80)
                {
                    return l_strColName = AppointmentItemProp.IsPrivate;
                }
                else if (p_record.DataType == 0x0B && p_record.Indentifier == 0x07)
                {
                    return l_strColName = AppointmentItemProp.AllDayEvent;
                }

                else if (p_record.DataType == 0x03 && p_record.Indentifier == 0x06)
                {
                    return l_strColName = AppointmentItemProp.ReminderTime;
                }

                else if (p_record.DataType == 0x03 && p_record.Indentifier == 0x17)
                {
                    return l_strColName = AppointmentItemProp.StartDateTime;
                }

                else if (p_record.DataType == 0x03 && p_record.Indentifier == 0x18)
                {
                    return l_strColName = AppointmentItemProp.EndDateTime;
                }
                else if (p_record.DataType == 0x07 && p_record.Indentifier == 0x80)
                {
                    return l_strColName = AppointmentItemProp.LastModificationTime;
                }
                else if (p_record.DataType == 0x07 && p_record.Indentifier == 0x03)
                {
                    return l_strColName = AppointmentItemProp.CreationTime;
                }
                else if (p_record.DataType == 0x07)
                {
                    // Every DataType 0x07 record not named by the two tests above gets a generated
                    // name from its identifier; identifier 5, for example, gives "Temp Date+Time
                    // App5".
                    return l_strColName = "Temp Date+Time App" + p_record.Indentifier;
                }
                else if (p_record.DataType == 0x0D && p_record.Indentifier == 0x02)
                {
                    return l_strColName = AppointmentItemProp.RecurrenceObject;
                }
                else if (p_record.DataType == 0x03 && p_record.Indentifier == 0x1D)
                {
                    return l_strColName = AppointmentItemProp.Status;
                }

                else if (p_record.DataType == 0x0D && p_record.Indentifier == 0x80)
                {
                    return l_strColName = AppointmentItemProp.Categories;
                }
                else if (p_record.DataType == 0x03 && p_record.Indentifier == 0x01)
                {
                    return l_strColName = AppointmentItemProp.ParentId;
                }
                else if (p_record.DataType == 0x20 && p_record.Indentifier == 0x00)
                {
                    return l_strColName = AppointmentItemProp.ItemId;
                }
                else if (p_record.DataType == 0x03 && p_record.Indentifier == 0x13)
                {
                    return l_strColName = AppointmentItemProp.Duration;
                }
                else if (p_record.DataType == 0x0B && p_record.Indentifier == 0x03)
                {
                    return l_strColName = AppointmentItemProp.IsRecurring;
                }
                else if (p_record.DataType == 0x0B && p_record.Indentifier == 0x09)
                {
                    return l_strColName = AppointmentItemProp.ReminderSet;
                }
                else if (p_record.DataType == 0x0D && p_record.Indentifier == 0x82)
                {
                    return l_strColName = AppointmentItemProp.AttachmentFilePath;
                }
                else if (p_record.DataType == 0x1F && p_record.Indentifier == 0x02)
                {
                    return l_strColName = AppointmentItemProp.Subject;
                }
                else if (p_record.DataType == 0x0D && p_record.Indentifier == 0x01)
                {
                    return l_strColName = AppointmentItemProp.From;
                }
                else if (p_record.DataType == 0x1F && p_record.Indentifier == 0x04)
                {
                    return l_strColName = AppointmentItemProp.Location;
                }
                else if (p_record.DataType == 0x0D && p_record.Indentifier == 0x0B)
                {
                    return l_strColName = AppointmentItemProp.To;
                }
                else if (p_record.DataType == 0x1F || p_record.DataType == 0x1E || p_record.DataType == 0x0D || p_record.DataType == 0x07 || p_record.DataType == 0x0B || (p_record.DataType == 0x03 && p_record.Indentifier == 0x07))
                {
                    // Only identifiers 0x21 and 0x7D give a name here; any other identifier for
                    // these types leaves the name empty.
                    switch (p_record.Indentifier)
                    {
                        case (0x21):
                            l_strColName = AppointmentItemProp.AttachmentName;
                            break;
                        case (0x7D):
                            l_strColName = AppointmentItemProp.Unread;
                            break;
                        default:
                            break;
                    }

                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }

            return l_strColName;
        }

        /// <summary>
        /// UpdatePercentage Status
        /// </summary>
        /// <param name="iPercentage"></param>
        private void updateReaderPercent(short iPercentage)
        {
            // The event is raised only when it has a subscriber, but m_PreviousPercent is updated
            // either way. readAllMessages compares against that field, so the reported percentage
            // only rises.
            try
            {
                if (eGetPercentage != null)
                    eGetPercentage(iPercentage);
                m_PreviousPercent = iPercentage;
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }

        }
        
        /// <summary>
        /// Read all Messages
        /// </summary>
        /// <param name="f_Alldir"></param>
        private void readAllMessages(DirectoryInfo[] f_Alldir)
        {
            FileInfo[] l_objFiles = null;
            DataTable f_objMailDataTable = null;
            uint l_msgSrNo = 0;

            int l_iTotalFile = 0;
            short perCount = 0;
            try
            {
                // A first pass counts the files so the second pass can report progress as a share
                // of the total.
                l_iTotalFile = getAllMessageCount(f_Alldir);

                // Only the first entry of f_Alldir is walked. Files are looked for exactly four
                // directory levels below it, and message files at any other depth are not read.
                string src1 = f_Alldir[0].FullName;
                DirectoryInfo[] subdir = getDirectoryInfo(src1);
                for (int i = 0; i < subdir.Length; i++)
                {
                    // The stop flag is checked only at the first three levels. Once it is set,
                    // every level-four folder under the current level-three folder is still read
                    // before the loops unwind.
                    if (m_blStopScanning) { break; }

                    string src2 = subdir[i].FullName;
                    DirectoryInfo[] subdir1 = getDirectoryInfo(src2);
                    for (int j = 0; j < subdir1.Length; j++)
                    {
                        if (m_blStopScanning) { break; }

                        string src3 = subdir1[j].FullName;
                        DirectoryInfo[] subdir2 = getDirectoryInfo(src3);
                        for (int k = 0; k < subdir2.Length; k++)
                        {
                            if (m_blStopScanning) { break; }

                            string src4 = subdir2[k].FullName;
                            DirectoryInfo[] subdir3 = getDirectoryInfo(src4);
                            for (int l = 0; l < subdir3.Length; l++)
                            {
                                string strFileExt = "*.olk14Message";
                                l_objFiles = getAllFiles(subdir3[l].FullName, strFileExt);
                                foreach (FileInfo file in l_objFiles)
                                {
                                    // Each file's table is read, its last row is copied into a
                                    // fresh EmailItem, and the item is passed on with l_msgSrNo
                                    // before the counter is raised, so the first mail gets 0. The
                                    // result of ProcessSingleMail neither stops nor changes the
                                    // loop.
                                    f_objMailDataTable = readOlk14File(file.FullName);
                                    EmailItem objEmail = new EmailItem();
                                    objEmail.olkFilePath = file.FullName;
                                    readDataTable(f_objMailDataTable, ref objEmail);

                                    ProcessSingleMail(ref objEmail, l_msgSrNo, null);
                                    l_msgSrNo++;

                                    // Progress runs from 10 to 100. After 50 of 200 mails, 50 * 90
                                    // / 200 is 22 after integer division, giving 32.
                                    perCount = (short)((l_msgSrNo * 90) / l_iTotalFile + 10);

                                    if (perCount > m_PreviousPercent)
                                        updateReaderPercent(perCount);

                                    f_objMailDataTable = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception not caught lower down ends the whole walk; mails already raised
                // stay raised.
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// getAllMessageCount
        /// </summary>
        /// <param name="f_Alldir"></param>
        /// <returns></returns>
        private int getAllMessageCount(DirectoryInfo[] f_Alldir)
        {
            // Walks the same four levels under f_Alldir[0] as readAllMessages and sums the
            // .olk14Message files found at the fourth. On an exception, the count reached so far
            // is returned.
            int l_iTotalFile = 0;
            FileInfo[] l_objFiles = null;
            try
            {
                string src1 = f_Alldir[0].FullName;
                DirectoryInfo[] subdir = getDirectoryInfo(src1);
                for (int i = 0; i < subdir.Length; i++)
                {
                    string src2 = subdir[i].FullName;
                    DirectoryInfo[] subdir1 = getDirectoryInfo(src2);

                    for (int j = 0; j < subdir1.Length; j++)
                    {
                        string src3 = subdir1[j].FullName;
                        DirectoryInfo[] subdir2 = getDirectoryInfo(src3);
                        for (int k = 0; k < subdir2.Length; k++)
                        {
                            string src4 = subdir2[k].FullName;
                            DirectoryInfo[] subdir3 = getDirectoryInfo(src4);
                            for (int l = 0; l < subdir3.Length; l++)
                            {
                                string strFileExt = "*.olk14Message";
                                l_objFiles = getAllFiles(subdir3[l].FullName, strFileExt);
                                l_iTotalFile += l_objFiles.Length;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }

            return l_iTotalFile;
        }
        
        /// <summary>
        ///  This method is ByPaas to read All Value from DataTable 
        /// </summary>
        /// <param name="f_objDataTable"></param>
        /// <param name="objEmail"></param>
        private void readDataTable(DataTable f_objDataTable, ref EmailItem objEmail)
        {
            try
            {
                // Only the last row of the table is read. With no rows the index is -1, the lookup
                // throws, and the outer catch leaves objEmail untouched.
                DataRow f_Row = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];
                foreach (DataColumn item in f_Row.Table.Columns)
                {
                    try
                    {
                        // Null and empty cells are skipped so they never overwrite values already
                        // on objEmail.
                        if (f_Row[item.ColumnName] != System.DBNull.Value && f_Row[item.ColumnName].ToString() != null && f_Row[item.ColumnName].ToString() != string.Empty)
                        {
                            string columnName = item.ColumnName;
                            // Names are matched case-sensitively and unknown columns are ignored;
                            // continue moves the foreach on to the next column.
                            switch (columnName)
                            {
                                case "SentOnBehalfOfEmailAddress":
                                    objEmail.SentOnBehalfOfEmailAddress = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "Importance":
                                    objEmail.Importance = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "Subject":
                                    objEmail.Subject = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "ConversationTopic":
                                    objEmail.ConversationTopic = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "To":
                                    objEmail.To = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "CC":
                                    objEmail.CC = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "Bcc":
                                    objEmail.Bcc = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "From":
                                    objEmail.From = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "HeaderInfo":
                                    objEmail.HeaderInfo = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "Body":
                                    objEmail.Body = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "MessageId":
                                    objEmail.MessageId = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "SentTime":
                                    // Date and flag cells are cast directly, so a cell holding
                                    // another type throws. The inner catch logs it, and only that
                                    // one column is lost.
                                    objEmail.SentTime = (DateTime)f_Row[item.ColumnName];
                                    continue;

                                case "ReceivedTime":
                                    objEmail.ReceivedTime = (DateTime)f_Row[item.ColumnName];
                                    continue;

                                case "LastModificationTime":
                                    objEmail.LastModificationTime = (DateTime)f_Row[item.ColumnName];
                                    continue;

                                case "FlagStartBy":
                                    objEmail.FlagStartBy = (DateTime)f_Row[item.ColumnName];
                                    continue;

                                case "FlagDueBy":
                                    objEmail.FlagDueBy = (DateTime)f_Row[item.ColumnName];
                                    continue;

                                case "ReminderTime":
                                    objEmail.ReminderTime = (DateTime)f_Row[item.ColumnName];
                                    continue;

                                case "CompletedTime":
                                    objEmail.CompletedTime = (DateTime)f_Row[item.ColumnName];
                                    continue;

                                case "ReminderSet":
                                    objEmail.ReminderSet = (bool)f_Row[item.ColumnName];
                                    continue;

                                case "ItemId":
                                    objEmail.ItemId = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "ParentId":
                                    objEmail.ParentId = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "MessageSourceFileName":
                                    objEmail.MessageSourceFileName = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "AttachmentName":
                                    objEmail.AttachmentName = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "AttachmentSourceFileNo":
                                    objEmail.AttachmentSourceFileNo = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "AttachmentCount":
                                    objEmail.AttachmentCount = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "Unread":
                                    objEmail.Unread = (bool)f_Row[item.ColumnName];
                                    continue;

                                case "Categories":
                                    objEmail.Categories = f_Row[item.ColumnName].ToString();
                                    continue;

                                case "CalAttachment":
                                    objEmail.CalAttachment = f_Row[item.ColumnName].ToString();
                                    continue;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogger.Error(e.Message);
                        m_objLogger.Error(e.StackTrace.ToString());
                        continue;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Builds a Mail whose MailID combines the reader, mailbox, parent folder and item ids,
        /// copies the EmailItem's properties onto it, then raises it. When the params carry an
        /// email filter, the mail is raised only if applyFilter sets the match flag. With null
        /// params, as readAllMessages passes, the mail is raised without filtering. Returns true
        /// only when raiseEmailFoundEvent did.
        /// </summary>
        private bool ProcessSingleMail(ref EmailItem f_objEmailItem, uint p_msgCount, GetParams p_objGetParams)
        {
            bool blIsEmailSuccess = false;
            Dictionary<object, string> dictMailData = null;
            Mail sysMail = null;
            MailID mailID = null;
            bool blIsFilterMatch = false;
            SysReader2CommanMethods objComFunction = null;

            try
            {
                sysMail = new Mail();

                mailID = new MailID(m_strReaderID,
                    m_strMailBoxID,
                    f_objEmailItem.ParentId,
                    f_objEmailItem.ItemId,
                    FolderType.MAILFOLDER);
                sysMail.m_objMailID = mailID;
                sysMail.m_objIPMClassType = IPMClassType.Email;

                SysMapEmailProperties(ref sysMail, ref f_objEmailItem);
                
                // While scanning, the mail id and source file path are recorded under the parent
                // folder id before any filter runs, so mails that fail the filter are still
                // mapped. If an Add meets an existing key it throws, and the method returns false
                // without raising the mail.
                if (m_blScanningIsInProgress)
                {
                    if (!m_dicMappingFlderToMail.ContainsKey(f_objEmailItem.ParentId))
                    {
                        Dictionary<object, string> objDicMapping = new Dictionary<object, string>();
                        objDicMapping.Add(mailID, f_objEmailItem.olkFilePath);
                        m_dicMappingFlderToMail.Add(f_objEmailItem.ParentId, objDicMapping);
                    }
                    else
                    {
                        // For later mails in an already mapped folder, the existing inner
                        // dictionary is fetched and extended in place.
                        m_dicMappingFlderToMail.TryGetValue(f_objEmailItem.ParentId, out dictMailData);
                        dictMailData.Add(mailID, f_objEmailItem.olkFilePath);
                    }
                }

                if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsEmailFilter)
                {
                    objComFunction = new SysReader2CommanMethods();
                    objComFunction.applyFilter(ref blIsFilterMatch, p_objGetParams, sysMail, MailItemType.MAIL);
                    if (blIsFilterMatch)
                        if (raiseEmailFoundEvent(ref sysMail, ref f_objEmailItem, p_msgCount))
                            blIsEmailSuccess = true;
                }
                else
                {
                    if (raiseEmailFoundEvent(ref sysMail, ref f_objEmailItem, p_msgCount))
                        blIsEmailSuccess = true;
                }
            }
            catch (Exception e)
            {
                blIsEmailSuccess = false;
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            finally
            {
                if (sysMail != null)
                    sysMail = null;
                if (mailID != null)
                    mailID = null;
            }
            return blIsEmailSuccess;
        }

        /// <summary>
        /// To place the mail in its folder and raise the mail found event
        /// </summary>
        /// <returns></returns>
        private bool raiseEmailFoundEvent(ref Mail sysEmail, ref EmailItem f_objEmailItem, uint p_msgCount)
        {
            bool blIsEmailSuccess = false;
            try
            {
                sysEmail.m_objMailID.m_objFolderID.m_FolderType = FolderType.MAILFOLDER;

                // this if is to check for Recovered Folder & to create Recovered Folder


                if (m_objHshTable.ContainsKey(f_objEmailItem.ParentId))
                {
                    // A known folder gives the path as a backslash, the mailbox name, the result
                    // of getFolderPath and a closing backslash. During scanning the folder's item
                    // count in m_objOlkFolders is also raised, and a missing or non-Folder entry
                    // is silently skipped.
                    sysEmail.FolderPath = "\\" + m_strMailBoxName + getFolderPath(ref m_objHshTable, f_objEmailItem.ParentId) + "\\";

                    if (m_blScanningIsInProgress)
                    {
                        try
                        {
                            Folder objOlkFolder = (Folder)m_objOlkFolders[f_objEmailItem.ParentId];
                            objOlkFolder.FolderItemCount++;
                            m_objOlkFolders[f_objEmailItem.ParentId] = objOlkFolder;
                        }
                        catch { }
                    }
                }
                else
                {
                    // An unknown parent id gets a new folder under the mailbox, named from a
                    // running counter, so the first is "Recovered Folder(1)". It is stored in
                    // m_objHshTable under that id, so later mails with the same parent take the
                    // branch above and raise its count from the starting value of 1.
                    f_RecoveredFolderCnt = f_RecoveredFolderCnt + 1;
                    FolderObj objSubFolder = new FolderObj();
                    objSubFolder.FolderId = f_objEmailItem.ParentId;
                    objSubFolder.ParentFolderId = m_strMailBoxID;
                    objSubFolder.strFolderName = "Recovered Folder(" + f_RecoveredFolderCnt + ")";
                    objSubFolder.FolderType = FolderType.MAILFOLDER.ToString();

                    m_objHshTable[objSubFolder.FolderId] = objSubFolder;

                    FolderID newFID = new FolderID(m_strReaderID, m_strMailBoxID, objSubFolder.FolderId);
                    Folder newFolder = new Folder(newFID, m_strMailBoxName, m_strMailBoxID, objSubFolder.strFolderName);
                    newFolder.m_folderPath = getFolderPath(ref m_objHshTable, objSubFolder.FolderId);
                    newFolder.m_folderPath = "\\" + m_strMailBoxName + newFolder.m_folderPath + "\\";
                    sysEmail.FolderPath = newFolder.m_folderPath;
                    newFolder.m_FolderType = FolderType.MAILFOLDER;
                    newFolder.FolderItemCount = 1;

                    // The new folder is stored in m_objOlkFolders and announced through eGetFolder
                    // before the mail itself is raised, so subscribers see the folder first.
                    m_objOlkFolders[newFolder.m_objFolderID.m_strFolderID] = newFolder;

                    if (eGetFolder != null)
                        eGetFolder(newFolder);
                }
                // The EML is written before eGetMail fires, so subscribers find m_strEMLFilePath
                // already set whenever the write succeeded.
                if (blIscreateEml)
                {
                    createEml(sysEmail, p_msgCount);
                }
                if (eGetMail != null)
                    eGetMail(sysEmail);

                // True is returned even when createEml failed, since that method logs and swallows
                // its own errors.
                blIsEmailSuccess = true;
            }
            catch (Exception e)
            {
                blIsEmailSuccess = false;
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            return blIsEmailSuccess;
        }

        /// <summary>
        /// To create the EML file of a mail
        /// </summary>
        /// <param name="sysEmail"></param>
        /// <param name="p_MsgCount"></param>
        private void createEml(Mail sysEmail, uint p_MsgCount)
        {
            try
            {
                // The file name comes from getGenericEMLName and is placed in m_strDestFolderPath.
                // The path is stored on the mail only after conversion returns, so a failed
                // conversion leaves m_strEMLFilePath as it was.
                string mailFileName = getGenericEMLName(sysEmail.m_objMailID, p_MsgCount);
                string pEMLFileName = Path.Combine(m_strDestFolderPath, mailFileName);

                MailManipulator createMail = new MailManipulator();
                createMail.convertEmailItemToEml(ref sysEmail, pEMLFileName, m_strTempFolderPath);
                createMail = null;

                sysEmail.m_strEMLFilePath = pEMLFileName;
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// This is generic method is to get eml name which is getting saved on location
        /// </summary>
        /// <param name="p_objMailID"></param>
        /// <param name="p_iMessageIndex"></param>
        /// <returns></returns>
        private string getGenericEMLName(MailID p_objMailID, uint p_iMessageIndex)
        {
            // Joins the reader id, folder id and message index with underscores and adds an .eml
            // suffix; reader "R1", folder "F7" and index 12 give "R1_F7_12.eml". A null MailID
            // yields the reader id alone, with no extension.
            StringBuilder l_sbEMLFilePath = new StringBuilder(m_strReaderID);
            string l_strUnderScore = "_";

            try
            {
                if (p_objMailID != null)
                {
                    l_sbEMLFilePath.Append(l_strUnderScore);
                    l_sbEMLFilePath.Append(p_objMailID.m_objFolderID.m_strFolderID);
                    l_sbEMLFilePath.Append(l_strUnderScore);
                    l_sbEMLFilePath.Append(p_iMessageIndex.ToString());
                    l_sbEMLFilePath.Append(".eml");
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }

            return l_sbEMLFilePath.ToString();
        }
    }
}
