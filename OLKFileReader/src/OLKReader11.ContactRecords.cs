/*
 * Reads one contact file into a ContactsItem in two stages. readOlk14Contact opens the file, reads
 * a table of record descriptors (type byte, identifier byte, 4-byte size) from a fixed header, and
 * then walks the value area in descriptor order. It decodes each value by its type into a lazily
 * created column of a single DataRow, which it adds to a new DataTable at the end.
 * readDataTableForContact then takes the last row of such a table and copies each non-empty column
 * whose name it knows onto the ContactsItem. Photo and category records go to helpers that write
 * into the same row and table, which are passed by ref. Failures are caught, and most are logged
 * through m_objLogger, so callers get partial data or null instead of exceptions.
 */
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using log4net;
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Data.OleDb;
using System.Globalization;
using System.IO;


namespace OLKFileReader
{
    public partial class OLKReader11 : IOLKReader
    {
        /// <summary>
        /// readDataTableForContact method to extract the data 
        /// </summary>
        /// <param name="f_objDataTable">DataTable object to store the Binary data of .olk14Contact file</param>
        /// <param name="ObjContact">ContactsItem object to store the Contact Items</param>

        private void readDataTableForContact(DataTable f_objDataTable, ref ContactsItem ObjContact) // To Read the Data From the  Data Table of .olk14Contact and store it into the ContactItem for Single Contact.
        {
            // The outer catch covers a null table or one with no rows. In those cases Rows throws,
            // or Rows[Count - 1] indexes -1; the error is logged and ObjContact is left unchanged.
            try
            {
                DataRow _objRow;
                // Only the last row is read. readOlk14Contact adds a single row, so for its output
                // this is that row.
                _objRow = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];
                foreach (DataColumn _objColumn in _objRow.Table.Columns)
                {
                    // The per-column try lets one failing assignment be logged without stopping
                    // the remaining columns.
                    try
                    {

                        // DBNull and empty values are skipped, so the matching property keeps
                        // whatever value it already had and is not overwritten with an empty
                        // string. Every value is copied with ToString, so numeric columns arrive
                        // as decimal text.
                        if (_objRow[_objColumn.ColumnName] != DBNull.Value && _objRow[_objColumn.ColumnName].ToString() != null && _objRow[_objColumn.ColumnName].ToString() != String.Empty)
                            switch (_objColumn.ColumnName.ToString())
                            {
                                // Column names must match these literals exactly, because a switch
                                // on a string is ordinal and case-sensitive. The names come from
                                // getColumnNameForContact during readOlk14Contact.
                                case "FirstName":
                                    ObjContact.FirstName = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Age":
                                    ObjContact.Age = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Anniversary":
                                    ObjContact.Anniversary = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "AssistantTelephoneNumber":
                                    ObjContact.AssistantTelephoneNumber = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "AstrologicalSign":
                                    ObjContact.AstrologicalSign = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Birthday":
                                    ObjContact.Birthday = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "BloodType":
                                    ObjContact.BloodType = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Business2TelephoneNumber":
                                    ObjContact.Business2TelephoneNumber = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "BusinessAddressCity":
                                    ObjContact.BusinessAddressCity = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "BusinessAddressCountry":
                                    ObjContact.BusinessAddressCountry = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "BusinessAddressPostalCode":
                                    ObjContact.BusinessAddressPostalCode = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "BusinessAddressState":
                                    ObjContact.BusinessAddressState = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "BusinessAddressStreet":
                                    ObjContact.BusinessAddressStreet = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "BusinessFaxNumber":
                                    ObjContact.BusinessFaxNumber = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "BusinessTelephoneNumber":
                                    ObjContact.BusinessTelephoneNumber = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Categories":
                                    ObjContact.Categories = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Children":
                                    ObjContact.Children = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "CompanyName":
                                    ObjContact.CompanyName = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "ContactNotesBody":
                                    ObjContact.ContactNotesBody = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "ItemId":
                                    ObjContact.ItemId = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "ParentId":
                                    ObjContact.ParentId = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Custom1":
                                    ObjContact.Custom1 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Custom2":
                                    ObjContact.Custom2 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Custom3":
                                    ObjContact.Custom3 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Custom4":
                                    ObjContact.Custom4 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Custom5":
                                    ObjContact.Custom5 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Custom6":
                                    ObjContact.Custom6 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Custom7":
                                    ObjContact.Custom7 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Custom8":
                                    ObjContact.Custom8 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Date1":
                                    ObjContact.Date1 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Date2":
                                    ObjContact.Date2 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Department":
                                    ObjContact.Department = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Home2TelephoneNumber":
                                    ObjContact.Home2TelephoneNumber = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "HomeAddressCity":
                                    ObjContact.HomeAddressCity = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "HomeAddressCountry":
                                    ObjContact.HomeAddressCountry = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "HomeAddressPostalCode":
                                    ObjContact.HomeAddressPostalCode = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "HomeAddressState":
                                    ObjContact.HomeAddressState = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "HomeAddressStreet":
                                    ObjContact.HomeAddressStreet = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "HomeEmail":
                                    ObjContact.HomeEmail = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "HomeFaxNumber":
                                    ObjContact.HomeFaxNumber = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "HomeTelephoneNumber":
                                    ObjContact.HomeTelephoneNumber = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "HomeWebAddress":
                                    ObjContact.HomeWebAddress = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "IMAddress":
                                    ObjContact.IMAddress = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Interests":
                                    ObjContact.Interests = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "JobTitle":
                                    ObjContact.JobTitle = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "LastName":
                                    ObjContact.LastName = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "MiddleName":
                                    ObjContact.MiddleName = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "MobileTelephoneNumber":
                                    ObjContact.MobileTelephoneNumber = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "NickName":
                                    ObjContact.NickName = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "OfficeLocation":
                                    ObjContact.OfficeLocation = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "OtherEmail":
                                    ObjContact.OtherEmail = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "OtherPhone1":
                                    ObjContact.OtherPhone1 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "OtherPhone2":
                                    ObjContact.OtherPhone2 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "OtherPhone3":
                                    ObjContact.OtherPhone3 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "OtherPhone4":
                                    ObjContact.OtherPhone4 = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "PagerNumber":
                                    ObjContact.PagerNumber = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "PrimaryTelephoneNumber":
                                    ObjContact.PrimaryTelephoneNumber = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Spouse":
                                    ObjContact.Spouse = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Suffix":
                                    ObjContact.Suffix = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "Title":
                                    ObjContact.Title = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                // If this column was filled from an 0xE8 record, its value is the
                                // source path found by readPhotoForContact, not image data.
                                case "UserPhotoSourceFilePath":
                                    ObjContact.UserPhotoSourceFilePath = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "WorkEmail":
                                    ObjContact.WorkEmail = _objRow[_objColumn.ColumnName].ToString();
                                    break;
                                case "WorkWebAddress":
                                    ObjContact.WorkWebAddress = _objRow[_objColumn.ColumnName].ToString();
                                    break;

                                // Columns without a case here are ignored. A new field needs both
                                // a name from getColumnNameForContact and a matching case here to
                                // reach the ContactsItem.
                                default:

                                    break;
                            }
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and the loop continues with the next column.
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

        // OlkReader11 specific logic

        /// <summary>
        /// readOlk14Contact method to read .olk14Contact file
        /// </summary>
        /// <param name="p_StringFilePath">file path of .olk14Contact file</param>
        /// <returns>DataTable object which contains the binary data of .olk14Contact file</returns>

        private DataTable readOlk14Contact(string p_StringFilePath) // To Read the .olk14Contact file and store it into the Data Table.
        {
            // These are declared outside the try so the finally block can release them and the
            // table can still be returned when reading stops part way.
            FileStream f_ObjFileStream = null;
            BinaryReader f_ObjBinaryReader = null;
            DataTable f_ObjDataTable = null;
            ArrayList _ObjRecordInfo = null;

            try
            {
                // If the file cannot be opened, the catch logs the error and the method returns
                // null, because the table has not been created yet. FileAccess.Read with the
                // default sharing lets other readers open the file at the same time.
                f_ObjFileStream = new FileStream(p_StringFilePath, FileMode.Open, FileAccess.Read);
                f_ObjBinaryReader = new BinaryReader(f_ObjFileStream);
                // Header fields are read starting at byte offset 20; the bytes before it are not
                // read.
                f_ObjBinaryReader.BaseStream.Position = 20;
                RecordInfo _objRecord;
                int _Record_Count = 0;
                f_ObjDataTable = new DataTable();
                // A single row is created up front and filled as each record adds its column. The
                // row joins the table only after every record has been processed.
                DataRow _Row = f_ObjDataTable.NewRow();
                _ObjRecordInfo = new ArrayList();

                // This is the number of descriptors that follow. Multi-byte numbers from the file
                // pass through ReverseBytes before they are used.
                ushort _short_materCount = ReverseBytes(f_ObjBinaryReader.ReadUInt16());
                f_ObjBinaryReader.BaseStream.Position = f_ObjBinaryReader.BaseStream.Position + 2;
                uint variableRecSize = ReverseBytes(f_ObjBinaryReader.ReadUInt32());
                // After skipping 2 bytes, reading 4 and skipping 6, the stream stands at offset
                // 34, where the descriptor table begins.
                f_ObjBinaryReader.BaseStream.Position = f_ObjBinaryReader.BaseStream.Position + 6;
                // Each descriptor takes 8 bytes: a type byte, an identifier byte, a 4-byte size
                // and 2 skipped bytes. With 3 descriptors the loop reads offsets 34 to 57 and ends
                // at 58.
                for (int i = 0; i < _short_materCount; i++)
                {
                    _objRecord = new RecordInfo();
                    _objRecord.DataType = f_ObjBinaryReader.ReadByte();
                    _objRecord.Indentifier = f_ObjBinaryReader.ReadByte();
                    _objRecord.Size = (int)ReverseBytes(f_ObjBinaryReader.ReadUInt32());
                    // Inserting at the running count appends, so the list keeps file order. The
                    // value loop depends on that order to read the values in sequence.
                    _ObjRecordInfo.Insert(_Record_Count++, _objRecord);
                    f_ObjBinaryReader.BaseStream.Position = f_ObjBinaryReader.BaseStream.Position + 2;
                }
                // Stepping back 2 bytes makes the value area start at the last descriptor's
                // trailing 2 bytes. With 3 descriptors, values start at offset 56, not 58.
                f_ObjBinaryReader.BaseStream.Position = f_ObjBinaryReader.BaseStream.Position - 2;


                // Values lie back to back in descriptor order, so each branch must leave the
                // stream at the start of the next value. The default branch and the unnamed-record
                // branch skip Size bytes to keep that alignment.
                for (int j = 0; j < _ObjRecordInfo.Count; j++)
                {
                    string _strValue = string.Empty;
                    byte[] value = null;
                    RecordInfo _objRec_Info = (RecordInfo)_ObjRecordInfo[j];
                    String columnName = String.Empty;

                    // Column names are resolved only when the path contains ".olk14Contact",
                    // matched case-sensitively. For any other path every name stays empty, and
                    // every value is skipped by its size.
                    if (p_StringFilePath.Contains(".olk14Contact")) // OLK14Cotact
                        columnName = getColumnNameForContact(_objRec_Info);

                    if (!string.IsNullOrEmpty(columnName))
                    {
                        // The type byte selects how many bytes are read and how they are decoded.
                        // The identifier byte further selects the handling inside types 0x03 and
                        // 0x0D.
                        switch (_objRec_Info.DataType)
                        {
                            case 0x03:

                                // Each per-type catch swallows the error without logging. The loop
                                // then continues with the next descriptor from wherever the stream
                                // stopped.
                                try
                                {
                                    // For these four identifiers, 4 bytes are read as an unsigned
                                    // value and stored as decimal text.
                                    if (_objRec_Info.Indentifier == 0x07 || _objRec_Info.Indentifier == 0x03
                                        || _objRec_Info.Indentifier == 0x01 || _objRec_Info.Indentifier == 0x06)
                                    {
                                        uint valueInt = ReverseBytes(f_ObjBinaryReader.ReadUInt32());
                                        // Columns are added the first time they are used, with the
                                        // default string type, so the table's schema depends on
                                        // which records the file contains.
                                        if (!f_ObjDataTable.Columns.Contains(columnName))
                                        {
                                            f_ObjDataTable.Columns.Add(columnName);
                                        }
                                        _Row[columnName] = valueInt.ToString();
                                    }
                                    if (_objRec_Info.Indentifier == 0xE8) // Attachments for .olk14Contact file
                                    {
                                        // For identifier 0xE8, Size bytes are read and the
                                        // resolved path is written into this same row by
                                        // readPhotoForContact. That helper adds the column when it
                                        // is missing.
                                        value = f_ObjBinaryReader.ReadBytes(_objRec_Info.Size);
                                        readPhotoForContact(p_StringFilePath, value, ref _Row, columnName, ref f_ObjDataTable);
                                    }
                                    break;
                                }
                                catch (Exception)
                                { break; }


                            // Type 0x0B consumes one byte whatever its Size. Zero becomes false
                            // and any other value becomes true, in a column typed Boolean when it
                            // is first created.
                            case 0x0B:

                                try
                                {
                                    short dataval = f_ObjBinaryReader.ReadByte();
                                    if (!f_ObjDataTable.Columns.Contains(columnName))
                                        f_ObjDataTable.Columns.Add(columnName, typeof(Boolean));
                                    if (dataval == 0)
                                        _Row[columnName] = false;
                                    else
                                        _Row[columnName] = true;
                                    break;
                                }
                                catch (Exception)
                                {
                                    break;
                                }


                            // Type 0x1F holds Size bytes of big-endian UTF-16 text, so a 10-byte
                            // value decodes to 5 characters.
                            case 0x1F:

                                try
                                {
                                    value = f_ObjBinaryReader.ReadBytes(_objRec_Info.Size);
                                    _strValue = Encoding.BigEndianUnicode.GetString(value, 0, value.Length);
                                    if (!f_ObjDataTable.Columns.Contains(columnName))
                                        f_ObjDataTable.Columns.Add(columnName);
                                    _Row[columnName] = _strValue;
                                    break;
                                }
                                catch (Exception)
                                { break; }


                            // Type 0x0D is always read as Size bytes, which keeps the stream
                            // aligned. Only identifier 0x80 is decoded, as a list of 4-byte
                            // category IDs.
                            case 0x0D:

                                try
                                {
                                    value = f_ObjBinaryReader.ReadBytes(_objRec_Info.Size);

                                    if (_objRec_Info.Indentifier == 0x80)
                                    {
                                        // The ID count is Size divided by 4, truncated. For
                                        // example, Size 8 gives 2 IDs taken from bytes 0-3 and
                                        // 4-7, each passed through ReverseBytes.
                                        Byte _noOfCategoryIDs = (byte)(_objRec_Info.Size / 4);
                                        int[] _arrCategoryIDs = new int[_noOfCategoryIDs];

                                        for (int i = 0; i < _noOfCategoryIDs; i++)
                                        {
                                            _arrCategoryIDs[i] = (int)ReverseBytes(BitConverter.ToUInt32(value, i * 4));
                                        }

                                        // The column exists before readCategoriesForDataTable is
                                        // called with the IDs, the row and the table.
                                        if (!f_ObjDataTable.Columns.Contains(columnName))
                                            f_ObjDataTable.Columns.Add(columnName);

                                        readCategoriesForDataTable(_noOfCategoryIDs, _arrCategoryIDs, ref _Row, columnName, ref f_ObjDataTable);
                                    }
                                    break;
                                }
                                catch (Exception)
                                { break; }


                            // Type 0x20 is read as a 4-byte unsigned value, like the numeric 0x03
                            // identifiers, and is stored as decimal text.
                            case 0x20:
                                try
                                {
                                    uint valueInt = ReverseBytes(f_ObjBinaryReader.ReadUInt32());
                                    if (!f_ObjDataTable.Columns.Contains(columnName))
                                        f_ObjDataTable.Columns.Add(columnName);
                                    _Row[columnName] = valueInt.ToString();
                                    break;
                                }
                                catch (Exception)
                                { break; }


                            // Type 0x1D is Size bytes of ASCII text. Several records can map to
                            // one column: the first one sets the cell and later ones append with a
                            // comma, so "a" followed by "b" gives "a,b".
                            case 0x1D:

                                try
                                {
                                    value = f_ObjBinaryReader.ReadBytes(_objRec_Info.Size);
                                    _strValue = Encoding.ASCII.GetString(value, 0, value.Length);
                                    if (!f_ObjDataTable.Columns.Contains(columnName))
                                    {
                                        f_ObjDataTable.Columns.Add(columnName);
                                        _Row[columnName] = _strValue;
                                    }
                                    else
                                    {
                                        // The cell is an object, so += concatenates strings with
                                        // its current value. If the column already existed but
                                        // this row's cell was still DBNull, the result starts with
                                        // a comma.
                                        _Row[columnName] += "," + _strValue;
                                    }
                                    break;
                                }
                                catch (Exception)
                                { break; }


                            // Types not handled above are skipped by their size so that later
                            // values stay aligned.
                            default:
                                f_ObjBinaryReader.BaseStream.Position += _objRec_Info.Size;
                                break;

                        }
                    }
                    else
                        f_ObjBinaryReader.BaseStream.Position += _objRec_Info.Size;

                }
                // The row is added only after every record has been processed. An exception in the
                // outer try before this point leaves the table with columns but no rows.
                f_ObjDataTable.Rows.Add(_Row);

            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                // Disposing the FileStream closes the file handle. The BinaryReader wraps that
                // stream and is only dropped, and the descriptor list is cleared.
                if (f_ObjFileStream != null)
                {
                    f_ObjFileStream.Dispose();
                    f_ObjFileStream = null;
                }
                if (f_ObjBinaryReader != null)
                {
                    f_ObjBinaryReader = null;
                }
                if (_ObjRecordInfo != null)
                {
                    _ObjRecordInfo.Clear();
                    _ObjRecordInfo = null;
                }
            }
            // The result is null if opening failed, a table without rows if reading failed before
            // the row was added, and a table with one row otherwise.
            return f_ObjDataTable;
        }


        /// <summary>
        /// readPhotoForContact method to read Attachment or photo of the Contact
        /// </summary>
        /// <param name="p_strFilePath">String object to store skeletonnameolk14contact file path</param>
        /// <param name="bt">byte[] to store the attachment</param>
        /// <param name="f_Row">DataRow object which contains the Binary data of .olk14Contact file</param>
        /// <param name="f_strColumnName">string to store ColumnName</param>
        /// <param name="p_objDataTable">DataTable object of the .olk14contact file(skeletonnameolk14contact.db)</param>        

        private void readPhotoForContact(string p_strFilePath, byte[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable p_objDataTable)
        {
            // Any failure here, such as a record shorter than 4 bytes, is caught and only the
            // stack trace is logged. In that case the row gets no value for this column.
            try
            {
                // Bytes 2 and 3 of the record form the attachment identifier, most significant
                // byte first. For example, bytes 0x01 and 0x2C format as "01-2C", become "012C",
                // parse to 300 and are passed on as "300".
                string AttachmentIdentifierString = BitConverter.ToString(bt, 0x2, 0x2);
                AttachmentIdentifierString = AttachmentIdentifierString.Replace("-", "");
                Int32 Attachmnet_Identifier_Int = Int32.Parse(AttachmentIdentifierString, NumberStyles.HexNumber);
                string _Attachment_Identifier_String = Convert.ToString(Attachmnet_Identifier_Int);
                string _Attachment_Source_File_Path;

                // When m_dicAllOlkFilePaths is empty, the path is resolved by
                // getAttachmentSourceFilePath. Otherwise the dictionary-based helper is used. Both
                // receive the contact file path and the decimal identifier.
                if (m_dicAllOlkFilePaths.Count == 0)
                {
                    _Attachment_Source_File_Path = getAttachmentSourceFilePath(p_strFilePath, _Attachment_Identifier_String);
                }
                else
                {
                    _Attachment_Source_File_Path = getAttachmentSourceFilePathFromDictionary(p_strFilePath, _Attachment_Identifier_String);
                }

                // The column is created only once the path has been resolved, so a failed lookup
                // above leaves no column behind.
                if (!p_objDataTable.Columns.Contains(f_strColumnName))
                    p_objDataTable.Columns.Add(f_strColumnName);
                f_Row[f_strColumnName] = _Attachment_Source_File_Path;
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }

        }

        /// <summary>
        /// readCategoriesPropertyForContact method to read Categories Of the Contact
        /// </summary>
        /// <param name="bt">Byte[] to address out of array index out of bond</param>
        /// <param name="f_Row">DataRow object which contains the Binary data of .olk14Contact file</param>
        /// <param name="f_strColumnName">string to store ColumnName</param>
        /// <param name="p_objDataTable">DataTable object of the .olk14contact file(olk14Contact.db)</param>        

        private void readCategoriesPropertyForContact(byte[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable p_objDataTable)
        {
            // Concatenating onto null yields just the appended string, so the first match needs no
            // special case.
            string CategoriesString = null;
            try
            {
                // The loop advances 4 bytes per pass, through the i++ inside the body plus the +=
                // 3. It reads one code byte at offsets 3, 7, 11 and so on, so a 12-byte array
                // yields the codes at bt[3], bt[7] and bt[11].
                for (int i = 0x3; i < bt.Length; i += 0x3)
                {
                    Int32 n = bt[i];
                    i++;
                    // Codes that are not listed are ignored. Matched category strings are appended
                    // in the order found, and duplicates are kept.
                    switch (n)
                    {
                        case 0x1C:
                            CategoriesString = CategoriesString + Categories.Holiday_Card;
                            break;
                        case 0x16:
                            CategoriesString = CategoriesString + Categories.Red_Categories;
                            break;
                        case 0x17:
                            CategoriesString = CategoriesString + Categories.Orange_Categories;
                            break;
                        case 0x08:
                            CategoriesString = CategoriesString + Categories.Travel;
                            break;
                        case 0x0A:
                            CategoriesString = CategoriesString + Categories.Team;
                            break;
                        case 0x03:
                            CategoriesString = CategoriesString + Categories.Personal;
                            break;
                        case 0x07:
                            CategoriesString = CategoriesString + Categories.Networking;
                            break;
                        case 0x04:
                            CategoriesString = CategoriesString + Categories.Manager;
                            break;
                        case 0x01:
                            CategoriesString = CategoriesString + Categories.Junk;
                            break;
                        case 0x09:
                            CategoriesString = CategoriesString + Categories.Holiday;
                            break;
                        case 0x05:
                            CategoriesString = CategoriesString + Categories.Friends;
                            break;
                        case 0x06:
                            CategoriesString = CategoriesString + Categories.Family;
                            break;
                        case 0x0B:
                            CategoriesString = CategoriesString + Categories.Category_Amrila;
                            break;
                        case 0x0C:
                            CategoriesString = CategoriesString + Categories.Archive_CMW;
                            break;
                        case 0x15:
                            CategoriesString = CategoriesString + Categories.Blue_Categories;
                            break;
                    }
                }
                // The column is created when missing and the value written either way. If no code
                // matched, CategoriesString stays null, TrimEnd throws, and the error is only logged.
                if (!p_objDataTable.Columns.Contains(f_strColumnName))
                {
                    p_objDataTable.Columns.Add(f_strColumnName);
                }
                // Only trailing commas are removed. Any separators inside the text are whatever
                // the Categories values themselves contain.
                f_Row[f_strColumnName] = CategoriesString.TrimEnd(new char[] { ',' });
            }
            catch (Exception ex) { m_objLogger.Error(ex.StackTrace.ToString()); }
        }
    }
}
