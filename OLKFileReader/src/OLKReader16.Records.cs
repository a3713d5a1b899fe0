/*
 * Reads the binary record files of a mail store into ADO.NET tables and lookup maps, logging and
 * swallowing errors through m_objLogger. Each file begins with a fixed-offset header, then a table
 * of eight-byte descriptors (identifier, data type, size), then the values in descriptor order.
 * readOlk15File turns one file into a one-row DataTable, branching on data type into the
 * attachment, category and embedded-item decoders below. readAllCategories and readCategory fill
 * m_dicCategories, which readCategoriesForDataTable reads, so category names appear in item rows
 * only if categories were loaded first. getValueFromDataTableToHshTable stores folder rows in a
 * Hashtable that getFolderPath later walks upward, and it records m_parentFolderId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace OLKFileReader
{
    internal partial class OLKReader16 : IOLKReader, TORTEZA.Reader.Reader2.IReader2, TORTEZA.Reader.IReader
    {
        #region method
        /// <summary>
        /// This method will return folder path
        /// </summary>
        /// <param name="f_objHshTable"></param>
        /// <param name="p_strFolderId"></param>
        /// <returns></returns>
        private String getFolderPath(ref Hashtable f_objHshTable, string p_strFolderId)
        {
            // Builds the path by walking from the given folder to its ancestors, putting each
            // folder's name in front of the text built so far. A folder whose id is missing from
            // the table, a repeated id, or the markers "-2" and "-4" end the walk.
            string l_strFolderPath = string.Empty;
            HashSet<string> l_hsVisitedIds = new HashSet<string>();
            try
            {
                // The "-2" test runs before a lookup, so a starting id of "-2" yields an empty
                // string. The "-4" test runs on the parent id after a name has been added, so the
                // folder whose parent is "-4" is still part of the path.
                while (true)
                {
                    if (p_strFolderId == "-2")
                    {
                        break;
                    }

                    // An id missing from the table ends the walk, so the path may start partway
                    // down the tree; so does an id already walked (a folder that is its own
                    // ancestor).
                    if (f_objHshTable.ContainsKey(p_strFolderId) && l_hsVisitedIds.Add(p_strFolderId))
                    {
                        FolderObj l_objFolder = (FolderObj)f_objHshTable[p_strFolderId];
                        p_strFolderId = l_objFolder.ParentFolderId;
                        // Example: table holds id "10" (name "Inbox", parent "5") and id "5" (name
                        // "Mail", parent "-2"). Pass one gives "\Inbox" and moves to "5". Pass two
                        // gives "\Mail\Inbox" and moves to "-2". Pass three stops, so the result
                        // is "\Mail\Inbox".
                        l_strFolderPath = @"\" + l_objFolder.strFolderName + l_strFolderPath;
                    }
                    else
                        break;
                    if (p_strFolderId == "-4")
                        break;
                }
            }
            catch (Exception Ex)
            {
                // A failed cast of a table value to FolderObj lands here. The path built before
                // the failure is still returned, so callers may get a partial path rather than an
                // error.
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            return l_strFolderPath;
        }

        /// <summary>
        /// Copies the last row of a folder table into a new FolderObj and stores it in the
        /// Hashtable under its FolderId. This builds the map that getFolderPath walks.
        /// readOlk15File adds at most one row per table, so for its tables the last row is the only
        /// row.
        /// </summary>
        private void getValueFromDataTableToHshTable(ref DataTable f_objDataTable, ref Hashtable f_objHshTable)
        {

            try
            {
                FolderObj f_objFolder = new FolderObj();

                // An empty table makes the index -1. The resulting exception is caught by the
                // outer handler and nothing is stored.
                DataRow l_objRow = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];
                foreach (DataColumn l_dataColumn in l_objRow.Table.Columns)
                {
                    try
                    {
                        //Ignore null and blank values.
                        if (l_objRow[l_dataColumn.ColumnName] == DBNull.Value || l_objRow[l_dataColumn.ColumnName].ToString() == null ||
                            l_objRow[l_dataColumn.ColumnName].ToString() == string.Empty)
                        {
                            // DBNull and empty values are skipped, so the matching FolderObj field
                            // keeps whatever value FolderObj starts with.
                            continue;
                        }
                        // Columns with any other name are ignored. Only the four names below reach
                        // the FolderObj.
                        switch (l_dataColumn.ColumnName)
                        {
                            case "FolderName":
                                {
                                    f_objFolder.strFolderName = l_objRow[l_dataColumn.ColumnName].ToString();
                                    break;
                                }
                            case "ParentId":
                                {
                                    f_objFolder.ParentFolderId = l_objRow[l_dataColumn.ColumnName].ToString();
                                    break;
                                }
                            case "FolderType":
                                {
                                    f_objFolder.FolderType = l_objRow[l_dataColumn.ColumnName].ToString();

                                    break;
                                }
                            case "FolderId":
                                {
                                    f_objFolder.FolderId = l_objRow[l_dataColumn.ColumnName].ToString();
                                    break;
                                }
                        }
                    }
                    catch (Exception Ex)
                    {
                        m_objLogger.Error(Ex.Message);
                        m_objLogger.Error(Ex.StackTrace.ToString());
                    }
                }
                // A parent id of "-2" marks a top-level folder. If several rows qualify across
                // calls, m_parentFolderId keeps the FolderId of the last one processed.
                if (f_objFolder.ParentFolderId == "-2")
                    m_parentFolderId = f_objFolder.FolderId;
                // The indexer assignment replaces an existing entry with the same FolderId, so a
                // later duplicate wins instead of throwing as Hashtable.Add would.
                f_objHshTable[f_objFolder.FolderId] = f_objFolder;
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }

        }

        /// <summary>
        /// Loads every category file under m_strSrcFilePath into m_dicCategories, one readCategory
        /// call per file. It must run before item files are read for category names to be filled
        /// in.
        /// </summary>
        private void readAllCategories()
        {
            String[] arfilePaths = null;
            // ToArray forces the whole recursive enumeration before any file is read. An exception
            // during enumeration, such as a directory that cannot be listed, therefore stops all
            // category loading and is logged below.
            try
            {
                //Read all categories
                arfilePaths = Directory.EnumerateFiles(m_strSrcFilePath, "*.olk15Category", SearchOption.AllDirectories).Distinct().ToArray<string>();
                for (int j = 0; j < arfilePaths.Length; j++)
                {
                    // m_blStopScanning is checked only between files, so a file already being read
                    // is finished before the loop stops.
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    readCategory(arfilePaths[j]);
                }
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Reads one category file and, if it yields both an id and a name, maps the id to the name
        /// in m_dicCategories. It uses the same header and descriptor layout that readOlk15File
        /// uses.
        /// </summary>
        private void readCategory(string p_strFilePath)
        {
            FileStream l_objFileStream = null;
            BinaryReader l_objBr = null;
            DataTable l_objDataTable = null;
            ArrayList l_arrayListOfIdentifiers = null;
            l_arrayListOfIdentifiers = new ArrayList();
            int categoryId = -1;
            string categoryName = null;

            try
            {
                l_objFileStream = new FileStream(p_strFilePath, FileMode.Open, FileAccess.Read);

                //Binary reader initialization
                l_objBr = new BinaryReader(l_objFileStream);
                l_objDataTable = new DataTable();

                DataRow l_objRow = l_objDataTable.NewRow();

                // The record count and a size field sit at this fixed header offset as two Int32
                // values.
                l_objBr.BaseStream.Position = 0x28;

                RecordInfo l_Record;
                int i = 0;

                uint NoOfRecords = (uint)l_objBr.ReadInt32();
                uint l_headerBitStreamSize = (uint)l_objBr.ReadInt32();
                int HeaderEndPosition = (int)(l_objBr.BaseStream.Position);
                // Skipping four more bytes puts the descriptor table twelve bytes past the fixed
                // offset.
                l_objBr.BaseStream.Position += 4;

                //Read all identifier details
                for (int k = 0; k < NoOfRecords; k++)
                {
                    // Each descriptor takes eight bytes: one identifier byte, two skipped bytes,
                    // one data-type byte and an Int32 size. The values that follow are laid out in
                    // the same order as these descriptors.
                    l_Record = new RecordInfo();
                    //Identifier 
                    l_Record.Indentifier = l_objBr.ReadByte();
                    //To move next two bytes 
                    l_objBr.BaseStream.Position += 2;

                    l_Record.DataType = l_objBr.ReadByte();
                    l_Record.Size = l_objBr.ReadInt32();
                    // Inserting at index i, which grows by one each pass, appends, so list order
                    // matches the order of the values in the file.
                    l_arrayListOfIdentifiers.Insert(i++, l_Record);
                }
                // reading values from the stream
                for (int j = 0; j < l_arrayListOfIdentifiers.Count; j++)
                {
                    string str = string.Empty;
                    byte[] btArr = null;

                    // Values are read in descriptor order. Each case must leave the stream at the
                    // start of the next value, so every type that is not decoded is skipped by its
                    // stated Size.
                    RecordInfo l_RecInfo = (RecordInfo)l_arrayListOfIdentifiers[j];
                    switch (l_RecInfo.DataType)
                    {
                        // The Int32 is read as four bytes whatever Size says. Only identifier 0
                        // supplies the category id.
                        case 3:
                            {
                                try
                                {
                                    int value1 = l_objBr.ReadInt32();
                                    if (l_RecInfo.Indentifier == 0)
                                    {
                                        categoryId = value1;
                                    }
                                }
                                catch (Exception excp)
                                {
                                    m_objLogger.Error(excp.StackTrace);
                                }
                            }
                            break;
                        // Text values take Size bytes decoded as UTF-16. readRecordBytes shortens
                        // the read at end of file. Only identifier 0x35 supplies the category
                        // name.
                        case 31:
                            {
                                try
                                {
                                    btArr = readRecordBytes(l_objBr, l_RecInfo.Size);
                                    str = Encoding.Unicode.GetString(btArr, 0, btArr.Length);
                                    if (l_RecInfo.Indentifier == 0x35)
                                    {
                                        categoryName = str;
                                    }
                                }
                                catch (Exception excp)
                                {
                                    m_objLogger.Error(excp.StackTrace);
                                }
                            }
                            break;

                        default:
                            {
                                l_objBr.BaseStream.Position += l_RecInfo.Size; break;
                            }
                    }
                }

                // Both parts are required. If two files carry the same id, the file read later
                // replaces the name: id 3 "Work" followed by id 3 "Home" leaves "Home".
                if (!string.IsNullOrEmpty(categoryName) && categoryId != -1)
                {
                    m_dicCategories[categoryId] = categoryName;
                }
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                if (l_objFileStream != null)
                {
                    // Disposing the FileStream in finally releases the file handle whether parsing
                    // succeeded or threw.
                    l_objFileStream.Dispose();
                    l_objFileStream = null;
                }
            }
        }

        /// <summary>
        /// Appends the name of each category id found in m_dicCategories to the column, each name
        /// followed by ";". For ids {1, 5} mapped to "Red" and "Blue", a DBNull cell becomes
        /// "Red;Blue;". The concatenation turns DBNull into an empty string.
        /// </summary>
        private void readCategoriesForDataTable(Byte p_noOfRecords, int[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable p_objDataTable)
        {
            try
            {
                string catValue;
                // bt must hold at least p_noOfRecords entries. readOlk15File sizes the array to
                // exactly that count.
                for (Byte i = 0; i < p_noOfRecords; i++)
                {

                    // TryGetValue sets catValue to null when an id is unknown, so unknown ids add
                    // nothing to the cell.
                    m_dicCategories.TryGetValue(bt[i], out catValue);
                    if (!string.IsNullOrEmpty(catValue))
                        f_Row[f_strColumnName] = f_Row[f_strColumnName] + catValue + ";";
                }

            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Read Olk15File and convert it into Data Table.
        /// </summary>
        /// <param name="p_StringFilePath"></param>
        /// <returns>DataTable</returns>
        private DataTable readOlk15File(String p_StringFilePath)
        {
            FileStream l_objFileStream = null;
            BinaryReader l_objBr = null;
            DataTable l_objDataTable = null;
            ArrayList l_arrayListOfIdentifiers = null;
            try
            {
                // If the file cannot be opened, the exception comes before the DataTable is
                // created, and the method returns null.
                l_objFileStream = new FileStream(p_StringFilePath, FileMode.Open, FileAccess.Read);

                //Binary reader initialization
                l_objBr = new BinaryReader(l_objFileStream);
                l_objDataTable = new DataTable();

                // A single row collects every decoded value. Columns are added as needed and the
                // row is added to the table only after all records are read.
                DataRow l_objRow = l_objDataTable.NewRow();

                // The header and descriptor table have the same layout that readCategory reads.
                l_objBr.BaseStream.Position = 0x28;

                RecordInfo l_Record;
                int i = 0;
                l_arrayListOfIdentifiers = new ArrayList();
                uint NoOfRecords = (uint)l_objBr.ReadInt32();
                uint l_headerBitStreamSize = (uint)l_objBr.ReadInt32();
                int HeaderEndPosition = (int)(l_objBr.BaseStream.Position);
                l_objBr.BaseStream.Position += 4;

                //Read all identifier details
                for (int k = 0; k < NoOfRecords; k++)
                {
                    l_Record = new RecordInfo();
                    //Identifier 
                    l_Record.Indentifier = l_objBr.ReadByte();
                    //To move next two bytes 
                    l_objBr.BaseStream.Position += 2;

                    l_Record.DataType = l_objBr.ReadByte();
                    l_Record.Size = l_objBr.ReadInt32();
                    l_arrayListOfIdentifiers.Insert(i++, l_Record);
                }
                // reading values from the stream
                for (int j = 0; j < l_arrayListOfIdentifiers.Count; j++)
                {
                    string str = string.Empty;
                    byte[] btArr = null;

                    // The column map depends on the file kind. Descriptors whose identifier has no
                    // column name are skipped by Size and add nothing to the row.
                    RecordInfo l_RecInfo = (RecordInfo)l_arrayListOfIdentifiers[j];
                    string l_strColumnName = string.Empty;
                    // The file kind is decided by a substring test on the whole path, so
                    // ".olk15Folder" anywhere in the path picks the folder mapping.
                    if (p_StringFilePath.Contains(".olk15Folder"))
                        l_strColumnName = getColumnNameForFolder(l_RecInfo);
                    else
                        l_strColumnName = getColumnNameForEmail(l_RecInfo);

                    if (!string.IsNullOrEmpty(l_strColumnName))
                    {
                        switch (l_RecInfo.DataType)
                        {
                            //To read Int16 DataType
                            case 2:
                                {
                                    try
                                    {
                                        // Exactly two bytes are read regardless of Size, so the
                                        // stream stays aligned only when Size is 2. The value is
                                        // stored as text in an untyped column.
                                        Int16 l_iValue = l_objBr.ReadInt16();
                                        if (!l_objDataTable.Columns.Contains(l_strColumnName))
                                            l_objDataTable.Columns.Add(l_strColumnName);
                                        l_objRow[l_strColumnName] = l_iValue.ToString();
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            //To read Bool DataType
                            case 0xb:
                                {
                                    try
                                    {
                                        // One byte is read. Identifier 0x08 maps 0 to false and
                                        // anything else to true. Every other identifier is
                                        // inverted, so 0 becomes true and 1 becomes false.
                                        Int16 l_value = l_objBr.ReadByte();
                                        if (!l_objDataTable.Columns.Contains(l_strColumnName))
                                            l_objDataTable.Columns.Add(l_strColumnName, typeof(Boolean));
                                        if (l_RecInfo.Indentifier == 0x08)
                                        {
                                            if (l_value == 0)
                                                l_objRow[l_strColumnName] = false;
                                            else
                                                l_objRow[l_strColumnName] = true;
                                        }
                                        else
                                        {
                                            if (l_value == 0)
                                                l_objRow[l_strColumnName] = true;
                                            else
                                                l_objRow[l_strColumnName] = false;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            //To read Int 32 DataType
                            case 3:
                                {
                                    try
                                    {
                                        // Identifier 0x07 is read as a Size-byte block rather than
                                        // an Int32. getMessageSourceFolderAndFileName turns it
                                        // into "id,HEX" text, or null if the block is too short.
                                        if (l_RecInfo.Indentifier == 0x07)
                                        {
                                            byte[] l_btarr = readRecordBytes(l_objBr, l_RecInfo.Size);
                                            String l_recpid = getMessageSourceFolderAndFileName(l_btarr);
                                            if (!l_objDataTable.Columns.Contains(l_strColumnName))
                                                l_objDataTable.Columns.Add(l_strColumnName);
                                            l_objRow[l_strColumnName] = l_recpid;
                                        }
                                        else
                                        {
                                            // Other Int32 records read four bytes and are stored
                                            // as decimal text.
                                            int l_value = l_objBr.ReadInt32();

                                            if (!l_objDataTable.Columns.Contains(l_strColumnName))
                                            {
                                                l_objDataTable.Columns.Add(l_strColumnName);
                                            }
                                            l_objRow[l_strColumnName] = l_value.ToString();
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            case 31:
                                {
                                    try
                                    {
                                        // Text records take Size bytes decoded as UTF-16,
                                        // shortened at end of file by readRecordBytes.
                                        btArr = readRecordBytes(l_objBr, l_RecInfo.Size);
                                        str = Encoding.Unicode.GetString(btArr, 0, btArr.Length);
                                        if ((string.IsNullOrEmpty(str)) && p_StringFilePath.Contains(".olk15Folder"))
                                        {
                                            // Only in folder files does an empty name become
                                            // "Recovered Folder". An empty text value in an item
                                            // file is stored as empty.
                                            str = "Recovered Folder";
                                        }
                                        // Removes the "Placeholder_" prefix and everything from
                                        // the last '_' on. Example: "Placeholder_Inbox_12" becomes
                                        // "Inbox". If no '_' remains, only the prefix is removed.
                                        if (!string.IsNullOrEmpty(str) && str.Contains("Placeholder_"))
                                        {
                                            str = str.Replace("Placeholder_", "");
                                            if (str.LastIndexOf('_') >= 0)
                                                str = str.Substring(0, str.LastIndexOf('_'));
                                        }
                                        if (!l_objDataTable.Columns.Contains(l_strColumnName))
                                            l_objDataTable.Columns.Add(l_strColumnName);
                                        // FolderName values pass through
                                        // RemoveInvalidCharsFromFileName, so they contain no
                                        // invalid file-name characters and at most 250 characters.
                                        if (l_strColumnName.Equals("FolderName"))
                                            str = RemoveInvalidCharsFromFileName(str);
                                        l_objRow[l_strColumnName] = str;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            case 30:
                                {
                                    try
                                    {
                                        btArr = readRecordBytes(l_objBr, l_RecInfo.Size);
                                        // ASCII decoding turns each byte above 127 into '?'.
                                        str = Encoding.ASCII.GetString(btArr, 0, btArr.Length);
                                        if (!l_objDataTable.Columns.Contains(l_strColumnName))
                                            l_objDataTable.Columns.Add(l_strColumnName);
                                        l_objRow[l_strColumnName] = str;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            case 0x0D:
                                {
                                    try
                                    {
                                        btArr = readRecordBytes(l_objBr, l_RecInfo.Size);

                                        // Block records are routed by identifier: 0x21 and 0x05 go
                                        // to the attachment decoder, 0x80 to category ids, and
                                        // anything else to the embedded-item decoder.
                                        if (l_RecInfo.Indentifier == 0x21 || l_RecInfo.Indentifier == 0x05)
                                            readAttachmentProperty(btArr, ref l_objRow, l_strColumnName, ref l_objDataTable);
                                        else if (l_RecInfo.Indentifier == 0x80)
                                        {
                                            // categories

                                            Byte l_noOfRecords = (byte)(l_RecInfo.Size / 4);
                                            // Each four bytes of the block is one category id read
                                            // with BitConverter.ToInt32. Example: Size 12 gives
                                            // three ids at offsets 0, 4 and 8.
                                            int[] categories = new int[l_noOfRecords];
                                            for (int l_noOfValues = 0; l_noOfValues < l_noOfRecords; l_noOfValues++)
                                            {
                                                categories[l_noOfValues] = BitConverter.ToInt32(btArr, (l_noOfValues * 4));
                                            }
                                            if (!l_objDataTable.Columns.Contains(l_strColumnName))
                                                l_objDataTable.Columns.Add(l_strColumnName);
                                            // The resolved names are appended to the cell with ";"
                                            // separators, using the map filled by
                                            // readAllCategories.
                                            readCategoriesForDataTable(l_noOfRecords, categories, ref l_objRow, l_strColumnName, ref l_objDataTable);


                                        }
                                        else
                                        {
                                            if (!l_objDataTable.Columns.Contains(l_strColumnName))
                                                l_objDataTable.Columns.Add(l_strColumnName);
                                            // readEmbeededValue replaces the cell with the decoded
                                            // items joined by ";".
                                            readEmbeededValue(btArr, ref l_objRow, l_strColumnName);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            case 0x4d:
                                {
                                    try
                                    {
                                        btArr = readRecordBytes(l_objBr, l_RecInfo.Size);
                                        // The eight bytes are read as a double count of seconds
                                        // after UnixEpoch, so this picks the double overload of
                                        // FromUnixTime. Example: 3600.0 gives one hour after that
                                        // instant. ToLocalTime treats the unspecified-kind result
                                        // as UTC.
                                        DateTime l_dtime = FromUnixTime(BitConverter.ToDouble(btArr, 0));
                                        l_dtime = l_dtime.ToLocalTime();

                                        if (!l_objDataTable.Columns.Contains(l_strColumnName))
                                        {
                                            // Date columns are typed DateTime, unlike the text
                                            // columns, so they hold DateTime values rather than
                                            // strings.
                                            DataColumn l_objColumn = new DataColumn(l_strColumnName, typeof(DateTime));
                                            l_objDataTable.Columns.Add(l_objColumn);
                                        }

                                        l_objRow[l_strColumnName] = l_dtime;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            //To read Int 32 IP Address format
                            case 0x20:
                                {
                                    try
                                    {
                                        // Stepping back one byte means the four bytes read start
                                        // one byte before this value, leaving the stream three
                                        // bytes past the value's start.
                                        l_objBr.BaseStream.Position -= 1;
                                        uint IPAddrValue = ReverseBytes((uint)l_objBr.ReadInt32());
                                        if (!l_objDataTable.Columns.Contains(l_strColumnName))
                                            l_objDataTable.Columns.Add(l_strColumnName);
                                        l_objRow[l_strColumnName] = IPAddrValue.ToString();
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            default:
                                {
                                    // Unknown data types are skipped by their declared Size so the
                                    // next value stays aligned.
                                    l_objBr.BaseStream.Position += l_RecInfo.Size; break;
                                }
                        }
                    }
                    else
                        l_objBr.BaseStream.Position += l_RecInfo.Size;
                }



                // The row is added even if some cases failed and were silently ignored. An
                // exception outside those cases skips this line and leaves a table with columns
                // but no row.
                l_objDataTable.Rows.Add(l_objRow);

            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                if (l_objFileStream != null)
                {
                    l_objFileStream.Dispose();
                    l_objFileStream = null;
                }

                if (l_objBr != null)
                {
                    l_objBr = null;
                }
                if (l_arrayListOfIdentifiers != null)
                {
                    l_arrayListOfIdentifiers.Clear();
                    l_arrayListOfIdentifiers = null;
                }
            }
            // The result may be null if the file could not be opened, or may have no row if
            // parsing failed. Otherwise it holds exactly one row.
            return l_objDataTable;
        }

        /// <summary>
        /// Reads up to p_size bytes but never past the end of the stream. Example: Length 100,
        /// Position 90, p_size 20 reads 10 bytes.
        /// </summary>
        private static byte[] readRecordBytes(BinaryReader p_objReader, long p_size)
        {
            long l_remaining = Math.Max(p_objReader.BaseStream.Length - p_objReader.BaseStream.Position, 0L);
            return p_objReader.ReadBytes((int)Math.Min(p_size, l_remaining));
        }

        /// <summary>
        /// Replaces each character returned by Path.GetInvalidFileNameChars with '_' and keeps at
        /// most the first 250 characters. Example: "a/b" becomes "a_b".
        /// </summary>
        internal static string RemoveInvalidCharsFromFileName(String filename)
        {
            String invalidRemovedFileName = filename;
            foreach (Char invalidChar in Path.GetInvalidFileNameChars())
            {
                invalidRemovedFileName = invalidRemovedFileName.Replace(invalidChar, '_');
            }
            if (invalidRemovedFileName.Length > 250)
            {
                invalidRemovedFileName = invalidRemovedFileName.Substring(0, 250);
            }
            return invalidRemovedFileName;
        }

        /// <summary>
        /// Formats the value as hex, parses it back through ParseHexString_toticks, and adds the
        /// result as milliseconds to the UTC epoch built below.
        /// </summary>
        internal DateTime FromUnixTime(long unixTime)
        {
            DateTime EpocTime = DateTime.MinValue;
            try
            {
                string str = unixTime.ToString("x");
                // The hex round trip returns the same number, so the only change is the fixed
                // amount subtracted in ParseHexString_toticks.
                long ticks = ParseHexString_toticks(str);
                DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // If the millisecond count is out of range, AddMilliseconds throws; the error is
                // logged and DateTime.MinValue is returned.
                EpocTime = epoch.AddMilliseconds(ticks);
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            return EpocTime;
        }

        /// <summary>
        /// A fixed reference instant with unspecified kind. FromUnixTime(double) and ToUnixTime
        /// both measure seconds from it.
        /// </summary>
        static DateTime UnixEpoch { get { return new DateTime(2001, 1, 1); } }

        /// <summary>
        /// Adds the seconds to UnixEpoch. Negative values give earlier instants. Example: 86400.0
        /// gives one day after UnixEpoch.
        /// </summary>
        public static DateTime FromUnixTime(double unixTime)
        {
            return UnixEpoch.AddSeconds(unixTime);
        }

        /// <summary>
        /// The inverse of FromUnixTime(double). For the same kind of input,
        /// ToUnixTime(FromUnixTime(s)) equals s up to floating-point rounding.
        /// </summary>
        public static double ToUnixTime(DateTime dateTime)
        {
            return (dateTime - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// Removes every 'x', parses the rest as hex and subtracts a fixed amount. A parse failure
        /// leaves num at 0, so the result is just that negative amount.
        /// </summary>
        public static long ParseHexString_toticks(string hexNumber)
        {
            hexNumber = hexNumber.Replace("x", string.Empty);
            long num = 0L;
            long.TryParse(hexNumber, System.Globalization.NumberStyles.HexNumber, null, out num);
            num = num - 2082801600;
            return num;
        }

        /// <summary>
        /// Turns a block into "folderId,HEX". Bytes 1 to 4 go through ReverseBytes to give the id,
        /// and the 16 bytes starting at offset 4 become the hex part, so byte 4 is used by both.
        /// </summary>
        private string getMessageSourceFolderAndFileName(byte[] p_byte)
        {
            MemoryStream l_objMemoryStream = null;
            BinaryReader l_objBinaryReader = null;
            String l_strFolderGuid = null;
            try
            {
                l_objMemoryStream = new MemoryStream(p_byte);
                l_objBinaryReader = new BinaryReader(l_objMemoryStream);
                //To move next 1 bytes      
                l_objBinaryReader.BaseStream.Position += 1;

                uint l_folderID = ReverseBytes((uint)l_objBinaryReader.ReadInt32());
                // After reading four bytes at offset 1 the stream is at 5. Stepping back one puts
                // it at offset 4 for the 16-byte read.
                l_objBinaryReader.BaseStream.Position -= 1;

                byte[] l_btArr = l_objBinaryReader.ReadBytes(16);

                // BitConverter.ToString gives uppercase pairs joined by '-'. Removing the dashes
                // leaves 32 hex digits for 16 bytes, or fewer if the block is short.
                string l_strGuidHex = BitConverter.ToString(l_btArr).Replace("-", "");
                l_strFolderGuid = l_folderID + "," + l_strGuidHex;
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            // Stays null when the block is shorter than five bytes, because ReadInt32 throws and
            // the exception is only logged.
            return l_strFolderGuid;
        }

        //reverse 8 bytes 
        public Int64 ReverseBytes(Byte[] p_byteValue)
        {
            // Copies the bytes in reverse order and reads an Int64 from the first eight of the
            // copy. On a little-endian machine {0,0,0,0,0,0,0,1} therefore gives 1.
            Int64 retValue = 0;
            byte[] arrValue = null;
            try
            {
                int j = 0;
                //Creating a new byte array to get the reverse value
                arrValue = new Byte[p_byteValue.Length];
                for (int i = p_byteValue.Length - 1; i >= 0; i--)
                {
                    arrValue[j] = p_byteValue[i];
                    j++;
                }
                // Fewer than eight bytes, or a null array, throws. The exception is logged and 0
                // is returned. With more than eight bytes, only the last eight of the input
                // matter.
                retValue = BitConverter.ToInt64(arrValue, 0);
                arrValue = null;
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            return retValue;
        }


        /// <summary>
        /// Returns a reversed copy of the input. An empty input gives an empty array, and a null
        /// input is logged and gives null.
        /// </summary>
        public byte[] ReverseBytesArray(Byte[] p_byteValue)
        {
            byte[] arrValue = null;
            try
            {
                int j = 0;
                //Creating a new byte array to get the reverse value
                arrValue = new Byte[p_byteValue.Length];
                for (int i = p_byteValue.Length - 1; i >= 0; i--)
                {
                    arrValue[j] = p_byteValue[i];
                    j++;
                }
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            return arrValue;
        }


        /// <summary>
        /// Decodes an attachment block laid out as an Int32 count, then one Int16 size per
        /// attachment, then the attachment bodies in the same order. Example: count 2 with sizes 40
        /// and 60 puts the bodies at offsets 8 to 47 and 48 to 107.
        /// </summary>
        private void readAttachmentProperty(byte[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable p_objDataTable)
        {
            byte[] btArrAtt = null;
            List<UInt32> l_arrLstSize = null;
            MemoryStream l_objMemoryStreamForBasicDetails = null;
            BinaryReader l_objBinReaderForBasicDtls = null;
            bool l_blSingleAtt = false;
            ArrayList l_arrayListOfAttachmentSubIdentifiers = null;
            try
            {
                l_objMemoryStreamForBasicDetails = new MemoryStream(bt);
                l_objBinReaderForBasicDtls = new BinaryReader(l_objMemoryStreamForBasicDetails);
                if (!p_objDataTable.Columns.Contains("AttachmentCount"))
                    p_objDataTable.Columns.Add("AttachmentCount");

                l_arrLstSize = new List<UInt32>();
                // The raw count goes into the untyped AttachmentCount column, which converts it to
                // text.
                UInt32 l_uiNoOfAttachments = (UInt32)l_objBinReaderForBasicDtls.ReadInt32();
                f_Row["AttachmentCount"] = l_uiNoOfAttachments;
                for (int i = 0; i < (l_uiNoOfAttachments); i++)
                {

                    // Casting through UInt16 keeps sizes above 32767 as positive values.
                    UInt16 l_uiSize = (UInt16)l_objBinReaderForBasicDtls.ReadInt16();
                    l_arrLstSize.Add(l_uiSize);
                }

                for (int j = 0; j < (l_arrLstSize.Count); j++)
                {

                    btArrAtt = new byte[l_arrLstSize[j]];
                    var position = l_objBinReaderForBasicDtls.BaseStream.Position;
                    // A body that runs past the end of the block makes Array.Copy throw. The outer
                    // handler logs it and the remaining attachments are not read.
                    Array.Copy(bt, position, btArrAtt, 0, l_arrLstSize[j]);
                    // Each attachment appends its values to the same row, so all attachments of
                    // one item share one cell per column.
                    processAttachment(btArrAtt, ref f_Row, l_blSingleAtt, ref p_objDataTable);
                    l_objBinReaderForBasicDtls.BaseStream.Position += l_arrLstSize[j];
                }

            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                if (l_objMemoryStreamForBasicDetails != null)
                {
                    l_objMemoryStreamForBasicDetails.Dispose();
                    l_objMemoryStreamForBasicDetails = null;
                }
                if (l_objBinReaderForBasicDtls != null)
                    l_objBinReaderForBasicDtls = null;
                btArrAtt = null;
                if (l_arrayListOfAttachmentSubIdentifiers != null)
                {
                    l_arrayListOfAttachmentSubIdentifiers.Clear();
                    l_arrayListOfAttachmentSubIdentifiers = null;
                }
            }
        }

        /// <summary>
        /// Decodes one attachment body: an Int32 descriptor count, an Int32 that is read but not
        /// used here, two skipped bytes, eight-byte descriptors, two more skipped bytes, then the
        /// values in descriptor order.
        /// </summary>
        private void processAttachment(byte[] btArr, ref DataRow p_Row, bool p_SingleAtt, ref DataTable p_objDataTable)
        {
            MemoryStream l_objMemoryStreamForAttBasicDetails = null;
            BinaryReader l_objBinReaderForAttBasicDtls = null;
            ArrayList l_arrayListOfAttachmentSubIdentifiers = null;
            int k = 0;
            string colName = string.Empty;

            try
            {
                l_objMemoryStreamForAttBasicDetails = new MemoryStream(btArr);
                l_objBinReaderForAttBasicDtls = new BinaryReader(l_objMemoryStreamForAttBasicDetails);
                UInt32 dwHeaderSize = (UInt32)l_objBinReaderForAttBasicDtls.ReadInt32();
                UInt32 BitStreamSize = (UInt32)l_objBinReaderForAttBasicDtls.ReadInt32();
                l_objBinReaderForAttBasicDtls.BaseStream.Position += 2;
                // Only the low 16 bits of the count set the list's initial capacity. The loop
                // below still runs the full count.
                ushort identCount = (ushort)dwHeaderSize;
                l_arrayListOfAttachmentSubIdentifiers = new ArrayList(identCount);
                RecordInfo l_objRecInfo;

                // Each descriptor is two skipped bytes, an identifier, two skipped bytes, a data
                // type and an Int16 size read through UInt16.
                for (int i = 0; i < dwHeaderSize; i++)
                {
                    l_objRecInfo = new RecordInfo();
                    l_objBinReaderForAttBasicDtls.BaseStream.Position += 2;
                    l_objRecInfo.Indentifier = l_objBinReaderForAttBasicDtls.ReadByte();
                    l_objBinReaderForAttBasicDtls.BaseStream.Position += 2;
                    l_objRecInfo.DataType = l_objBinReaderForAttBasicDtls.ReadByte();
                    l_objRecInfo.Size = (UInt16)l_objBinReaderForAttBasicDtls.ReadInt16();
                    l_arrayListOfAttachmentSubIdentifiers.Insert(k++, l_objRecInfo);
                }
                l_objBinReaderForAttBasicDtls.BaseStream.Position += 2;

                for (int j = 0; j < l_arrayListOfAttachmentSubIdentifiers.Count; j++)
                {
                    string str = string.Empty;
                    string strResult = string.Empty;
                    byte[] btArrValue = null;
                    RecordInfo l_RecInfo = (RecordInfo)l_arrayListOfAttachmentSubIdentifiers[j];
                    // getAttColumnName chooses the column. Descriptors without a column name are
                    // skipped by Size.
                    string l_strColumnName = getAttColumnName(l_RecInfo);

                    if (!string.IsNullOrEmpty(l_strColumnName))
                    {
                        switch (l_RecInfo.DataType)
                        {
                            case 0x1F:
                                {
                                    try
                                    {
                                        // ReadBytes returns fewer bytes at end of stream instead
                                        // of throwing, so a short last value decodes as shorter
                                        // text.
                                        btArrValue = l_objBinReaderForAttBasicDtls.ReadBytes(l_RecInfo.Size);
                                        str = Encoding.Unicode.GetString(btArrValue, 0, btArrValue.Length);

                                        if (!p_objDataTable.Columns.Contains(l_strColumnName))
                                            p_objDataTable.Columns.Add(l_strColumnName);

                                        string l_strPrevValue = p_Row[l_strColumnName].ToString();
                                        // Values accumulate with ";". Over two attachments, a
                                        // DBNull cell becomes ";a.txt" and then ";a.txt;b.pdf",
                                        // with a leading separator.
                                        p_Row[l_strColumnName] = l_strPrevValue + ";" + str;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            case 0x14:
                                {
                                    try
                                    {
                                        // Only identifier 0x2c in this type is decoded, as
                                        // "id,HEX" text through getMessageSourceFolderAndFileName.
                                        // Other identifiers of the type are skipped by Size.
                                        if (l_RecInfo.Indentifier == 0x2c)
                                        {
                                            byte[] l_btarr = l_objBinReaderForAttBasicDtls.ReadBytes(l_RecInfo.Size);
                                            String l_recpid = getMessageSourceFolderAndFileName(l_btarr);

                                            if (!p_objDataTable.Columns.Contains(l_strColumnName))
                                                p_objDataTable.Columns.Add(l_strColumnName);
                                            string l_strPrevValue = p_Row[l_strColumnName].ToString();
                                            p_Row[l_strColumnName] = l_strPrevValue + ";" + l_recpid;
                                        }
                                        else
                                            l_objBinReaderForAttBasicDtls.BaseStream.Position += l_RecInfo.Size;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            case 0x1E:
                                {
                                    try
                                    {
                                        btArrValue = l_objBinReaderForAttBasicDtls.ReadBytes(l_RecInfo.Size);

                                        str = Encoding.ASCII.GetString(btArrValue, 0, btArrValue.Length);

                                        if (!p_objDataTable.Columns.Contains(l_strColumnName))
                                            p_objDataTable.Columns.Add(l_strColumnName);
                                        string l_strPrevValue = p_Row[l_strColumnName].ToString();
                                        // ASCII values use "," as their separator, unlike the ";"
                                        // used by the other cases in this method.
                                        p_Row[l_strColumnName] = l_strPrevValue + "," + str;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            case 3:
                                {
                                    try
                                    {
                                        // Four bytes are read regardless of Size, and the value is
                                        // appended as decimal text.
                                        String l_value = l_objBinReaderForAttBasicDtls.ReadInt32().ToString();

                                        if (!p_objDataTable.Columns.Contains(l_strColumnName))
                                            p_objDataTable.Columns.Add(l_strColumnName);
                                        string l_strPrevValue = p_Row[l_strColumnName].ToString();
                                        p_Row[l_strColumnName] = l_strPrevValue + ";" + l_value;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;
                            default:
                                {
                                    // Unhandled types are skipped by Size so the following values
                                    // stay aligned.
                                    l_objBinReaderForAttBasicDtls.BaseStream.Position += l_RecInfo.Size; break;
                                }
                        }
                    }
                    else
                        l_objBinReaderForAttBasicDtls.BaseStream.Position += l_RecInfo.Size;
                }

            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                if (l_objMemoryStreamForAttBasicDetails != null)
                {
                    l_objMemoryStreamForAttBasicDetails.Dispose();
                    l_objMemoryStreamForAttBasicDetails = null;
                }
                if (l_objBinReaderForAttBasicDtls != null)
                    l_objBinReaderForAttBasicDtls = null;

                if (l_arrayListOfAttachmentSubIdentifiers != null)
                {
                    l_arrayListOfAttachmentSubIdentifiers.Clear();
                    l_arrayListOfAttachmentSubIdentifiers = null;
                }
            }
        }

        /// <summary>
        /// Reads eight-byte descriptors starting at offset 14: data type, identifier, two skipped
        /// bytes, a size passed through ReverseBytes, and two more skipped bytes.
        /// </summary>
        private ArrayList getListOfAttachmentProperty(byte[] btArrAtt, UInt32 p_HeaderSize)
        {
            ArrayList l_arrayListOfAttachmentSubIdentifiers = null;
            MemoryStream l_objMemoryStreamForAttribute = null;
            BinaryReader l_objBinReaderForAttribute = null;
            RecordInfo l_objRecInfo;
            int k = 0;
            try
            {
                l_objMemoryStreamForAttribute = new MemoryStream(btArrAtt);
                l_objBinReaderForAttribute = new BinaryReader(l_objMemoryStreamForAttribute);
                // The first descriptor starts at offset 14.
                l_objBinReaderForAttribute.BaseStream.Position += 14;
                l_arrayListOfAttachmentSubIdentifiers = new ArrayList();
                do
                {
                    l_objRecInfo = new RecordInfo();
                    // In this table the data type comes before the identifier, the reverse of the
                    // order in the file-level descriptor table.
                    l_objRecInfo.DataType = l_objBinReaderForAttribute.ReadByte();
                    l_objRecInfo.Indentifier = l_objBinReaderForAttribute.ReadByte();
                    l_objBinReaderForAttribute.BaseStream.Position += 2;
                    Int16 uiRecSize = l_objBinReaderForAttribute.ReadInt16();
                    l_objRecInfo.Size = ReverseBytes((UInt16)uiRecSize);
                    //    Add Identifier in list

                    l_arrayListOfAttachmentSubIdentifiers.Insert(k++, l_objRecInfo);
                    // The position grows by eight from 14, so the loop ends cleanly only when
                    // p_HeaderSize equals 14 plus a multiple of 8, with at least one descriptor.
                    // Otherwise reading reaches the end, the end-of-stream error is logged, and
                    // the list built so far is returned.
                    l_objBinReaderForAttribute.BaseStream.Position += 2;
                } while (l_objBinReaderForAttribute.BaseStream.Position != p_HeaderSize);
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                if (l_objMemoryStreamForAttribute != null)
                {
                    l_objMemoryStreamForAttribute.Dispose();
                    l_objMemoryStreamForAttribute = null;
                }
                if (l_objBinReaderForAttribute != null)
                {
                    l_objBinReaderForAttribute = null;
                }
            }
            return l_arrayListOfAttachmentSubIdentifiers;
        }

        /// <summary>
        /// Decodes a block whose count and sizes pass through ReverseBytes. Entry 0 is skipped and
        /// every later entry goes to readSingleAttachment.
        /// </summary>
        private void processAttachment(byte[] btArr, ref DataRow f_Row, ref DataTable p_objDataTable)
        {
            MemoryStream l_objMemoryStreamForAttSize = null;
            BinaryReader l_objBinReaderForAttSize = null;
            List<UInt16> l_lst_uiSizeOfAttachments = null;
            byte[] btArrAtt = null;
            string colName = string.Empty;
            try
            {
                l_objMemoryStreamForAttSize = new MemoryStream(btArr);
                l_objBinReaderForAttSize = new BinaryReader(l_objMemoryStreamForAttSize);
                UInt32 l_uiAttCount_Actual = ReverseBytes((UInt32)l_objBinReaderForAttSize.ReadInt32());

                if (!p_objDataTable.Columns.Contains("AttachmentCount"))
                    p_objDataTable.Columns.Add("AttachmentCount");
                // The stored count excludes the skipped first entry. Example: count 3 with sizes
                // 10, 30 and 20 skips offsets 10 to 19, reads bodies at 20 to 49 and 50 to 69, and
                // stores 2.
                f_Row["AttachmentCount"] = l_uiAttCount_Actual - 1;

                // The initial capacity is capped at half the block length, because each size takes
                // two bytes. A large count from bad data therefore cannot allocate a large list up
                // front, and the loop still throws at the end of the block.
                l_lst_uiSizeOfAttachments = new List<UInt16>((Int32)Math.Min(l_uiAttCount_Actual, (UInt32)(btArr.Length / 2)));

                //collecting Size of each attachment header
                for (int i = 0; i < l_uiAttCount_Actual; i++)
                {
                    UInt16 Inter_uiSizeOfAttachment = ReverseBytes((UInt16)l_objBinReaderForAttSize.ReadInt16());
                    l_lst_uiSizeOfAttachments.Add(Inter_uiSizeOfAttachment);
                }

                for (int i = 0; i < l_lst_uiSizeOfAttachments.Count; i++)
                {
                    // The first entry is skipped by its size. Only later entries are decoded.
                    if (i == 0)
                    {
                        l_objBinReaderForAttSize.BaseStream.Position += l_lst_uiSizeOfAttachments[i];
                        continue;
                    }

                    btArrAtt = new byte[l_lst_uiSizeOfAttachments[i]];
                    Array.Copy(btArr, l_objBinReaderForAttSize.BaseStream.Position, btArrAtt, 0L, l_lst_uiSizeOfAttachments[i]);
                    l_objBinReaderForAttSize.BaseStream.Position += l_lst_uiSizeOfAttachments[i];
                    readSingleAttachment(btArrAtt, ref f_Row, ref p_objDataTable);

                }

            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                if (l_objMemoryStreamForAttSize != null)
                {
                    l_objMemoryStreamForAttSize.Dispose();
                    l_objMemoryStreamForAttSize = null;
                }
                if (l_objBinReaderForAttSize != null)
                {
                    l_objBinReaderForAttSize = null;
                }
            }
        }

        /// <summary>
        /// Decodes one attachment entry: a descriptor count through ReverseBytes, twelve skipped
        /// bytes, eight-byte descriptors, then the values. Text values are appended to the row with
        /// ",".
        /// </summary>
        private void readSingleAttachment(byte[] btArr, ref DataRow f_Row, ref DataTable p_objDataTable)
        {
            MemoryStream l_objMemoryStreamForAttBasicDetails = null;
            BinaryReader l_objBinReaderForAttBasicDtls = null;
            ArrayList l_arrayListOfAttachmentSubIdentifiers = null;
            int k = 0;
            int countFilePath = 0;

            try
            {
                l_objMemoryStreamForAttBasicDetails = new MemoryStream(btArr);
                l_objBinReaderForAttBasicDtls = new BinaryReader(l_objMemoryStreamForAttBasicDetails);
                UInt16 l_actualSize = ReverseBytes((UInt16)l_objBinReaderForAttBasicDtls.ReadInt16());

                l_arrayListOfAttachmentSubIdentifiers = new ArrayList(l_actualSize);
                // With the two-byte count and these twelve bytes, the descriptor table starts at
                // offset 14, as in getListOfAttachmentProperty.
                l_objBinReaderForAttBasicDtls.BaseStream.Position += 12;
                RecordInfo l_objRecInfo;
                for (int i = 0; i < l_actualSize; i++)
                {
                    l_objRecInfo = new RecordInfo();
                    l_objRecInfo.DataType = l_objBinReaderForAttBasicDtls.ReadByte();
                    l_objRecInfo.Indentifier = l_objBinReaderForAttBasicDtls.ReadByte();
                    l_objBinReaderForAttBasicDtls.BaseStream.Position += 2;
                    l_objRecInfo.Size = ReverseBytes((UInt16)l_objBinReaderForAttBasicDtls.ReadInt16());
                    l_objBinReaderForAttBasicDtls.BaseStream.Position += 2;
                    l_arrayListOfAttachmentSubIdentifiers.Insert(k++, l_objRecInfo);
                }

                // Values start two bytes before the end of the descriptor table. With n
                // descriptors that is offset 12 + 8n.
                l_objBinReaderForAttBasicDtls.BaseStream.Position -= 2;
                for (int j = 0; j < l_arrayListOfAttachmentSubIdentifiers.Count; j++)
                {
                    string str = string.Empty;

                    string strResult = string.Empty;
                    byte[] btArr1 = null;
                    RecordInfo l_RecInfo = (RecordInfo)l_arrayListOfAttachmentSubIdentifiers[j];
                    string l_strColumnName = getAttColumnName(l_RecInfo);

                    if (!string.IsNullOrEmpty(l_strColumnName))
                    {
                        switch (l_RecInfo.DataType)
                        {
                            case 0x1F:
                                {
                                    try
                                    {
                                        // Only the first Unicode value in the entry is preceded by
                                        // one skipped byte. countFilePath makes sure the skip
                                        // happens only once.
                                        if (countFilePath == 0)
                                        {
                                            l_objBinReaderForAttBasicDtls.BaseStream.Position += 1;
                                            countFilePath++;
                                        }
                                        btArr1 = l_objBinReaderForAttBasicDtls.ReadBytes(l_RecInfo.Size);
                                        str = Encoding.Unicode.GetString(btArr1, 0, btArr1.Length);

                                        if (!p_objDataTable.Columns.Contains(l_strColumnName))
                                            p_objDataTable.Columns.Add(l_strColumnName);

                                        string l_strPrevValue = f_Row[l_strColumnName].ToString();
                                        // Over several attachments the cell becomes
                                        // ",first,second": each value gets a leading ",", the
                                        // DBNull start included.
                                        f_Row[l_strColumnName] = l_strPrevValue + "," + str;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;
                            case 0x1E:
                                {
                                    try
                                    {
                                        btArr1 = l_objBinReaderForAttBasicDtls.ReadBytes(l_RecInfo.Size);

                                        str = Encoding.ASCII.GetString(btArr1, 0, btArr1.Length);

                                        if (!p_objDataTable.Columns.Contains(l_strColumnName))
                                            p_objDataTable.Columns.Add(l_strColumnName);
                                        string l_strPrevValue = f_Row[l_strColumnName].ToString();
                                        f_Row[l_strColumnName] = l_strPrevValue + "," + str;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                break;

                            default:
                                {
                                    // Unhandled types are skipped by Size so the following values
                                    // stay aligned.
                                    l_objBinReaderForAttBasicDtls.BaseStream.Position += l_RecInfo.Size; break;
                                }
                        }
                    }
                    else
                        l_objBinReaderForAttBasicDtls.BaseStream.Position += l_RecInfo.Size;
                }
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                if (l_objMemoryStreamForAttBasicDetails != null)
                {
                    l_objMemoryStreamForAttBasicDetails.Dispose();
                    l_objMemoryStreamForAttBasicDetails = null;
                }
                if (l_objBinReaderForAttBasicDtls != null)
                    l_objBinReaderForAttBasicDtls = null;
                if (l_arrayListOfAttachmentSubIdentifiers != null)
                {
                    l_arrayListOfAttachmentSubIdentifiers.Clear();
                    l_arrayListOfAttachmentSubIdentifiers = null;
                }
            }
        }

        /// <summary>
        /// Decodes embedded items: an Int32 count, one skipped byte, then an Int16 size and that
        /// many bytes per item. Example: count 2 with sizes 5 and 7 puts the items at offsets 7 to
        /// 11 and 14 to 20.
        /// </summary>
        private void readEmbeededValue(Byte[] bt, ref DataRow f_Row, String p_colName)
        {
            MemoryStream l_objMemoryStreamForEmbedEmails = null;
            BinaryReader l_objBinReaderForEmail = null;
            byte[] l_objEmbebedEmail = null;
            string l_strEmailValues = string.Empty;
            try
            {
                l_objMemoryStreamForEmbedEmails = new MemoryStream(bt);
                l_objBinReaderForEmail = new BinaryReader(l_objMemoryStreamForEmbedEmails);
                int l_noOfEmbeddedEmails = l_objBinReaderForEmail.ReadInt32();
                //To skip the blank byte
                l_objBinReaderForEmail.BaseStream.Position += 1;
                for (int emailCnt = 0; emailCnt < l_noOfEmbeddedEmails; emailCnt++)
                {
                    Int16 l_emailSize = l_objBinReaderForEmail.ReadInt16();
                    l_objEmbebedEmail = new byte[l_emailSize];
                    Array.Copy(bt, l_objBinReaderForEmail.BaseStream.Position, l_objEmbebedEmail, 0L, l_emailSize);
                    l_objBinReaderForEmail.BaseStream.Position += l_emailSize;
                    // readSingleItem turns each item into text, and the results are joined with a
                    // trailing ";", such as "r1;r2;".
                    l_strEmailValues = l_strEmailValues + readSingleItem(l_objEmbebedEmail) + ";";
                    l_objEmbebedEmail = null;
                }
                // The cell is set only after every item is read, replacing its earlier value. If
                // any item fails, the exception skips this line and the cell is left unchanged.
                f_Row[p_colName] = l_strEmailValues;
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                if (l_objMemoryStreamForEmbedEmails != null)
                {
                    l_objMemoryStreamForEmbedEmails.Dispose();
                    l_objMemoryStreamForEmbedEmails = null;
                }
                if (l_objBinReaderForEmail != null)
                {
                    l_objBinReaderForEmail = null;
                }
                if (l_objEmbebedEmail != null)
                    l_objEmbebedEmail = null;
            }
        }
        #endregion
    }
}
