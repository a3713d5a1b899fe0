/*
 * Reads Mac Outlook item files and turns them into typed items. For notes, readOlk14Note decodes
 * one `.olk14Note` binary file into a one-row DataTable. It uses getColumnNameForNote to decide
 * which records become columns. readDataTableForNote then copies that row into a NotesItem.
 * getAllNoteCount and readAllContact walk the same four-level directory tree below the first given
 * folder; readAllContact sends each `.olk14Contact` file through readOlk14Contact,
 * readDataTableForContact and ProcessSingleContact while it reports progress and checks
 * m_blStopScanning. At each level errors are logged or swallowed and the work goes on, so callers
 * can get partial tables, counts or items rather than exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using log4net;
using TimeZoneConverter;


namespace OLKFileReader
{
    /// <summary>
    /// This class reads Mac Outlook 2011 Mailbox stored at OLK11 file
    /// </summary>
    public partial class OLKReader11 : IOLKReader
    {
        #region Private Method

        /// <summary>
        /// This method Fills the Note Item reference object from the Datatable after reading all column data from the table
        /// </summary>
        /// <param name="f_objDataTable">Table contains all the required mail data</param>
        /// <param name="ObjNote">Note Item Object that is required to be filled</param>
        private void readDataTableForNote(DataTable f_objDataTable, ref NotesItem ObjNote)
        {
            // If the table is null or has no rows, the indexing throws and the outer catch logs
            // it, so ObjNote keeps whatever values the caller set before the call.
            try
            {
                //It will be the last row of the datatable because a mail that was just read was added on the last position.
                DataRow objRow = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];

                //To Get values for all columns from datatable
                foreach (DataColumn objColumn in objRow.Table.Columns)
                {
                    // Each column has its own try, so a failed cast on one column is logged and
                    // the remaining columns are still copied.
                    try
                    {
                        //Check for blank or null value fro any column
                        if (!((objRow[objColumn.ColumnName] != System.DBNull.Value && objRow[objColumn.ColumnName].ToString() != null) && objRow[objColumn.ColumnName].ToString() != string.Empty))
                        {
                            // DBNull and empty-string cells are skipped, so the matching NotesItem
                            // property keeps its earlier value instead of being blanked.
                            continue;
                        }
                        // A column is copied only when its name equals one of these literal
                        // strings; any other column in the row is ignored without error.
                        switch (objColumn.ColumnName)
                        {
                            case "ParentId":
                                ObjNote.ParentId = objRow[objColumn.ColumnName].ToString();
                                break;
                            case "ItemId":
                                ObjNote.ItemId = objRow[objColumn.ColumnName].ToString();
                                break;
                            case "NoteFilePath":
                                ObjNote.NoteFilePath = objRow[objColumn.ColumnName].ToString();
                                break;
                            case "Subject":
                                ObjNote.Subject = objRow[objColumn.ColumnName].ToString();
                                break;
                            case "Categories":
                                ObjNote.Categories = objRow[objColumn.ColumnName].ToString();
                                break;
                            case "NumberOfCategories":
                                // This is an unboxing cast, so it works only if the cell holds a
                                // boxed Int16; any other stored type throws InvalidCastException,
                                // which the per-column catch logs before moving on.
                                ObjNote.NumberOfCategories = (short)objRow[objColumn.ColumnName];
                                break;
                            case "CreationTime":
                                // readOlk14Note creates the date columns with type DateTime, which
                                // is what lets this direct cast succeed; a string-typed column
                                // with this name would throw here and be skipped.
                                ObjNote.CreationTime = (DateTime)objRow[objColumn.ColumnName];
                                break;
                            case "LastModificationTime":
                                ObjNote.LastModificationTime = (DateTime)objRow[objColumn.ColumnName];
                                break;
                            case "HtmlBody":
                                ObjNote.HtmlBody = objRow[objColumn.ColumnName].ToString();
                                break;
                            case "TextBody":
                                ObjNote.TextBody = objRow[objColumn.ColumnName].ToString();
                                break;
                            case "RtfBody":
                                ObjNote.RtfBody = objRow[objColumn.ColumnName].ToString();
                                break;
                        }
                    }
                    catch (Exception ex1)
                    {
                        m_objLogger.Error(ex1.Message);
                        m_objLogger.Error(ex1.StackTrace.ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// This function counts all the Notes in a given folder
        /// </summary>
        /// <param name="f_Alldir">The folder on which counting needs to be performed.</param>
        /// <returns></returns>
        private int getAllNoteCount(DirectoryInfo[] f_Alldir)
        {
            // The count is used as the divisor for progress. Any exception returns the partial
            // count gathered so far.
            int noteCount = 0;
            // Holds the files of the last folder scanned; only its Length is used, to add to the
            // running total.
            FileInfo[] FilesInfo = null;
            try
            {
                //Read the files awith .olk14Note format
                string rootPath = f_Alldir[0].FullName;
                // Only the first entry of f_Alldir is used as the root. An empty array throws here
                // and the method returns 0.
                DirectoryInfo[] hundredThousandLevelDir = getDirectoryInfo(rootPath);
                //Level 1
                for (int i = 0; i < hundredThousandLevelDir.Length; i++)
                {
                    // Files are counted only in folders exactly four levels below the root; files
                    // at any other depth are not counted.
                    string hundredThousandPath = hundredThousandLevelDir[i].FullName;
                    DirectoryInfo[] ten_LakhLevelDir = getDirectoryInfo(hundredThousandPath);
                    //Level 2
                    for (int j = 0; j < ten_LakhLevelDir.Length; j++)
                    {
                        string tenLakhPath = ten_LakhLevelDir[j].FullName;
                        DirectoryInfo[] LakhLevelDir = getDirectoryInfo(tenLakhPath);
                        //Level 3
                        for (int k = 0; k < LakhLevelDir.Length; k++)
                        {
                            string lakhPath = LakhLevelDir[k].FullName;
                            DirectoryInfo[] TenThousandLevelDir = getDirectoryInfo(lakhPath);
                            //Level 4
                            for (int l = 0; l < TenThousandLevelDir.Length; l++)
                            {
                                //Levle 4 contains the .olk14Note files.
                                string searchPattern = "*.olk14Note";
                                // For example, a root with 2 first-level folders, each leading
                                // through single second- and third-level folders to 3 fourth-level
                                // folders holding 10 note files each, gives 2 × 3 × 10 = 60.
                                FilesInfo = getAllFiles(TenThousandLevelDir[l].FullName, searchPattern);
                                noteCount += FilesInfo.Length;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return noteCount;
        }

        /// <summary>
        /// Reads an olk14 type file and return the extracted data of the file in a Datatable type.
        /// </summary>
        /// <param name="p_StringFilePath">File path whose data needs to be extracted</param>
        /// <returns></returns>
        private DataTable readOlk14Note(string p_StringFilePath)
        {
            // These are declared outside the try so the finally block can release the stream and
            // clear the list even if decoding fails part way.
            FileStream objFileStream = null;
            BinaryReader objBinaryReader = null;
            DataTable objDataTable = null;
            ArrayList objArrayList = null;

            try
            {
                // If the file can't be opened, the exception is logged and the method returns
                // null, because objDataTable is not yet created.
                objFileStream = new FileStream(p_StringFilePath, FileMode.Open, FileAccess.Read);

                objBinaryReader = new BinaryReader(objFileStream);

                // The record count is a 16-bit value at bytes 20–21, and the bytes before it are
                // not read.
                objBinaryReader.BaseStream.Position = 20;

                RecordInfo objRecordInfo;

                // Write index for objArrayList; it advances once per descriptor, so Insert here
                // always appends in file order.
                int j = 0;
                //Creates the datatable object tocontain olk data.
                objDataTable = new DataTable();
                //Creates a data row that maps exactly to the Datatable column.
                DataRow arow = objDataTable.NewRow();

                // Keeps one RecordInfo descriptor per record, in file order; the second loop reads
                // payloads in this same order.
                objArrayList = new ArrayList();

                //Reads the only variable out of all the 20 fixed data types on the data row.
                ushort count = ReverseBytes(objBinaryReader.ReadUInt16());

                //Increses position by 2, as 21, 22 byte position donates no useful informaion
                objBinaryReader.BaseStream.Position += 2;

                //Reads 4 byte of data (type of file/header)
                uint totalDataSize = ReverseBytes(objBinaryReader.ReadUInt32());

                //Increses position by 6, as 31, 32 36 byte position donates no useful informaion
                objBinaryReader.BaseStream.Position += 6;

                // Each descriptor is 8 bytes: a data-type byte, an identifier byte, a 4-byte size
                // passed through ReverseBytes, then 2 skipped bytes. The descriptors start at byte
                // 34, after 20 + 2 + 2 + 4 + 6.
                for (int i = 0; i < count; i++)
                {
                    objRecordInfo = new RecordInfo();
                    objRecordInfo.DataType = objBinaryReader.ReadByte();
                    objRecordInfo.Indentifier = objBinaryReader.ReadByte();

                    objRecordInfo.Size = (int)ReverseBytes(objBinaryReader.ReadUInt32());

                    objArrayList.Insert(j++, objRecordInfo);

                    objBinaryReader.BaseStream.Position += 2;
                }

                // The payloads begin 2 bytes before the position after the last descriptor's skip.
                // For example, with count 3, the descriptors span bytes 34–57, the position is 58,
                // and the first payload starts at 56.
                objBinaryReader.BaseStream.Position -= 2;

                //To fill the datatable with olk data
                for (int i = 0; i < objArrayList.Count; i++)
                {
                    // Each payload follows the previous one directly, so every branch below must
                    // leave the stream at the start of the next payload, or all later records are
                    // read from the wrong offset.
                    string strText = string.Empty;
                    Byte[] Olk_Bytes = null;

                    //Gets the olk column name for the data type from a particular objArrayList index position
                    RecordInfo arecord = (RecordInfo)objArrayList[i];
                    // Column names are resolved only for note files; for any other path strColumn
                    // stays empty and every record is skipped by its size.
                    string strColumn = string.Empty;

                    //Get Column Name for notes
                    if (p_StringFilePath.Contains(".olk14Note"))
                        strColumn = getColumnNameForNote(arecord);

                    //If the column header contains a valid name
                    if (!string.IsNullOrEmpty(strColumn))
                    {
                        //Check for every expected header types
                        switch (arecord.DataType)
                        {
                            // Type 31 holds text encoded as UTF-16 big-endian. The payload is read
                            // even when the identifier doesn't match, which keeps the stream in
                            // step.
                            case 31:
                                try
                                {
                                    //Read the olk column data

                                    Olk_Bytes = objBinaryReader.ReadBytes(arecord.Size);
                                    //"Subject"
                                    //"HTML Body"
                                    //"Text Body"
                                    if (arecord.Indentifier == 1
                                    || arecord.Indentifier == 2
                                    || arecord.Indentifier == 6)
                                    {
                                        try
                                        {
                                            // For example, bytes 00 48 00 69 decode to "Hi". The
                                            // column is added the first time it is needed, so the
                                            // table has columns only for records present in the
                                            // file.
                                            strText = Encoding.BigEndianUnicode.GetString(Olk_Bytes, 0, Olk_Bytes.Length);
                                            if (!objDataTable.Columns.Contains(strColumn))
                                                objDataTable.Columns.Add(strColumn);
                                            arow[strColumn] = strText;

                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                break;
                            // Type 3 with identifier 1 is the parent id. This branch reads a
                            // 4-byte integer, reverses its byte order and stores it as a decimal
                            // string.
                            case 3:
                                try
                                {
                                    int intParentId = objBinaryReader.ReadInt32();
                                    if (arecord.Indentifier == 1)
                                    {
                                        //"Parent ID"
                                        uint uiParentId = ReverseBytes((uint)intParentId);
                                        if (!objDataTable.Columns.Contains(strColumn))
                                        {
                                            objDataTable.Columns.Add(strColumn);
                                        }
                                        arow[strColumn] = uiParentId.ToString();
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                break;
                            // Type 32 with identifier 0 is the item id, decoded the same way as
                            // the parent id: four bytes, reversed, stored as text.
                            case 32:
                                try
                                {
                                    int intItemId = objBinaryReader.ReadInt32();
                                    if (arecord.Indentifier == 0)
                                    {
                                        //"Message ID"
                                        uint uiItemId = ReverseBytes((uint)intItemId);
                                        if (!objDataTable.Columns.Contains(strColumn))
                                        {
                                            objDataTable.Columns.Add(strColumn);
                                        }
                                        arow[strColumn] = uiItemId.ToString();
                                    }
                                }
                                catch (Exception)
                                {

                                }
                                break;
                            // Type 7 records are timestamps. Identifier 3 is used for creation
                            // time and 128 for last modification, as getColumnNameForNote maps
                            // them.
                            case 7:
                                {
                                    try
                                    {
                                        Olk_Bytes = objBinaryReader.ReadBytes(arecord.Size);

                                        if ((arecord.Indentifier == 3 || arecord.Indentifier == 128 ))
                                        {
                                            // The payload converts to a count of seconds that is
                                            // added to 1 January 1904; for example, 86400 seconds
                                            // gives 2 January 1904. The result has
                                            // DateTimeKind.Unspecified.
                                            double _time = ReverseBytesForEvent(Olk_Bytes);
                                            DateTime Date1 = new DateTime(1904, 01, 01)
                                                .AddSeconds(_time);

                                            if (!objDataTable.Columns.Contains(strColumn))
                                            {
                                                // The column is typed DateTime, unlike the text
                                                // columns, so readDataTableForNote can cast the cell
                                                // straight back to DateTime.
                                                DataColumn col = new DataColumn(strColumn, System.Type.GetType("System.DateTime"));
                                                objDataTable.Columns.Add(col);
                                            }

                                            arow[strColumn] = Date1;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;
                            // Type 13 with identifier 128 is a list of category ids, each 4 bytes
                            // long.
                            case 13:
                                {
                                    try
                                    {
                                        Olk_Bytes = objBinaryReader.ReadBytes(arecord.Size);
                                        if (arecord.Indentifier == 128)
                                        {

                                            // The id count is Size / 4, narrowed to a byte. For
                                            // example, a size of 12 gives 3 ids at offsets 0, 4
                                            // and 8, while a quotient above 255 wraps around
                                            // modulo 256.
                                            byte noOfCategoryIDs = (byte)(arecord.Size / 4);
                                            int[] arrCategoryIDs = new int[noOfCategoryIDs];
                                            for (int i1 = 0; i1 < noOfCategoryIDs; i1++)
                                            {
                                                // BitConverter reads each 4-byte group in host
                                                // order, and ReverseBytes turns it into the stored
                                                // value.
                                                arrCategoryIDs[i1] = (int)ReverseBytes(BitConverter.ToUInt32(Olk_Bytes, i1 * 4));
                                            }

                                            if (!objDataTable.Columns.Contains(strColumn))
                                                objDataTable.Columns.Add(strColumn);

                                            // The ids, the row and the table are passed on to
                                            // readCategoriesForDataTable, which fills the
                                            // Categories column under strColumn and takes the row
                                            // and table by reference.
                                            readCategoriesForDataTable(noOfCategoryIDs, arrCategoryIDs, ref arow, strColumn, ref objDataTable);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    // This break is inside the case block, so it ends the switch
                                    // for this record just as the other cases' breaks do.
                                    break;
                                }
                        }
                    }
                    else
                        objBinaryReader.BaseStream.Position += arecord.Size;
                }
                // The file always produces at most one row, and it is added last, which is why
                // readDataTableForNote reads the final row. If an exception escapes before this
                // point, the table comes back with no rows.
                objDataTable.Rows.Add(arow);
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                // Only the FileStream is disposed; the BinaryReader reference is just cleared, and
                // the descriptor list is emptied.
                if (objFileStream != null)
                {
                    objFileStream.Dispose();
                    objFileStream = null;
                }
                if (objBinaryReader != null)
                {
                    objBinaryReader = null;
                }
                if (objArrayList != null)
                {
                    objArrayList.Clear();
                    objArrayList = null;
                }
            }
            return objDataTable;
        }
        /// <summary>
        /// Builds an attachment key from the source file's extension and the attachment name, then
        /// looks up its full path in m_dicAllOlkFilePaths. For example, a message file with
        /// attachment name "abc" gives the key "x26_abc.olk14MsgAttach". Extensions other than the
        /// three listed, and any exception from the lookup such as a missing key, return an empty
        /// string.
        /// </summary>
        private string getAttachmentSourceFilePathFromDictionary(string p_strFilePath, string p_strAttachmentFileName)
        {
            string _strSourceFilePath = "";
            string strHashedAttachmentFileName = "";
            try
            {
                // Path.GetExtension keeps the leading dot, and the case labels compare it with
                // exact case.
                switch (Path.GetExtension(p_strFilePath))
                {
                    case ".olk14Contact":
                        strHashedAttachmentFileName = $"x22_{p_strAttachmentFileName}.olk14Image";
                        _strSourceFilePath = m_dicAllOlkFilePaths[strHashedAttachmentFileName];
                        break;

                    case ".olk14Event":
                        //Event Attachment file pattern --> x29_fileName.olk14*
                        strHashedAttachmentFileName = $"x29_{p_strAttachmentFileName}.olk14CalAttach";
                        _strSourceFilePath = m_dicAllOlkFilePaths[strHashedAttachmentFileName];
                        break;

                    case ".olk14Message":
                        //Message Attachment file pattern --> x26_fileName.olk14*
                        strHashedAttachmentFileName = $"x26_{p_strAttachmentFileName}.olk14MsgAttach";
                        _strSourceFilePath = m_dicAllOlkFilePaths[strHashedAttachmentFileName];
                        break;
                }
            }
            catch (Exception)
            {
            }

            return _strSourceFilePath;
        }

        /// <summary>
        /// Gets Column name of olk file with respect to matching Data types and indentifying byte.
        /// Used in Notes of Outlook 2011 Mac Extraction process
        /// </summary>
        /// <param name="p_record">Retrieves the mail header for a particular column</param>
        /// <returns></returns>
        private string getColumnNameForNote(RecordInfo p_record)
        {
            // An empty result tells readOlk14Note to skip the record's payload by its size instead
            // of decoding it.
            string columnName = string.Empty;
            try
            {
                //Check for every expected header types
                switch (p_record.DataType)
                {
                    // The map covers these pairs: (3,1) parent id, (32,0) item id, (31,1/2/6)
                    // subject, HTML and text body, (13,128) categories, (7,3) creation time and
                    // (7,128) last modification time. Any other pair, such as type 31 with
                    // identifier 4, gets no column.
                    case 3:
                        if (p_record.Indentifier == 1)
                            columnName = NotesProp.ParentId;
                        break;
                    case 32:
                        if (p_record.Indentifier == 0)
                            columnName = NotesProp.ItemId;
                        break;
                    case 31:
                        if (p_record.Indentifier == 1)
                            columnName = NotesProp.Subject;
                        else if (p_record.Indentifier == 2)
                            columnName = NotesProp.HtmlBody;
                        else if (p_record.Indentifier == 6)
                            columnName = NotesProp.TextBody;
                        break;
                    case 13:
                        if (p_record.Indentifier == 128)
                            columnName = NotesProp.Categories;
                        break;
                    case 7:
                        if (p_record.Indentifier == 3)
                            columnName = NotesProp.CreationTime;
                        else if (p_record.Indentifier == 128)
                            columnName = NotesProp.LastModificationTime;
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return columnName;
        }



     
        /// <summary>
        /// Reads every contact file in the four-level folder tree below the first directory and
        /// hands each one to ProcessSingleContact. It raises the reader's progress percentage as it
        /// goes and stops early once m_blStopScanning is set.
        /// </summary>
        private void readAllContact(DirectoryInfo[] p_Alldir)
        {

            // FilesInfo and dtContact are reused for each folder and file, and dtContact is reset
            // after each contact so the previous table is not held.
            FileInfo[] FilesInfo = null;
            DataTable dtContact = null;
            // The count of contacts handled so far; it is passed to ProcessSingleContact before
            // being incremented, so the first contact gets 0.
            UInt32 nProcessedItemCount = 0;
            int totalContactCount = 0;
            short percent = 0;

            // Like getAllNoteCount, the walk uses only the first entry of p_Alldir as its root.
            var dirInfo_5Million_Level = p_Alldir;
            try
            {
                /********************************************Run For 5 Million Level*********************************************************/

                totalContactCount = getAllContactCount(dirInfo_5Million_Level);

                string dirInfo_5Million = dirInfo_5Million_Level[0].FullName;
                // Stores the parent of the root folder in the shared m_CalFolderPath field before
                // any contact is processed.
                m_CalFolderPath = Path.GetDirectoryName(dirInfo_5Million);
                var dirInfo_10Million_Level = getDirectoryInfo(dirInfo_5Million);

                // Each nesting level has its own try, so a failure in one folder is logged and its
                // siblings are still scanned.
                for (int h = 0; h < dirInfo_10Million_Level.Length; h++)
                {
                    try
                    {
                        // Every loop checks the stop flag at the top of each pass, so after a
                        // break in an inner loop each enclosing loop exits on its next iteration
                        // and the whole walk ends soon after the flag is set.
                        if (m_blStopScanning)
                        {
                            break;
                        }

                        /********************************************Run For 10 Million Level*********************************************************/

                        string dirInfo_10Million = dirInfo_10Million_Level[h].FullName;
                        var dirInfo_50Million_Level = getDirectoryInfo(dirInfo_10Million);

                        for (int j = 0; j < dirInfo_50Million_Level.Length; j++)
                        {
                            if (m_blStopScanning)
                            {
                                break;
                            }
                            /********************************************Run For 50 Million Level*********************************************************/

                            string dirInfo_50Million = dirInfo_50Million_Level[j].FullName;
                            var dirInfo_100Million_Level = getDirectoryInfo(dirInfo_50Million);

                            for (int k = 0; k < dirInfo_100Million_Level.Length; k++)
                            {
                                try
                                {
                                    if (m_blStopScanning)
                                    {
                                        break;
                                    }
                                    /********************************************Run For 100 Million Level*********************************************************/

                                    string dirInfo_100Million = dirInfo_100Million_Level[k].FullName;
                                    var dirInfo_500Million_Level = getDirectoryInfo(dirInfo_100Million);

                                    for (int l = 0; l < dirInfo_500Million_Level.Length; l++)
                                    {
                                        try
                                        {
                                            if (m_blStopScanning)
                                            {
                                                break;
                                            }
                                            /********************************************Run For 500 Million Level*********************************************************/

                                            string p_searchPattern = "*.olk14Contact";
                                            // As in getAllNoteCount, contact files are taken only
                                            // from folders four levels below the root.
                                            FilesInfo = getAllFiles(dirInfo_500Million_Level[l].FullName, p_searchPattern);

                                            foreach (FileInfo objFile in FilesInfo)
                                            {
                                                try
                                                {
                                                    if (m_blStopScanning)
                                                    {
                                                        break;
                                                    }
                                                    /********************************************For Every File*********************************************************/

                                                    dtContact = readOlk14Contact(objFile.FullName);

                                                    ContactsItem ObjContactItem = new ContactsItem();
                                                    ObjContactItem.ContactFilePath = objFile.FullName;

                                                    readDataTableForContact(dtContact, ref ObjContactItem);

                                                    // The contact is filled from its table and processed
                                                    // before the count and percentage are updated.
                                                    ProcessSingleContact(ref ObjContactItem, nProcessedItemCount, null);
                                                    nProcessedItemCount++;
                                                    // Progress is mapped onto 10–100. For example, 45 of
                                                    // 90 contacts gives 45 × 90 / 90 + 10 = 55. If
                                                    // totalContactCount is 0, the division throws after
                                                    // the contact has already been processed, and the
                                                    // per-file catch logs it.
                                                    percent = (short)((nProcessedItemCount * 90) / totalContactCount + 10);

                                                    // updateReaderPercent is called only when the new
                                                    // value is greater than m_PreviousPercent, so
                                                    // repeated or lower values are not reported.
                                                    if (percent > m_PreviousPercent)
                                                        updateReaderPercent(percent);
                                                    dtContact = null;
                                                }
                                                catch (Exception ex)
                                                {
                                                    m_objLogger.Error(" --> readAllContact:Iterate in f_ThousandLevelDir file loop :  " + ex.Message);
                                                    m_objLogger.Error(ex.StackTrace.ToString());
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            m_objLogger.Error(" --> readAllContact:Iterate in f_MillionLevelDir file loop :  " + ex.Message);
                                            m_objLogger.Error(ex.StackTrace.ToString());
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_objLogger.Error(" --> readAllContact:Iterate in f_BillionLevelDir file loop :  " + ex.Message);
                                    m_objLogger.Error(ex.StackTrace.ToString());
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogger.Error(" --> readAllContact:Iterate in f_TrillionLevelDir file loop :  " + ex.Message);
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
    }
}
