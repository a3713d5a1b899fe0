/*
 * Parses one binary calendar-event file into a DataTable with a single row. readOlk14Calender
 * reads a header of big-endian record descriptors (type byte, identifier byte, 4-byte size), then
 * walks the data area in descriptor order. It converts each record by its data type into a column
 * named by getColumnNameForEvent. Nested blobs are copied out whole and handed to helpers:
 * ReadTimeZone gathers time zone text, and readRecurrencePropertyForEvent builds a Recurrence
 * through setWeeklyRec, setMonthlyRec, setYearlyRec and setDailyRec. These helpers share the
 * stream position with their callers, so each branch has to consume exactly its record's bytes for
 * the records after it to line up. Exceptions are logged through m_objLogger and swallowed, so
 * callers can receive partly filled rows.
 */
using TORTEZA.Reader;
using log4net;
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using TORTEZA.SysMessagingItems;

namespace OLKFileReader
{
    public partial class OLKReader11 : IOLKReader, TORTEZA.Reader.Reader2.IReader2, TORTEZA.Reader.IReader
    {
        #region Calender
        /// <summary>
        /// Returns a table with one row holding every recognised record, or null if the file cannot
        /// be opened, because _objData is only created after the header reads succeed.
        /// </summary>
        private DataTable readOlk14Calender(string p_StringFilePath)
        {
            // Declared outside the try so the finally block can release them whatever step fails.
            FileStream _objFilestream = null;
            BinaryReader _objBinaryReader = null;
            DataTable _objData = null;
            ArrayList _objAL = null;

            try
            {
                _objFilestream = new FileStream(p_StringFilePath, FileMode.Open, FileAccess.Read);
                _objBinaryReader = new BinaryReader(_objFilestream);
                // The record count sits at byte 20 of the file, so everything before it is
                // skipped.
                _objBinaryReader.BaseStream.Position = 20;
                RecordInfo _objRecordInfo;
                int iIndexArrayList = 0;
                _objData = new DataTable();
                DataRow _objNewRow = _objData.NewRow();
                _objAL = new ArrayList();
                // BinaryReader reads little-endian, so each multi-byte field in this format goes
                // through ReverseBytes before use.
                ushort _iNumRecords = ReverseBytes(_objBinaryReader.ReadUInt16());
                _objBinaryReader.BaseStream.Position += 2;
                UInt32 _iTotalDataSize = ReverseBytes(_objBinaryReader.ReadUInt32());
                // After the count (2 bytes), a 2-byte gap, the total-size field (4 bytes) and
                // these 6 bytes, the reader is at offset 34, where the first descriptor begins.
                _objBinaryReader.BaseStream.Position += 6;
                // Each descriptor takes 8 bytes: type, identifier, 4-byte size, then 2 bytes that
                // are stepped over.
                for (int i = 0; i < _iNumRecords; i++)
                {
                    _objRecordInfo = new RecordInfo();
                    _objRecordInfo.DataType = _objBinaryReader.ReadByte();
                    _objRecordInfo.Indentifier = _objBinaryReader.ReadByte();
                    _objRecordInfo.Size = (int)ReverseBytes(_objBinaryReader.ReadUInt32());
                    // Inserting at a running index appends, so _objAL keeps the descriptors in
                    // file order, which is the order their data follows.
                    _objAL.Insert(iIndexArrayList++, _objRecordInfo);
                    _objBinaryReader.BaseStream.Position += 2;
                }
                // The last descriptor has no trailing 2 bytes, so the step is undone. With 3
                // records, descriptors run from 34 to 58 and data starts at 56.
                _objBinaryReader.BaseStream.Position -= 2;
                // Declared outside the loop and only reassigned for event files. For any other
                // path it stays empty, so every record is skipped by its size and no column is
                // added.
                string _strColumnName = string.Empty;
                for (int i = 0; i < _objAL.Count; i++)
                {
                    string strBody = string.Empty;
                    byte[] _aryBytes = null;
                    RecordInfo _objInfo = (RecordInfo)_objAL[i];
                    int datatype = _objInfo.DataType;

                    // For event files the name is recomputed for each descriptor. An empty name
                    // means the record is skipped at the else branch below.
                    if (p_StringFilePath.Contains(".olk14Event"))
                    {
                        _strColumnName = getColumnNameForEvent(_objInfo);

                    }
                    if (!string.IsNullOrEmpty(_strColumnName))
                    {
                        switch (datatype)
                        {

                            // Type 0x03 records hold 4-byte big-endian integers, and their
                            // identifier decides how each one is interpreted.
                            case 0x03:
                                try
                                {
                                    // These identifiers are stored as plain decimal text. For
                                    // example, a raw value of 15 becomes "15".
                                    if (_objInfo.Indentifier == 0x07 || _objInfo.Indentifier == 0x03 || _objInfo.Indentifier == 0x01 || _objInfo.Indentifier == 0x06)
                                    {
                                        UInt32 getData = ReverseBytes(_objBinaryReader.ReadUInt32());
                                        if (!_objData.Columns.Contains(_strColumnName))
                                        {
                                            _objData.Columns.Add(_strColumnName);
                                        }
                                        _objNewRow[_strColumnName] = getData.ToString();
                                    }
                                    else if (_objInfo.Indentifier == 0x17 || _objInfo.Indentifier == 0x18)
                                    {
                                        // The value counts minutes from 1601-01-01, so 1440 gives
                                        // 1601-01-02 00:00.
                                        DateTime dt = new DateTime(1601, 01, 01);
                                        UInt32 getData = ReverseBytes(_objBinaryReader.ReadUInt32());
                                        dt = dt.AddMinutes(getData);
                                        if (!_objData.Columns.Contains(_strColumnName))
                                        {
                                            DataColumn dc = new DataColumn(_strColumnName, typeof(DateTime));
                                            _objData.Columns.Add(dc);
                                        }
                                        _objNewRow[_strColumnName] = dt;
                                    }
                                    else if (_objInfo.Indentifier == 0x1d)
                                    {
                                        UInt32 getData = ReverseBytes(_objBinaryReader.ReadUInt32());
                                        if (!_objData.Columns.Contains(_strColumnName))
                                        {
                                            _objData.Columns.Add(_strColumnName);
                                        }
                                        _objNewRow[_strColumnName] = getData.ToString();
                                    }
                                    else if (_objInfo.Indentifier == 0x13)
                                    {
                                        // This record is read together with the next descriptor's
                                        // value, and the difference is kept. Reads of 600 and 660
                                        // give "60".
                                        UInt32 getData = ReverseBytes(_objBinaryReader.ReadUInt32());

                                        UInt32 getData1 = ReverseBytes(_objBinaryReader.ReadUInt32());
                                        // Unsigned subtraction: if the second value is smaller,
                                        // the result wraps instead of going negative.
                                        UInt32 getData2 = getData1 - getData;

                                        if (!_objData.Columns.Contains(_strColumnName))
                                        {
                                            _objData.Columns.Add(_strColumnName);
                                            // The difference is written only when this call
                                            // creates the column.
                                            _objNewRow[_strColumnName] = getData2.ToString();
                                        }
                                        // Advances past the second descriptor, whose 4 bytes were
                                        // just consumed, so it is not read again as its own
                                        // record.
                                        i++;
                                    }
                                    else
                                    {
                                        // Unknown identifiers of this type are stepped over by
                                        // their declared size to keep the data area aligned.
                                        _objBinaryReader.BaseStream.Position += _objInfo.Size;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Only the stack trace is logged, and the loop carries on with
                                    // the next descriptor from wherever the stream stopped.
                                    m_objLogger.Error(e.StackTrace.ToString());
                                }
                                break;
                            case 0x0B:
                                try
                                {
                                    // One byte is read: 0 maps to false and any other value to
                                    // true.
                                    short bv = _objBinaryReader.ReadByte();
                                    if (!_objData.Columns.Contains(_strColumnName))
                                        _objData.Columns.Add(_strColumnName, typeof(Boolean));
                                    if (bv == 0)
                                        _objNewRow[_strColumnName] = false;
                                    else
                                        _objNewRow[_strColumnName] = true;
                                }
                                catch (Exception e)
                                {
                                    m_objLogger.Error(e.StackTrace.ToString());
                                }
                                break;
                            case 0x1F:
                                try
                                {
                                    _aryBytes = _objBinaryReader.ReadBytes(_objInfo.Size);
                                    // Text is UTF-16 big-endian, so a size of 10 bytes gives 5
                                    // characters.
                                    strBody = System.Text.Encoding.BigEndianUnicode.GetString(_aryBytes, 0, _aryBytes.Length);
                                    if (!_objData.Columns.Contains(_strColumnName))
                                        _objData.Columns.Add(_strColumnName);
                                    _objNewRow[_strColumnName] = strBody;

                                }
                                catch (Exception e)
                                {
                                    m_objLogger.Error(e.StackTrace.ToString());
                                }
                                break;
                            case 0x1E:
                                try
                                {
                                    _aryBytes = _objBinaryReader.ReadBytes(_objInfo.Size);
                                    // Single-byte ASCII text. With the check below, it fills the
                                    // column only if no earlier record has set it.
                                    strBody = System.Text.Encoding.ASCII.GetString(_aryBytes, 0, _aryBytes.Length);
                                    if (!_objData.Columns.Contains(_strColumnName))
                                        _objData.Columns.Add(_strColumnName);

                                    // An unset cell holds DBNull, whose ToString is empty, so the
                                    // first value written to this column wins.
                                    string val = _objNewRow[_strColumnName].ToString();
                                    if (string.IsNullOrEmpty(val))
                                        _objNewRow[_strColumnName] = strBody;
                                }
                                catch (Exception e)
                                {
                                    m_objLogger.Error(e.StackTrace.ToString());
                                }
                                break;
                            case 0x0D:
                                try
                                {
                                    // The whole blob is read here, so each helper parses its own
                                    // copy and the main reader's position moves by exactly Size,
                                    // whatever the helper does.
                                    _aryBytes = _objBinaryReader.ReadBytes(_objInfo.Size);
                                    if (_objInfo.Indentifier == 0x09)
                                        ReadTimeZone(_aryBytes, ref _objNewRow, _strColumnName, ref _objData);
                                    else if (_objInfo.Indentifier == 0x02)
                                        readRecurrencePropertyForEvent(_aryBytes, ref _objNewRow, _strColumnName, ref _objData);
                                    else if (_objInfo.Indentifier == 0x80)
                                    {
                                        // The blob holds one 4-byte big-endian id per
                                        // category, so a size of 12 gives 3 ids. The count is
                                        // cast to a byte and so wraps after 255 entries.
                                        byte lCount = (byte)(_objInfo.Size / 4);
                                        // If lCount wraps, only the first lCount ids are decoded
                                        // from the blob.
                                        Int32[] CategoryIds = new Int32[lCount];
                                        for (int k = 0; k < lCount; k++)
                                        {
                                            // The id at index k starts at byte k*4 of the blob.
                                            CategoryIds[k] = (int)ReverseBytes(BitConverter.ToUInt32(_aryBytes, k * 4));
                                        }

                                        if (!_objData.Columns.Contains(_strColumnName))
                                            _objData.Columns.Add(_strColumnName);
                                        // The column is added before the call, so the helper can
                                        // write to it directly.
                                        readCategoriesForDataTable(lCount, CategoryIds, ref _objNewRow, _strColumnName, ref _objData);
                                    }
                                    else if (_objInfo.Indentifier == 0x82)
                                        readAttachmentPropertyForEvent(p_StringFilePath, _aryBytes, ref _objNewRow, _strColumnName, ref _objData);
                                    else
                                    {
                                        // Other blobs are decoded only when this record creates
                                        // the column. A repeated column name keeps its first
                                        // value, and the bytes are still consumed above.
                                        if (!_objData.Columns.Contains(_strColumnName))
                                        {
                                            _objData.Columns.Add(_strColumnName);
                                            readEmbeededValueForEvent(_aryBytes, ref _objNewRow, _strColumnName);
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    m_objLogger.Error(e.StackTrace.ToString());
                                }
                                break;
                            case 0x07:
                                try
                                {
                                    // Size bytes are read in every case. Identifier 0x05 consumes
                                    // its bytes but stores nothing.
                                    _aryBytes = _objBinaryReader.ReadBytes(_objInfo.Size);
                                    if (_objInfo.Indentifier != 0x05)
                                    {
                                        double olDate = ReverseBytesForEvent(_aryBytes);
                                        // The decoded double counts seconds from 1904-01-01, so
                                        // 86400 gives 1904-01-02.
                                        DateTime dt = new DateTime(1904, 01, 01).AddSeconds(olDate);
                                        if (!_objData.Columns.Contains(_strColumnName))
                                        {
                                            DataColumn dc = new DataColumn(_strColumnName, typeof(DateTime));
                                            _objData.Columns.Add(dc);
                                        }
                                        _objNewRow[_strColumnName] = dt;
                                    }
                                }
                                catch (Exception e)
                                {
                                    m_objLogger.Error(e.StackTrace.ToString());
                                }
                                break;
                            case 0x2:
                                try
                                {
                                    // Two bytes are always consumed, but only identifier 0x80 is
                                    // stored: 2 becomes true and any other value false.
                                    ushort num = ReverseBytes(_objBinaryReader.ReadUInt16());
                                    if (_objInfo.Indentifier == 0x80)
                                    {
                                        if (!_objData.Columns.Contains(_strColumnName))
                                            _objData.Columns.Add(_strColumnName, typeof(Boolean));
                                        if (num == 0x2)
                                            _objNewRow[_strColumnName] = true;
                                        else
                                            _objNewRow[_strColumnName] = false;
                                    }

                                }
                                catch (Exception e)
                                {
                                    m_objLogger.Error(e.StackTrace.ToString());
                                }
                                break;
                            case 0x20:
                                try
                                {
                                    // A 4-byte big-endian value stored as decimal text.
                                    UInt32 getData = ReverseBytes(_objBinaryReader.ReadUInt32());
                                    if (!_objData.Columns.Contains(_strColumnName))
                                        _objData.Columns.Add(_strColumnName);
                                    _objNewRow[_strColumnName] = getData.ToString();
                                }
                                catch (Exception e)
                                {
                                    m_objLogger.Error(e.StackTrace.ToString());
                                }
                                break;
                            default:
                                // Unknown data types are skipped by size so later records stay
                                // aligned.
                                _objBinaryReader.BaseStream.Position += _objInfo.Size;
                                break;
                        }
                    }
                    else
                    {
                        _objBinaryReader.BaseStream.Position += _objInfo.Size;
                    }

                }
                // The row is added only after every descriptor is processed. An exception escaping
                // the loop lands in the outer catch, and the table comes back without the row.
                _objData.Rows.Add(_objNewRow);
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            finally
            {
                // Disposing the FileStream closes the file. The BinaryReader wraps the same stream
                // and is only dropped.
                if (_objFilestream != null)
                {
                    _objFilestream.Dispose();
                    _objFilestream = null;
                }
                if (_objBinaryReader != null)
                {
                    _objBinaryReader = null;
                }
                if (_objAL != null)
                {
                    _objAL.Clear();
                    _objAL = null;
                }
            }

            return _objData;
        }

        /// <summary>
        /// The blob uses the same layout as the file: a 2-byte count, 12 skipped bytes, 8-byte
        /// descriptors from offset 14, then the data. Only two kinds of record are kept, as ASCII
        /// text.
        /// </summary>
        private void ReadTimeZone(byte[] p_bBytes, ref DataRow f_Row, string f_strColumnName, ref DataTable p_objDataTable)
        {
            MemoryStream ms = null;
            BinaryReader br = null;
            byte[] btValue = null;
            try
            {

                ms = new MemoryStream(p_bBytes);
                br = new BinaryReader(ms);
                string strValue = string.Empty;
                ArrayList _alInnerRecords = new ArrayList();
                ushort NumRecordsIncluded = ReverseBytes(br.ReadUInt16());
                // The count leaves the reader at 2, so this puts it at 14, where the descriptors
                // start.
                br.BaseStream.Position += 12;
                for (int i = 0; i < NumRecordsIncluded; i++)
                {
                    RecordInfo n_objRecord = new RecordInfo();
                    n_objRecord.DataType = br.ReadByte();
                    n_objRecord.Indentifier = br.ReadByte();
                    n_objRecord.Size = (int)ReverseBytes(br.ReadUInt32());
                    br.BaseStream.Position += 2;
                    _alInnerRecords.Insert(i, n_objRecord);
                }
                // The last descriptor has no trailing 2 bytes, so this lands the reader on the
                // first data byte.
                br.BaseStream.Position -= 2;

                for (int i = 0; i < _alInnerRecords.Count; i++)
                {
                    RecordInfo n_objRecord = (RecordInfo)(_alInnerRecords[i]);
                    int recSize = n_objRecord.Size;
                    // Only these two type and identifier pairs contribute text. All other records
                    // are stepped over by size.
                    if ((n_objRecord.DataType == 0x74 && n_objRecord.Indentifier == 0x7A) || (n_objRecord.DataType == 0x6d && n_objRecord.Indentifier == 0x65))
                    {
                        btValue = new byte[recSize];
                        // Bytes are copied straight from the blob at the reader's position, so the
                        // position is advanced by hand on the next line.
                        Array.Copy(p_bBytes, br.BaseStream.Position, btValue, 0, recSize);
                        br.BaseStream.Position += recSize;
                        // Each kept value is followed by a space, so records "A" and "B" give "A B
                        // ".
                        strValue = strValue + System.Text.Encoding.ASCII.GetString(btValue) + " ";
                    }
                    else
                        br.BaseStream.Position += recSize;
                }
                // The text is written only when this call creates the column, so a second record
                // with the same name leaves the first value in place.
                if (!p_objDataTable.Columns.Contains(f_strColumnName))
                {
                    p_objDataTable.Columns.Add(f_strColumnName);
                    f_Row[f_strColumnName] = strValue;
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            finally
            {
                if (ms != null)
                {
                    ms.Dispose();
                    ms = null;
                }
                if (br != null)
                {
                    br = null;
                }
                if (btValue != null)
                    btValue = null;
            }

        }

        #region Recurrence



        /// <summary>
        /// Parses a recurrence blob and stores a Recurrence object in the given column. Only the
        /// four pattern codes in the switch produce a value; any other code leaves the row
        /// unchanged.
        /// </summary>
        private void readRecurrencePropertyForEvent(byte[] p_bBytes, ref DataRow f_Row, string f_strColumnName, ref DataTable p_objDataTable)
        {
            MemoryStream ms = new MemoryStream(p_bBytes);
            BinaryReader br = new BinaryReader(ms);
            ArrayList _alInnerRecords = new ArrayList();
            try
            {
                int icount = 0;
                ushort NumRecordsIncluded = ReverseBytes(br.ReadUInt16());
                // Descriptors start at offset 14, after the 2-byte count and 12 skipped bytes, the
                // same layout ReadTimeZone uses.
                br.BaseStream.Position = 14;
                for (int i = 0; i < NumRecordsIncluded; i++)
                {
                    RecordInfo n_objRecord = new RecordInfo();
                    n_objRecord.DataType = br.ReadByte();
                    n_objRecord.Indentifier = br.ReadByte();
                    n_objRecord.Size = (int)ReverseBytes(br.ReadUInt32());
                    _alInnerRecords.Insert(icount++, n_objRecord);
                    br.BaseStream.Position += 2;
                }
                Recurrence rec = new Recurrence();
                // Undoes the last 2-byte step so the reader is on the first data byte, where a
                // 16-bit pattern code is read.
                br.BaseStream.Position -= 2;
                RecordInfo r_Info = (RecordInfo)_alInnerRecords[0];
                // The set*Rec helpers walk the descriptors from index 1 and keep reading from this
                // same reader, so they depend on its position after this code.
                switch (ReverseBytes(br.ReadUInt16()))
                {
                    case 0x200A:
                        Daily f_Daily = new Daily();
                        setDailyRec(br, _alInnerRecords, ref f_Daily, ref rec);
                        rec.DailyRecurrence = f_Daily;
                        rec.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Daily;
                        if (!p_objDataTable.Columns.Contains(f_strColumnName))
                        {
                            // The column is typed object so the Recurrence instance itself is
                            // stored in the cell, not its text.
                            DataColumn dc = new DataColumn(f_strColumnName, typeof(object));
                            p_objDataTable.Columns.Add(dc);
                        }
                        f_Row[f_strColumnName] = rec;
                        break;
                    case 0x200B:
                        Weekly f_Weekly = new Weekly();
                        setWeeklyRec(br, _alInnerRecords, ref f_Weekly, ref rec);
                        rec.WeeklyRecurrence = f_Weekly;
                        rec.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Weekly;
                        if (!p_objDataTable.Columns.Contains(f_strColumnName))
                        {
                            DataColumn dc = new DataColumn(f_strColumnName, typeof(object));
                            p_objDataTable.Columns.Add(dc);
                        }
                        f_Row[f_strColumnName] = rec;
                        break;
                    case 0x200C:
                        Monthly f_Monthly = new Monthly();
                        setMonthlyRec(br, _alInnerRecords, ref f_Monthly, ref rec);
                        rec.MonthlyRecurrence = f_Monthly;
                        rec.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Monthly;
                        if (!p_objDataTable.Columns.Contains(f_strColumnName))
                        {
                            DataColumn dc = new DataColumn(f_strColumnName, typeof(object));
                            p_objDataTable.Columns.Add(dc);
                        }
                        f_Row[f_strColumnName] = rec;
                        break;
                    case 0x200D:
                        Yearly f_Yearly = new Yearly();
                        setYearlyRec(br, _alInnerRecords, ref f_Yearly, ref rec);
                        rec.YearlyRecurrence = f_Yearly;
                        rec.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Yearly;
                        if (!p_objDataTable.Columns.Contains(f_strColumnName))
                        {
                            DataColumn dc = new DataColumn(f_strColumnName, typeof(object));
                            p_objDataTable.Columns.Add(dc);
                        }
                        f_Row[f_strColumnName] = rec;
                        break;
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.StackTrace.ToString());
            }
            finally
            {
                if (ms != null)
                {
                    // Closing both the reader and the stream releases the MemoryStream. Nulling
                    // the locals has no other effect.
                    ms.Close();
                    ms = null;
                }
                if (br != null)
                {
                    br.Close();
                    br = null;
                }
                if (_alInnerRecords != null)
                {
                    _alInnerRecords.Clear();
                    _alInnerRecords = null;
                }
            }
        }

        /// <summary>
        /// Fills Yearly and the shared Recurrence dates from the type 0x03 records, each holding 4
        /// big-endian bytes. Other records are skipped by size. Several branches test flags set by
        /// earlier records, so the descriptor order matters.
        /// </summary>
        private void setYearlyRec(BinaryReader br, ArrayList f_objArrayList, ref Yearly f_oYearly, ref Recurrence f_rec)
        {
            try
            {
                for (int i = 1; i < f_objArrayList.Count; i++)
                {
                    RecordInfo nested_rInfo = (RecordInfo)(f_objArrayList[i]);
                    if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x01)
                    {
                        UInt32 type = ReverseBytes(br.ReadUInt32());
                        // Only 2 and 3 set a subtype. Other values leave RecSubType as it was.
                        if (type == 0x0002)
                            f_oYearly.RecSubType = RecSubType.Monthly;
                        else if (type == 0x0003)
                            f_oYearly.RecSubType = RecSubType.Yearly;
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x06)
                    {
                        // The value is read only to move past its 4 bytes and is not stored.
                        UInt32 Data = ReverseBytes(br.ReadUInt32());
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x03)
                    {
                        int value = br.ReadInt32(); //to ensure order of occurence
                        // The reversed value picks which end flag is set. Unmatched codes set no
                        // flag, which later turns off the end-date branch.
                        switch (ReverseBytes((UInt32)value))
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
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x04)
                    {
                        int value = br.ReadInt32(); //in case of occurences
                        f_oYearly.Occurrence = (int)ReverseBytes((UInt32)value);
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x02)
                    {
                        // The stored interval is divided by 12 with integer division, so 12 gives
                        // 1, 24 gives 2, and 6 gives 0.
                        f_oYearly.Interval = ((int)ReverseBytes(br.ReadUInt32()) / 12);

                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x08 && f_oYearly.RecSubType == RecSubType.Monthly)
                    {
                        UInt32 day = ReverseBytes(br.ReadUInt32());
                        f_oYearly.RepeatforUnit = day.ToString();
                        f_oYearly.DayOfMonth = day.ToString();
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x0a)
                    {
                        UInt32 week = ReverseBytes(br.ReadUInt32());

                        Weeks weeks = default(Weeks);
                        // Values from 1 to 5 map to a Weeks member. Others leave default(Weeks),
                        // whose text then goes into RepeatforUnit.
                        setWeekValue((int)week, ref weeks);
                        f_oYearly.WeekEnum = weeks;
                        f_oYearly.RepeatforUnit = f_oYearly.WeekEnum.ToString();

                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x09)
                    {
                        UInt32 day = ReverseBytes(br.ReadUInt32());
                        WeekDays weekd = WeekDays.Sunday;
                        // weekd starts as Sunday, so a mask setDayValue does not recognise ends up
                        // stored as Sunday.
                        setDayValue((int)day, ref weekd);
                        f_oYearly.WeekDaysEnum = weekd;

                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x0f)
                    {
                        UInt32 start = ReverseBytes(br.ReadUInt32());
                        DateTime dt = new DateTime(1601, 01, 01);
                        // Minutes are turned into whole days, dropping the time of day. 2880 gives
                        // 1601-01-03, and 1439 stays on 1601-01-01.
                        dt = dt.AddDays((int)(start / 1440));// value returned is in minutes from jan 1 1601
                        f_rec.RecurrenceStartDate = dt;
                        string month = dt.Month.ToString();

                        Months omonth = default(Months);
                        // The start date's month number, as text, selects MonthOfYearEnum. A start
                        // in March sets March.
                        setMonthValue(month, ref omonth);
                        f_oYearly.MonthOfYearEnum = omonth;

                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x10 && (f_oYearly.EndAfter || f_oYearly.EndBy))
                    {

                        UInt32 end = ReverseBytes(br.ReadUInt32());
                        DateTime dt = new DateTime(1601, 01, 01);
                        dt = dt.AddDays((int)(end / 1440));// value returned is in minutes from jan 1 1601
                        f_rec.RecurrenceEndDate = dt;
                    }
                    else
                    {
                        br.BaseStream.Position += nested_rInfo.Size;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Maps 1 to 5 to Weeks members. Any other number leaves the caller's value unchanged.
        /// </summary>
        private void setWeekValue(int p_iWeek, ref Weeks p_objWeek)
        {
            try
            {
                switch (p_iWeek)
                {
                    case 0x0001:
                        p_objWeek = Weeks.First;
                        break;
                    case 0x0002:
                        p_objWeek = Weeks.Second;
                        break;
                    case 0x0003:
                        p_objWeek = Weeks.Third;
                        break;
                    case 0x0004:
                        p_objWeek = Weeks.Fourth;
                        break;
                    case 0x0005:
                        p_objWeek = Weeks.Fifth;
                        break;
                }
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Takes a month number as text, "1" to "12". Any other string, including "01", leaves the
        /// caller's value unchanged.
        /// </summary>
        private void setMonthValue(string f_strMonthName, ref Months f_ObjMonthName)
        {
            try
            {
                try
                {
                    switch (f_strMonthName)
                    {
                        case "1":
                            f_ObjMonthName = Months.January;
                            break;
                        case "2":
                            f_ObjMonthName = Months.February;
                            break;
                        case "3":
                            f_ObjMonthName = Months.March;
                            break;
                        case "4":
                            f_ObjMonthName = Months.April; break;
                        case "5":
                            f_ObjMonthName = Months.May; break;
                        case "6":
                            f_ObjMonthName = Months.June; break;
                        case "7":
                            f_ObjMonthName = Months.July;
                            break;
                        case "8":
                            f_ObjMonthName = Months.August; break;
                        case "9":
                            f_ObjMonthName = Months.September; break;
                        case "10":
                            f_ObjMonthName = Months.October; break;
                        case "11":
                            f_ObjMonthName = Months.November; break;
                        case "12":
                            f_ObjMonthName = Months.December; break;
                    }
                }
                catch (Exception e)
                {
                    m_objLogger.Error(e.StackTrace.ToString());
                }
            }
            catch (Exception e1)
            {
                m_objLogger.Error(e1.StackTrace.ToString());
            }
        }
        /// <summary>
        /// The day is a bit mask: 0x01 maps to Sunday and each higher bit up to 0x40 to the next
        /// day, Saturday. The combinations 0x3E, 0x41 and 0x7F map to Workday, Weekend and AllWeekDays.
        /// Any other mask leaves the value unchanged.
        /// </summary>
        private void setDayValue(int p_iDay, ref WeekDays f_WeekDaysEnum)
        {
            try
            {
                // Only the exact masks listed match. 0x06 (Monday and Tuesday together) therefore
                // leaves the value as it was.
                switch (p_iDay)
                {
                    case 0x01:
                        f_WeekDaysEnum = WeekDays.Sunday;
                        break;
                    case 0x02:
                        f_WeekDaysEnum = WeekDays.Monday;
                        break;
                    case 0x04:
                        f_WeekDaysEnum = WeekDays.Tuesday;
                        break;
                    case 0x08:
                        f_WeekDaysEnum = WeekDays.Wednesday;
                        break;
                    case 0x10:
                        f_WeekDaysEnum = WeekDays.Thursday;
                        break;
                    case 0x20:
                        f_WeekDaysEnum = WeekDays.Friday;
                        break;
                    case 0x40:
                        f_WeekDaysEnum = WeekDays.Saturday;
                        break;
                    case 0x3E:
                        f_WeekDaysEnum = WeekDays.Workday;
                        break;
                    case 0x41:
                        f_WeekDaysEnum = WeekDays.Weekend;
                        break;
                    case 0x7F:
                        f_WeekDaysEnum = WeekDays.AllWeekDays;
                        break;
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Fills Monthly and the shared Recurrence dates from the descriptors after index 0,
        /// reading 4 big-endian bytes for each recognised type 0x03 record. As in setYearlyRec,
        /// some branches depend on flags set by earlier records.
        /// </summary>
        private void setMonthlyRec(BinaryReader br, ArrayList f_objArrayList, ref Monthly f_oMonthly, ref Recurrence f_rec)
        {
            try
            {
                for (int i = 1; i < f_objArrayList.Count; i++)
                {
                    RecordInfo nested_rInfo = (RecordInfo)(f_objArrayList[i]);
                    if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x01)
                    {
                        UInt32 type = ReverseBytes(br.ReadUInt32());
                        // Unlike the yearly case, any value other than 2 selects the Yearly
                        // subtype.
                        if (type == 0x00000002)
                            f_oMonthly.RecSubType = RecSubType.Monthly;
                        else
                            f_oMonthly.RecSubType = RecSubType.Yearly;
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x0a)
                    {
                        UInt32 week = ReverseBytes(br.ReadUInt32());
                        Weeks weeks = default(Weeks);
                        setWeekValue((int)week, ref weeks);
                        // Week keeps the raw number even when setWeekValue does not recognise it.
                        // RepeatforUnit gets the mapped enum's text.
                        f_oMonthly.Week = (int)week;
                        f_oMonthly.RepeatforUnit = weeks.ToString();
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x02)
                    {
                        // The interval is stored as read, with no scaling, unlike the division by
                        // 12 in setYearlyRec.
                        f_oMonthly.Interval = (int)ReverseBytes(br.ReadUInt32());
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x03)
                    {
                        int value = br.ReadInt32(); //to ensure order of occurence
                        switch (ReverseBytes((UInt32)value))
                        {
                            case 0x2023:
                                f_oMonthly.NoEndDate = true;
                                break;
                            case 0x2022:
                                f_oMonthly.EndAfter = true;
                                break;
                            case 0x2021:
                                f_oMonthly.EndBy = true;
                                break;
                        }
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x04)
                    {
                        int value = br.ReadInt32(); //in case of occurences
                        f_oMonthly.Occurrence = (int)ReverseBytes((UInt32)value);
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x06)
                    {
                        // Read so the stream moves past these 4 bytes. The computed count is not
                        // stored.
                        int count = (int)ReverseBytes(br.ReadUInt32()) / 44640;
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x08 && f_oMonthly.RecSubType == RecSubType.Monthly) //case for specified day
                    {
                        UInt32 day = ReverseBytes(br.ReadUInt32());
                        f_oMonthly.DayOfMonth = day.ToString();
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x09)
                    {
                        UInt32 day = ReverseBytes(br.ReadUInt32());
                        WeekDays weekd = WeekDays.Sunday;
                        setDayValue((int)day, ref weekd);
                        // The mask's enum name is stored as text. For example, 0x3E gives
                        // "Workday", and an unrecognised mask gives "Sunday".
                        f_oMonthly.Week_Day = weekd.ToString();
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x0f)
                    {
                        UInt32 start = ReverseBytes(br.ReadUInt32());
                        DateTime dt = new DateTime(1601, 01, 01);
                        // Whole days from 1601-01-01: 1440 minutes moves the date by one day and
                        // any remainder is dropped.
                        dt = dt.AddDays((int)(start / 1440));// value returned is in minutes from jan 1 1601
                        f_rec.RecurrenceStartDate = dt;
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x10 && (f_oMonthly.EndAfter || f_oMonthly.EndBy))
                    {

                        UInt32 end = ReverseBytes(br.ReadUInt32());
                        DateTime dt = new DateTime(1601, 01, 01);
                        dt = dt.AddDays((int)(end / 1440));// value returned is in minutes from jan 1 1601
                        f_rec.RecurrenceEndDate = dt;
                    }
                    else
                    {
                        br.BaseStream.Position += nested_rInfo.Size;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Fills Weekly and the shared Recurrence dates from the descriptors after index 0. It has
        /// no subtype handling, but still relies on an earlier end-kind record for the end date.
        /// </summary>
        private void setWeeklyRec(BinaryReader br, ArrayList f_objArrayList, ref Weekly f_oWeekly, ref Recurrence f_rec)
        {
            try
            {
                for (int i = 1; i < f_objArrayList.Count; i++)
                {
                    RecordInfo nested_rInfo = (RecordInfo)(f_objArrayList[i]);
                    if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x02)
                    {
                        // The week interval is stored as read.
                        f_oWeekly.Interval = (int)ReverseBytes(br.ReadUInt32());
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x03)
                    {
                        int value = br.ReadInt32(); //to ensure order of occurence
                        switch (ReverseBytes((UInt32)value))
                        {
                            case 0x2023:
                                f_oWeekly.NoEndDate = true;
                                break;
                            case 0x2022:
                                f_oWeekly.EndAfter = true;
                                break;
                            case 0x2021:
                                f_oWeekly.EndBy = true;
                                break;
                        }
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x04)
                    {
                        int value = br.ReadInt32(); //in case of occurences
                        f_oWeekly.Occurrence = (int)ReverseBytes((UInt32)value);
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x06)
                    {
                        // Read only so the stream moves past its 4 bytes. The value is not stored.
                        UInt32 interval = ReverseBytes(br.ReadUInt32());


                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x07)
                    {
                        UInt32 day = ReverseBytes(br.ReadUInt32());
                        string weekday = null;
                        // weekday starts as null and is passed by reference to setDayValue.
                        // Whatever it holds afterwards is stored in WeekDays.
                        setDayValue((int)day, ref weekday);
                        f_oWeekly.WeekDays = weekday;

                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x0f)
                    {
                        UInt32 start = ReverseBytes(br.ReadUInt32());
                        DateTime dt = new DateTime(1601, 01, 01);
                        // Minutes from 1601-01-01 become whole days, so 4320 gives 1601-01-04.
                        dt = dt.AddDays((int)(start / 1440));// value returned is in minutes from jan 1 1601
                        f_rec.RecurrenceStartDate = dt;
                    }
                    else if (nested_rInfo.DataType == 0x03 && nested_rInfo.Indentifier == 0x10 && (f_oWeekly.EndAfter || f_oWeekly.EndBy))
                    {

                        UInt32 end = ReverseBytes(br.ReadUInt32());
                        DateTime dt = new DateTime(1601, 01, 01);
                        dt = dt.AddDays((int)(end / 1440));// value returned is in minutes from jan 1 1601
                        f_rec.RecurrenceEndDate = dt;
                    }
                    else
                    {
                        // Records this method does not recognise are skipped by size so the rest
                        // stay aligned.
                        br.BaseStream.Position += nested_rInfo.Size;
                    }
                }

            }
            catch (Exception e)
            {
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }
        #endregion Recurrence
        #endregion
    }
}
