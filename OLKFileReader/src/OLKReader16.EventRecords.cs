/*
 * Reads one calendar-event file into a single-row DataTable and then copies that row onto a
 * CalItem. readOlk15Calender reads a fixed-size header list of (identifier, data type, size)
 * entries and then the values laid out in that same order. Each value is decoded by data type, and
 * for some identifiers by a helper (time zone, recurrence, categories, status, attachments), into
 * a column named by getColumnNameForEvent. readDataTableForEvent then maps the columns by name
 * onto CalItem properties. The decoders share one BinaryReader position, so each branch must
 * consume exactly its entry's bytes or every later value is read from the wrong offset.
 */
using System;
using TORTEZA.Reader.Reader2;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using System.IO;
using System.Collections;
using log4net;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Linq;
using TimeZoneConverter;

namespace OLKFileReader
{
    /// <summary>
    /// This class provides the implementation to <code>IReader2</code> interface.
    /// This class will be responsible for processing files in .olk15Event
    /// </summary>
    internal partial class OLKReader16 : IOLKReader, IReader2, IReader
    {
        #region Used For Normal Event

        /// <summary>
        /// Used for read data row for normal event
        /// </summary>
        /// <param name="f_objDataTable">contain DataTable object</param>
        /// <param name="objEvent">contain Event Item object</param>        
        private void readDataTableForEvent(DataTable f_objDataTable, ref CalItem objEvent)
        {
            try
            {
                // Only the last row is read; readOlk15Calender adds exactly one row, so this is
                // that row. If the table has no rows, the index is -1 and the outer catch logs the
                // error and leaves objEvent untouched.
                DataRow row = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];

                // Columns are visited in the order they were added, which is the order of the
                // entries in the file. When two columns feed the same property (Organizer and
                // From), the one added later wins.
                foreach (DataColumn column in row.Table.Columns)
                {
                    try
                    {
                        // Null, DBNull and empty-string cells are skipped, so a missing value
                        // keeps whatever the CalItem already held instead of overwriting it with
                        // an empty one.
                        if (row[column.ColumnName] == null || row[column.ColumnName] == DBNull.Value ||
                             row[column.ColumnName].ToString() == null || row[column.ColumnName].ToString() == string.Empty)
                            continue;

                        // The casts below rely on the column types set when the table was built:
                        // DateTime for the time columns and bool for the flag columns. A cell of
                        // another type throws InvalidCastException, which the inner catch logs
                        // before it moves on to the next column.
                        switch (column.ColumnName)
                        {
                            case "Status":
                                objEvent.Status = row[column.ColumnName].ToString();
                                break;
                            case "CreationTime":
                                objEvent.CreationTime = (DateTime)row[column.ColumnName];
                                break;
                            case "StartDateTime":
                                objEvent.StartDateTime = (DateTime)row[column.ColumnName];
                                break;
                            case "EndDateTime":
                                objEvent.EndDateTime = (DateTime)row[column.ColumnName];
                                break;
                            case "TimeZone":
                                objEvent.TimeZone = row[column.ColumnName].ToString();
                                break;
                            case "LastModificationTime":
                                objEvent.LastModificationTime = (DateTime)row[column.ColumnName];
                                break;
                            case "IsPrivate":
                                objEvent.IsPrivate = (bool)row[column.ColumnName];
                                break;
                            case "ReminderSet":
                                objEvent.ReminderSet = (bool)row[column.ColumnName];
                                break;
                            case "Duration":
                                objEvent.Duration = row[column.ColumnName].ToString();
                                break;
                            case "RecurrenceObject":
                                objEvent.RecurrenceObject = row[column.ColumnName];
                                break;
                            case "Categories":
                                objEvent.Categories = row[column.ColumnName].ToString();
                                break;
                            case "IsRecurring":
                                objEvent.IsRecurring = row[column.ColumnName].ToString();
                                break;
                            case "ResponseStatus":
                                objEvent.ResponseStatus = row[column.ColumnName].ToString();
                                break;
                            case "Organizer":
                                objEvent.Organizer = row[column.ColumnName].ToString();
                                // Organizer is also copied into From, so an event with no From
                                // column still gets a sender. A From column that comes later
                                // overwrites this value.
                                objEvent.From = objEvent.Organizer;
                                break;
                            case "Subject":
                                objEvent.Subject = row[column.ColumnName].ToString();
                                break;
                            case "From":
                                objEvent.From = row[column.ColumnName].ToString();
                                break;
                            case "AttachmentFilePath":
                                objEvent.AttachmentFilePath = row[column.ColumnName].ToString();
                                break;
                            case "ParentId":
                                objEvent.ParentId = row[column.ColumnName].ToString();
                                break;
                            case "Location":
                                objEvent.Location = row[column.ColumnName].ToString();
                                break;
                            case "To":
                                objEvent.To = row[column.ColumnName].ToString();
                                break;
                            case "ReminderTime":
                                objEvent.ReminderTime = row[column.ColumnName].ToString();
                                break;
                            case "Body":
                                objEvent.Body = row[column.ColumnName].ToString();
                                break;
                            case "ItemId":
                                objEvent.ItemId = row[column.ColumnName].ToString();
                                break;
                            case "AllDayEvent":
                                objEvent.AllDayEvent = row[column.ColumnName].ToString();
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // This per-column catch keeps one bad cell from stopping the rest of the
                        // mapping; the outer catch only sees failures outside the loop, such as
                        // the row lookup.
                        m_objLogger.Error(ex.Message);
                        m_objLogger.Error(ex.StackTrace.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        #endregion

        #region COMMON FUNCTION
        /// <summary>
        /// Read olk15 Cal/Contact/Notes
        /// </summary>
        /// <param name="p_StringFilePath">contain path of file</param>
        /// <returns>Return the data table</returns>
        private DataTable readOlk15Calender(string p_StringFilePath)
        {
            FileStream mobjFileStream = null;
            BinaryReader mobjBinReader = null;
            DataTable mobjDataTable = null;

            // Holds the header entries in file order; the second loop walks it by index so values
            // are read in the same sequence as they are stored.
            ArrayList lstRecordInfo = null;

            try
            {
                mobjFileStream = new FileStream(p_StringFilePath, FileMode.Open, FileAccess.Read);
                mobjBinReader = new BinaryReader(mobjFileStream);

                mobjDataTable = new DataTable();
                // Every decoded value goes into this one row, which is added to the table only
                // after all entries are processed.
                DataRow newRow = mobjDataTable.NewRow();

                // The record count is read from a fixed offset of 40 bytes. It is followed by a
                // second Int32 and four skipped bytes, after which the header entries begin.
                mobjBinReader.BaseStream.Position = 40;
                int count = 0;

                // The count is cast to uint. A negative Int32 becomes a very large count, and the
                // loop then runs until a read past the end throws, which the outer catch logs.
                uint uiRecordCount = (uint)mobjBinReader.ReadInt32();
                uint num2 = (uint)mobjBinReader.ReadInt32();
                mobjBinReader.BaseStream.Position += 4L;
                lstRecordInfo = new ArrayList();

                // Each header entry takes 8 bytes: an identifier byte, 2 skipped bytes, a data
                // type byte and an Int32 size. For example, a count of 3 takes 24 bytes of
                // headers, and the first value starts right after them.
                for (int i = 0; i < uiRecordCount; i++)
                {
                    RecordInfo Info = new RecordInfo();

                    Info.Indentifier = mobjBinReader.ReadByte();
                    mobjBinReader.BaseStream.Position += 2;
                    Info.DataType = mobjBinReader.ReadByte();
                    Info.Size = mobjBinReader.ReadInt32();

                    //add row recordinfo

                    lstRecordInfo.Insert(count++, Info);
                }
                // Values follow the headers with no gaps, so the reader position at the start of
                // each pass must be exactly where this entry's value begins.
                for (int i = 0; i < lstRecordInfo.Count; i++)
                {
                    string strValue = string.Empty;
                    byte[] byteValueTemp = null;
                    RecordInfo InfoEntry = (RecordInfo)lstRecordInfo[i];
                    string ColumnName = string.Empty;
                    // Column names are resolved only for paths containing ".olk15Event". For any
                    // other path the name stays empty and every entry is skipped by its size.
                    if (p_StringFilePath.Contains(".olk15Event")) ColumnName = getColumnNameForEvent(InfoEntry);

                    if (!string.IsNullOrEmpty(ColumnName))
                    {
                        // The data type byte picks the decoder. Each case catches its own
                        // exceptions, so a failed field leaves the reader wherever the failed read
                        // stopped and the loop goes on with the next entry.
                        switch (InfoEntry.DataType)
                        {
                            case 0x02:
                                try
                                {
                                    // Type 0x02 always reads 2 bytes, whatever Size says. With
                                    // identifier 0x80 only the value 2 gives true; 0, 1, 3 and so
                                    // on all give false.
                                    short val = mobjBinReader.ReadInt16();
                                    if (InfoEntry.Indentifier == 0x80)
                                    {
                                        if (!mobjDataTable.Columns.Contains(ColumnName))
                                            mobjDataTable.Columns.Add(ColumnName, typeof(bool));
                                        if (val == 2) newRow[ColumnName] = true;
                                        else
                                            newRow[ColumnName] = false;
                                    }
                                    else
                                    {
                                        if (!mobjDataTable.Columns.Contains(ColumnName))
                                            mobjDataTable.Columns.Add(ColumnName);
                                        newRow[ColumnName] = val.ToString();
                                    }
                                }
                                catch (Exception) { }
                                break;
                            case 0x0B:   // Embeeded Values- Boolean

                                try
                                {
                                    // A single byte is read; any nonzero value is stored as true,
                                    // so 0x01 and 0xFF both give true.
                                    short val = mobjBinReader.ReadByte();

                                    if (!mobjDataTable.Columns.Contains(ColumnName)) mobjDataTable.Columns.Add(ColumnName, typeof(bool));
                                    if (val == 0) newRow[ColumnName] = false;
                                    else newRow[ColumnName] = true;
                                }
                                catch (Exception) { }
                                break;
                            case 0x03:

                                try
                                {
                                    //7 - Folder Name Specification
                                    if (InfoEntry.Indentifier == 0x07)
                                    {

                                        // For identifier 0x07, Size bytes are read and handed to
                                        // getMessageSourceFolderAndFileName, and its string result
                                        // is stored as text.
                                        byte[] byteArray = mobjBinReader.ReadBytes(InfoEntry.Size);
                                        string val = getMessageSourceFolderAndFileName(byteArray);
                                        if (!mobjDataTable.Columns.Contains(ColumnName)) mobjDataTable.Columns.Add(ColumnName);
                                        newRow[ColumnName] = val;

                                    }
                                    else
                                        if (InfoEntry.Indentifier == 0x17 || InfoEntry.Indentifier == 0x18)
                                    {
                                        // Identifiers 0x17 and 0x18 hold minutes counted from
                                        // 1601-01-01 UTC. For example, 1440 becomes 1601-01-02
                                        // 00:00 UTC and 90 becomes 1601-01-01 01:30 UTC.
                                        DateTime MyDateTime = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                                        uint uival = (uint)mobjBinReader.ReadInt32();
                                        MyDateTime = MyDateTime.AddMinutes(uival);
                                        if (!mobjDataTable.Columns.Contains(ColumnName))
                                        {
                                            DataColumn newColumn = new DataColumn(ColumnName, typeof(System.DateTime));
                                            mobjDataTable.Columns.Add(newColumn);
                                        }
                                        newRow[ColumnName] = MyDateTime;
                                    }
                                    //for event
                                    else
                                        if (InfoEntry.Indentifier == 0x13)
                                    {
                                        //Read duration start & end time
                                        int iDurationStartTime = mobjBinReader.ReadInt32();
                                        // Two Int32 values are read back to back, and their
                                        // difference is stored as text. For example, a start of
                                        // 100 and an end of 160 store "60".
                                        int iDurationEndTime = mobjBinReader.ReadInt32();
                                        int iDurationDifferenceTime = iDurationEndTime - iDurationStartTime;

                                        if (!mobjDataTable.Columns.Contains(ColumnName))
                                        {
                                            mobjDataTable.Columns.Add(ColumnName);
                                            newRow[ColumnName] = iDurationDifferenceTime.ToString();
                                        }
                                        // Because 8 bytes were read here, the next header entry is
                                        // skipped with i++ so its value is not read a second time.
                                        // The loop's own increment then moves past both entries.
                                        i++;
                                    }
                                    else
                                        if (InfoEntry.Indentifier == 0x1D)
                                    {
                                        // For identifier 0x1D the 4-byte value goes to
                                        // readStatusPropertyForEvent, which decides the column and
                                        // cell contents itself.
                                        readStatusPropertyForEvent(mobjBinReader.ReadInt32(), ref newRow, ColumnName, ref mobjDataTable);
                                    }
                                    else
                                    {
                                        // Any other 0x03 entry is read as an Int32. It is stored
                                        // as text only when this call creates the column, so a
                                        // later entry with the same column name is consumed but
                                        // not written.
                                        int val = mobjBinReader.ReadInt32();
                                        if (!mobjDataTable.Columns.Contains(ColumnName))
                                        {
                                            mobjDataTable.Columns.Add(ColumnName);
                                            newRow[ColumnName] = val.ToString();
                                        }
                                    }

                                }
                                catch (Exception) { }
                                break;
                            case 0x1F: //Embeeded Values- String (Unicode)
                                try
                                {
                                    // The bytes are decoded as UTF-16 little-endian through
                                    // Encoding.Unicode. For example, 8 bytes give a 4-character
                                    // string.
                                    byteValueTemp = mobjBinReader.ReadBytes(InfoEntry.Size);
                                    strValue = Encoding.Unicode.GetString(byteValueTemp, 0, byteValueTemp.Length);
                                    if (string.IsNullOrEmpty(strValue) && p_StringFilePath.Contains(".olk15Folder"))
                                    {
                                        strValue = "Recovered Folder";
                                    }
                                    // A "Placeholder_" prefix is removed, and so is everything
                                    // from the last underscore onward. For example,
                                    // "Placeholder_Work_12" becomes "Work_12" and then "Work". A
                                    // string with no underscore left keeps the whole remainder.
                                    if (!string.IsNullOrEmpty(strValue) && strValue.Contains("Placeholder_"))
                                    {
                                        strValue = strValue.Replace("Placeholder_", "");
                                        if (strValue.LastIndexOf('_') >= 0)
                                            strValue = strValue.Substring(0, strValue.LastIndexOf('_'));
                                    }

                                    if (!mobjDataTable.Columns.Contains(ColumnName)) mobjDataTable.Columns.Add(ColumnName);
                                    newRow[ColumnName] = strValue;
                                }
                                catch (Exception) { }
                                break;
                            case 0x1E: //Embeeded Values- String (ASCII)
                                try
                                {
                                    // The bytes are decoded one byte per character through
                                    // Encoding.ASCII, so a Size of 5 gives a 5-character string.
                                    byteValueTemp = mobjBinReader.ReadBytes(InfoEntry.Size);
                                    strValue = Encoding.ASCII.GetString(byteValueTemp, 0, byteValueTemp.Length);

                                    if (!mobjDataTable.Columns.Contains(ColumnName)) mobjDataTable.Columns.Add(ColumnName);
                                    newRow[ColumnName] = strValue;
                                }
                                catch (Exception) { }
                                break;
                            case 0x0D: //Binary Data
                                try
                                {
                                    // The whole binary value is read first, so every sub-branch
                                    // below works on a byte array and the file position is already
                                    // past this entry, whether or not the branch succeeds.
                                    byteValueTemp = mobjBinReader.ReadBytes(InfoEntry.Size);
                                    //0x09 - Time Zone
                                    if (InfoEntry.Indentifier == 0x09)
                                        ReadTimeZone(byteValueTemp, ref newRow, ColumnName, ref mobjDataTable);
                                    // for event
                                    else
                                        if (InfoEntry.Indentifier == 0x02)
                                        readRecurrencePropertyForEvent(byteValueTemp, ref newRow, ColumnName, ref mobjDataTable);
                                    // for event
                                    else
                                            if (InfoEntry.Indentifier == 0x80)
                                    {
                                        // The blob is split into Int32 values, one per 4 bytes,
                                        // and trailing bytes are ignored; a Size of 14 gives 3
                                        // values. The byte cast wraps above 1020 bytes: a Size of
                                        // 1024 gives 256, which becomes 0.
                                        byte length = (byte)(InfoEntry.Size / 4);
                                        int[] OutPut = new int[length];

                                        for (int j = 0; j < length; j++)
                                        {
                                            OutPut[j] = BitConverter.ToInt32(byteValueTemp, j * 4);
                                        }
                                        if (!mobjDataTable.Columns.Contains(ColumnName))
                                            mobjDataTable.Columns.Add(ColumnName);
                                        // The column is created here as a plain string column
                                        // before the values are passed on, so
                                        // readCategoriesForDataTable always finds it in place.
                                        readCategoriesForDataTable(length, OutPut, ref newRow, ColumnName, ref mobjDataTable);
                                    }
                                    else
                                                if (InfoEntry.Indentifier == 0x82)
                                        readAttachmentPropertyForEvent(byteValueTemp, ref newRow, ColumnName, ref mobjDataTable);
                                    else
                                    {
                                        // For other binary identifiers readEmbeededValueForEvent
                                        // is called only when this call creates the column, so a
                                        // later entry with the same name is left unwritten.
                                        if (!mobjDataTable.Columns.Contains(ColumnName))
                                        {
                                            mobjDataTable.Columns.Add(ColumnName);
                                            readEmbeededValueForEvent(byteValueTemp, ref newRow, ColumnName);
                                        }
                                    }
                                }
                                catch (Exception) { }
                                break;
                            case 0x4D://Embeeded Values- Unix Time Stamp
                                try
                                {
                                    // The first 8 bytes are read as a double and converted by
                                    // FromUnixTime. A Size under 8 makes BitConverter throw, and
                                    // the case catch swallows it.
                                    byteValueTemp = mobjBinReader.ReadBytes(InfoEntry.Size);
                                    DateTime Date = FromUnixTime(BitConverter.ToDouble(byteValueTemp, 0));
                                    if (!mobjDataTable.Columns.Contains(ColumnName))
                                    {
                                        DataColumn newColumn = new DataColumn(ColumnName, typeof(System.DateTime));
                                        mobjDataTable.Columns.Add(newColumn);
                                    }
                                    newRow[ColumnName] = Date;
                                }
                                catch (Exception) { }
                                break;
                            case 0x20:
                                try
                                {
                                    // The reader steps back one byte before reading an Int32, so
                                    // this read overlaps the last byte of the previous value. The
                                    // value then passes through ReverseBytes and is stored as
                                    // decimal text.
                                    mobjBinReader.BaseStream.Position -= 1;
                                    uint uival = ReverseBytes((uint)mobjBinReader.ReadInt32());
                                    if (!mobjDataTable.Columns.Contains(ColumnName)) mobjDataTable.Columns.Add(ColumnName);
                                    newRow[ColumnName] = uival.ToString();
                                }
                                catch (Exception) { }
                                break;
                            default:
                                // Unknown data types are skipped by their declared size, which
                                // keeps the following values aligned.
                                mobjBinReader.BaseStream.Position += InfoEntry.Size;
                                break;
                        }
                    }
                    else
                        mobjBinReader.BaseStream.Position += InfoEntry.Size;
                }
                // The row is added only when the whole loop finishes without an unhandled
                // exception. After a failure outside the per-case catches, the table comes back
                // with columns but no rows.
                mobjDataTable.Rows.Add(newRow);

            }
            catch (Exception ex)
            {

                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());

            }
            finally
            {
                // Only the file stream is disposed; the reader and header list are released by
                // dropping their references.
                if (mobjFileStream != null)
                {
                    mobjFileStream.Dispose();
                    mobjFileStream = null;
                }
                if (mobjBinReader != null)
                {
                    mobjBinReader = null;
                }
                if (lstRecordInfo != null)
                {
                    lstRecordInfo.Clear();
                    lstRecordInfo = null;
                }
            }
            // Returns null when the file cannot be opened, because the table is created after the
            // stream. Otherwise it returns the table, which has one row when parsing reached the
            // end.
            return mobjDataTable;
        }

       
        /// <summary>
        /// Decodes a time-zone blob that uses the same header-then-values layout as the file: an
        /// Int32 count, 8 skipped bytes, 8-byte entries, then values. Only entries with data type
        /// 0x43 and identifier 0x7A are kept; they are read as ASCII and joined, each followed by a
        /// space. For example, two such entries "A" and "B" give "A B ". All other entries are
        /// skipped by their size. The result is stored only when this call creates the column, and
        /// failures are logged without rethrowing.
        /// </summary>
        private void ReadTimeZone(byte[] byteValueTemp, ref DataRow f_Row, string f_strColumnName, ref DataTable m_objDataTable)
        {
            MemoryStream mobjMemoryStream = null;
            BinaryReader mobjBinaryReader = null;
            byte[] byteValue = null;

            string finalSring = string.Empty;
            ArrayList lstRecordInfo = new ArrayList();
            try
            {
                mobjMemoryStream = new MemoryStream(byteValueTemp);
                mobjBinaryReader = new BinaryReader(mobjMemoryStream);
                // As in the file header, a negative count cast to uint makes the loop run until a
                // read throws, and the catch then logs it without storing anything.
                uint Count = (uint)mobjBinaryReader.ReadInt32();
                mobjBinaryReader.BaseStream.Position += 8;
                for (int i = 0; i < Count; i++)
                {
                    RecordInfo Info;
                    Info = new RecordInfo();
                    Info.Indentifier = mobjBinaryReader.ReadByte();
                    mobjBinaryReader.BaseStream.Position += 2;
                    Info.DataType = mobjBinaryReader.ReadByte();
                    Info.Size = mobjBinaryReader.ReadInt32();
                    //add row recordinfo
                    lstRecordInfo.Insert(i, Info);
                }
                for (int i = 0; i < lstRecordInfo.Count; i++)
                {
                    RecordInfo InfoEntry = (RecordInfo)lstRecordInfo[i];
                    int size = InfoEntry.Size;
                    //Time Zone-String
                    if (InfoEntry.DataType == 0x43 && InfoEntry.Indentifier == 0x7A)
                    {
                        // The value is copied straight from the source array at the reader's
                        // current position, so the position is advanced by hand afterwards to stay
                        // in step with the stream.
                        byteValue = new byte[size];
                        Array.Copy(byteValueTemp, mobjBinaryReader.BaseStream.Position, byteValue, 0, size);
                        mobjBinaryReader.BaseStream.Position += size;
                        // Each kept string gets a trailing space, so even a single entry is stored
                        // with a space at the end.
                        finalSring = finalSring + Encoding.ASCII.GetString(byteValue, 0, byteValue.Length) + " ";
                    }
                    else
                        mobjBinaryReader.BaseStream.Position += size;
                }
                // Nothing is written if the column already exists, so only the first time-zone
                // entry for a column name stores a value.
                if (!m_objDataTable.Columns.Contains(f_strColumnName))
                {
                    m_objDataTable.Columns.Add(f_strColumnName);
                    f_Row[f_strColumnName] = finalSring;
                }

            }
            catch (Exception ex) 
            { 
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                if (mobjMemoryStream != null)
                {
                    mobjMemoryStream.Dispose();
                    mobjMemoryStream = null;
                }
                if (mobjBinaryReader != null)
                {
                    mobjBinaryReader = null;
                }
                if (byteValue != null)
                    byteValue = null;
            }
        }

        /// <summary>
        /// Decodes a recurrence blob into a Recurrence object. It reads the entry headers first,
        /// then reads the first value as a 16-bit pattern code. The code picks a setDailyRec,
        /// setWeeklyRec, setMonthlyRec or setYearlyRec pass over the remaining entries. The
        /// Recurrence object is stored in an object-typed column, which readDataTableForEvent later
        /// copies into RecurrenceObject. An unrecognised pattern code stores nothing and adds no
        /// column. An empty header list makes the index at entry 0 throw; that error is logged and
        /// the row is left unchanged.
        /// </summary>
        private void readRecurrencePropertyForEvent(byte[] byteValueTemp, ref DataRow f_Row, string f_strColumnName, ref DataTable m_objDataTable)
        {
            MemoryStream mobjMemoryStream = new MemoryStream(byteValueTemp);
            BinaryReader mobjBinaryReader = new BinaryReader(mobjMemoryStream);
            ArrayList lstRecordInfo = new ArrayList();
            try
            {
                int index = 0;
                #region Read Record Info
                // The count comes from offset 0, and the headers start at offset 12, so bytes 4 to
                // 11 are skipped. This matches the 8 bytes skipped in ReadTimeZone.
                uint Count = (uint)mobjBinaryReader.ReadInt32();
                // Entries use the same 8-byte layout as the file header: identifier, 2 skipped
                // bytes, data type and an Int32 size.
                mobjBinaryReader.BaseStream.Position = 12;

                for (int i = 0; i < Count; i++)
                {
                    RecordInfo Info;
                    Info = new RecordInfo();
                    Info.Indentifier = mobjBinaryReader.ReadByte();
                    mobjBinaryReader.BaseStream.Position += 2;
                    Info.DataType = mobjBinaryReader.ReadByte();
                    Info.Size = mobjBinaryReader.ReadInt32();
                    //add row recordinfo
                    lstRecordInfo.Insert(index++, Info);
                }
                #endregion

                Recurrence mobjRecurrence = new Recurrence();
                RecordInfo InfoEntry = (RecordInfo)lstRecordInfo[0];
                // The 2-byte pattern code is read right after the headers, as the first value. The
                // set...Rec helpers start their loops at entry 1, so they continue from the next
                // value without re-reading this one.
                short recType = mobjBinaryReader.ReadInt16();
                switch ((ushort)recType)
                {
                    case 0x200A:
                        Daily objDaily = new Daily();

                        //Daily Basic Parameters
                        setDailyRec(mobjBinaryReader, lstRecordInfo, ref objDaily, ref mobjRecurrence);
                        mobjRecurrence.DailyRecurrence = objDaily;
                        mobjRecurrence.RecurrencePattern = RecType.Daily;
                        // The column is typed object because each cell holds a whole Recurrence
                        // instance, not a scalar value.
                        if (!m_objDataTable.Columns.Contains(f_strColumnName))
                        {
                            DataColumn newColumn = new DataColumn(f_strColumnName, typeof(object));
                            m_objDataTable.Columns.Add(newColumn);
                        }
                        // The same Recurrence object is both filled by the helper and stored in
                        // the row, so fields the helper never reached keep their default values.
                        f_Row[f_strColumnName] = mobjRecurrence;
                        break;
                    case 0x200B:
                        Weekly objWeekly = new Weekly();
                        setWeeklyRec(mobjBinaryReader, lstRecordInfo, ref objWeekly, ref mobjRecurrence);
                        mobjRecurrence.WeeklyRecurrence = objWeekly;
                        mobjRecurrence.RecurrencePattern = RecType.Weekly;
                        if (!m_objDataTable.Columns.Contains(f_strColumnName))
                        {
                            DataColumn newColumn = new DataColumn(f_strColumnName, typeof(object));
                            m_objDataTable.Columns.Add(newColumn);
                        }
                        f_Row[f_strColumnName] = mobjRecurrence;
                        break;
                    case 0x200C:
                        Monthly objMonthly = new Monthly();
                        setMonthlyRec(mobjBinaryReader, lstRecordInfo, ref objMonthly, ref mobjRecurrence);
                        mobjRecurrence.MonthlyRecurrence = objMonthly;
                        mobjRecurrence.RecurrencePattern = RecType.Monthly;
                        if (!m_objDataTable.Columns.Contains(f_strColumnName))
                        {
                            DataColumn newColumn = new DataColumn(f_strColumnName, typeof(object));
                            m_objDataTable.Columns.Add(newColumn);
                        }
                        f_Row[f_strColumnName] = mobjRecurrence;
                        break;
                    case 0x200D:
                        Yearly objYearly = new Yearly();

                        setYearlyRec(mobjBinaryReader, lstRecordInfo, ref objYearly, ref mobjRecurrence);
                        mobjRecurrence.YearlyRecurrence = objYearly;
                        mobjRecurrence.RecurrencePattern = RecType.Yearly;
                        if (!m_objDataTable.Columns.Contains(f_strColumnName))
                        {
                            DataColumn newColumn = new DataColumn(f_strColumnName, typeof(object));
                            m_objDataTable.Columns.Add(newColumn);
                        }
                        f_Row[f_strColumnName] = mobjRecurrence;
                        break;
                }

            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                if (mobjMemoryStream != null)
                {
                    mobjMemoryStream.Close();
                    mobjMemoryStream = null;
                }
                if (mobjBinaryReader != null)
                {
                    mobjBinaryReader.Close();
                    mobjBinaryReader = null;
                }
                if (lstRecordInfo != null)
                {
                    lstRecordInfo.Clear();
                    lstRecordInfo = null;
                }
            }
        }

        /// <summary>
        /// Set yearly patteren value
        /// </summary>
        /// <param name="br">Contain instance of BinaryReader</param>
        /// <param name="f_objArrayList">contain array list of object</param>
        /// <param name="f_oYearly">contain Yearly Object object</param>
        /// <param name="f_rec">contain Recurrence object object</param>        
        private void setYearlyRec(BinaryReader br, ArrayList f_objArrayList, ref Yearly f_oYearly, ref Recurrence f_rec)
        {
            try
            {
                // Starts at entry 1 because entry 0 held the pattern code that the caller already
                // read. Each recognised entry reads exactly 4 bytes whatever its Size, so
                // alignment holds only when those entries are 4 bytes long.
                for (int i = 1; i < f_objArrayList.Count; i++)
                {
                    RecordInfo InfoEntry = (RecordInfo)f_objArrayList[i];
                    //0x01 - Recurrence Type
                    if (InfoEntry.DataType == 0x03 && InfoEntry.Indentifier == 0x01)
                    {
                        // Only 2 and 3 set a subtype; any other value leaves RecSubType at its
                        // default.
                        uint uilngValue = (uint)br.ReadInt32();
                        if (uilngValue == 2)
                            f_oYearly.RecSubType = RecSubType.Monthly;
                        else
                            if (uilngValue == 3)
                            f_oYearly.RecSubType = RecSubType.Yearly;
                    }
                    //0x06 - Month of Year
                    else
                        if (InfoEntry.DataType == 0x03 && InfoEntry.Indentifier == 0x06)
                    {
                        //skipped
                        br.ReadInt32();
                    }
                    //Ending Type
                    else
                        if (InfoEntry.DataType == 0x03 && InfoEntry.Indentifier == 0x03)
                    {
                        // Only these three codes set an ending flag. Any other code leaves
                        // NoEndDate, EndAfter and EndBy all false, and the later end-date entry is
                        // then skipped instead of read.
                        switch ((uint)br.ReadInt32())
                        {
                            case 0x2023:
                                f_oYearly.NoEndDate = true;
                                break;
                            case 0x2022:
                                f_oYearly.EndAfter = true;
                                break;
                            case 0x2021:
                                f_oYearly.EndBy = true;
                                break;
                        }
                    }
                    //Count of occurence
                    else
                            if (InfoEntry.DataType == 0x03 && InfoEntry.Indentifier == 0x04)
                    {
                        f_oYearly.Occurrence = br.ReadInt32();
                    }
                    //Recurrence interval
                    else
                                if (InfoEntry.DataType == 0x03 && InfoEntry.Indentifier == 0x02)
                    {
                        // The stored value is divided by 12 with integer division. For example, 24
                        // gives an Interval of 2, and 18 gives 1.
                        f_oYearly.Interval = br.ReadInt32() / 12;
                    }
                    //Day of Month
                    else
                                    if (InfoEntry.DataType == 0x03 && InfoEntry.Indentifier == 0x08 && f_oYearly.RecSubType == RecSubType.Monthly)
                    {
                        // This branch runs only after the subtype entry has already set Monthly.
                        // If the day-of-month entry comes first, it falls through to the
                        // skip-by-size branch.
                        uint uilngValue = (uint)br.ReadInt32();
                        f_oYearly.RepeatforUnit = uilngValue.ToString();
                        f_oYearly.DayOfMonth = uilngValue.ToString();
                    }
                    //Week of Year
                    else
                                        if (InfoEntry.DataType == 0x03 && InfoEntry.Indentifier == 0x0A)
                    {
                        // The Int32 is converted by setWeekValue into a fresh Weeks value.
                        Weeks objWeeks = new Weeks();
                        setWeekValue(br.ReadInt32(), ref objWeeks);
                        f_oYearly.WeekEnum = objWeeks;
                    }
                    //Weekday
                    else
                    if (InfoEntry.DataType == 0x03 && InfoEntry.Indentifier == 0x09)
                    {
                        // Both this weekday branch and the day-of-month branch write
                        // RepeatforUnit, so whichever entry comes later in the blob sets its final
                        // value.
                        uint wlngValue = (uint)br.ReadInt32();
                        f_oYearly.RepeatforUnit = wlngValue.ToString();
                        WeekDays objWeekDays = new WeekDays();
                        setDayValue((int)wlngValue, ref objWeekDays);
                        f_oYearly.WeekDaysEnum = objWeekDays;

                    }
                    //Recurrence Start Date
                    else
                                        if (InfoEntry.DataType == 0x03 && InfoEntry.Indentifier == 0x0F)
                    {
                        uint uilngValue = (uint)br.ReadInt32();
                        DateTime objDate = new DateTime(1601, 1, 1);
                        // The value is minutes since 1601-01-01, reduced to whole days by integer
                        // division, so the time of day is dropped. For example, 1441 minutes gives
                        // 1 day, which is 1601-01-02. The month of that date also sets
                        // MonthOfYearEnum.
                        objDate = objDate.AddDays(uilngValue / 1440);
                        f_rec.RecurrenceStartDate = objDate;
                        String name = objDate.Month.ToString();
                        Months objMonths = new Months();
                        setMonthValue(name, ref objMonths);
                        f_oYearly.MonthOfYearEnum = objMonths;
                    }
                    //Recurrence End Date
                    else
                                            if (InfoEntry.DataType == 0x03 && InfoEntry.Indentifier == 0x10 &&
                                                                                (f_oYearly.EndAfter || f_oYearly.EndBy))
                    {
                        // The end date is read only when an EndAfter or EndBy flag was set by an
                        // earlier ending-type entry. Otherwise the entry is skipped by its size.
                        // It uses the same minutes-to-whole-days conversion as the start date.
                        uint uilngValue = (uint)br.ReadInt32();
                        DateTime objDate = new DateTime(1601, 1, 1);
                        objDate = objDate.AddDays(uilngValue / 1440);
                        f_rec.RecurrenceEndDate = objDate;
                    }
                    else
                    {
                        //skip all other yearly recurrence properties
                        br.BaseStream.Position += InfoEntry.Size;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
       
        /// <summary>
        /// This method sets the value for month variable
        /// </summary>
        /// <param name="f_strMonthName">contain month name</param>
        /// <param name="f_ObjMonthName">contain Months object</param>
        private void setMonthValue(String f_strMonthName, ref Months f_ObjMonthName)
        {
            try
            {
                // Matches the month number as a string, as produced by DateTime.Month.ToString().
                // Because that value is always between 1 and 12, the only caller always hits a
                // case.
                switch (f_strMonthName)
                {
                    case "1": f_ObjMonthName = Months.January; break;
                    case "2": f_ObjMonthName = Months.February; break;
                    case "3": f_ObjMonthName = Months.March; break;
                    case "4": f_ObjMonthName = Months.April; break;
                    case "5": f_ObjMonthName = Months.May; break;
                    case "6": f_ObjMonthName = Months.June; break;
                    case "7": f_ObjMonthName = Months.July; break;
                    case "8": f_ObjMonthName = Months.August; break;
                    case "9": f_ObjMonthName = Months.September; break;
                    case "10": f_ObjMonthName = Months.October; break;
                    case "11": f_ObjMonthName = Months.November; break;
                    case "12": f_ObjMonthName = Months.December; break;
                    // Any other string leaves the referenced value as the caller passed it in.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }


        /// <summary>
        /// This method sets the value for week days
        /// </summary>
        /// <param name="p_iDay">contain number of day</param>
        /// <param name="f_WeekDaysEnum">contain WeekDays enum object</param>        
        private void setDayValue(int p_iDay, ref WeekDays f_WeekDaysEnum)
        {
            try
            {
                // The inputs are single bits, one per day from Sunday = 1 to Saturday = 64, plus
                // three combinations. Any other mix, such as 3 (Sunday and Monday), matches no
                // case and leaves the caller's value unchanged.
                switch (p_iDay)
                {
                    case 1:
                        f_WeekDaysEnum = WeekDays.Sunday;
                        break;
                    case 2:
                        f_WeekDaysEnum = WeekDays.Monday;
                        break;
                    case 4:
                        f_WeekDaysEnum = WeekDays.Tuesday;
                        break;
                    case 8:
                        f_WeekDaysEnum = WeekDays.Wednesday;
                        break;
                    case 16:
                        f_WeekDaysEnum = WeekDays.Thursday;
                        break;
                    case 32:
                        f_WeekDaysEnum = WeekDays.Friday;
                        break;
                    case 64:
                        f_WeekDaysEnum = WeekDays.Saturday;
                        break;
                    // 62 is 2 + 4 + 8 + 16 + 32, Monday through Friday. 65 is 1 + 64, Sunday and
                    // Saturday. 127 sets all seven day bits.
                    case 62:
                        f_WeekDaysEnum = WeekDays.Workday;
                        break;
                    case 65:
                        f_WeekDaysEnum = WeekDays.Weekend;
                        break;
                    case 127:
                        f_WeekDaysEnum = WeekDays.AllWeekDays;
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        #endregion
    }
}
