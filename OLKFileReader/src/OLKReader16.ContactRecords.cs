/*
 * Turns one binary contact file into a one-row DataTable and then copies that row onto a contact
 * object, and separately walks calendar folders to turn each event file into a processed calendar
 * item. readOlk15Contact parses a fixed header, then a table of 8-byte tag entries, then the field
 * data in the same order as the entries. For each tag it asks getColumnNameForContact for a column
 * name and decodes the bytes by the tag's data type. readDataTableForContact must run after it,
 * reading the last row of that table and matching column names to contact properties by string.
 * readAllEvent repeats a read, convert and process sequence for every matching file, using the
 * stop flag, the logger and m_PreviousPercent shared with the rest of the class.
 */
using System.IO;
using TORTEZA.Reader;
using System;
using log4net;
using System.Collections;
using System.Text;
using TORTEZA.Reader.Reader2;
using Microsoft.Win32;
using System.Data;
using System.Collections.Concurrent;

namespace OLKFileReader
{
    internal partial class OLKReader16 : IOLKReader
    {
        #region Read Contacts

        #region WindowsLiveMailPerson16.olk15Contact

        /// <summary>
        /// This function is used to read a .olk15Contact file and add the read information to a DataTable
        /// </summary>
        /// <param name="p_strFilePath">File Path of olk15Contact file</param>
        /// <returns>DataTable containing information read from the .olk15Contact file.(NULL in case of failure)</returns>
        private DataTable readOlk15Contact(string p_strFilePath)
        {
            // The stream, reader and table are declared outside the try so the finally block can
            // release them, and so the return statement can hand back whatever table exists when
            // an exception stops parsing.
            FileStream l_objFileStream = null;
            BinaryReader l_objBinaryReader = null;
            DataTable l_objDataTable = null;
            // Holds one RecordInfo per tag entry, in the order the entries appear in the file. The
            // second loop walks it by index, so this order decides the order in which field data
            // is consumed.
            ArrayList l_objRecordInfoList = null;

            #region Header variables
            l_objRecordInfoList = new ArrayList();
            #endregion
            // Everything from opening the file to adding the row runs in one try, so any exception
            // not caught by a per-field handler abandons the rest of the file.
            try
            {
                // Opening with FileMode.Open means a missing file throws here. The catch logs it
                // and the method returns null, because the table has not been created yet.
                l_objFileStream = new FileStream(p_strFilePath, FileMode.Open, FileAccess.Read);
                // BinaryReader reads multi-byte integers little-endian, so the tag count, every
                // Size and every type 3 value below are taken in that byte order.
                l_objBinaryReader = new BinaryReader(l_objFileStream);
                // Each file becomes a single-row table. Columns are added only for the fields that
                // were actually read, so two files can give tables with different columns.
                l_objDataTable = new DataTable();
                // The row is created before any column exists. Columns are added as fields are
                // decoded, and values are set on this same detached row until it is added to the
                // table at the end.
                DataRow l_objRow = l_objDataTable.NewRow();

                //Varibale to hold Record inforrmation

                //Tag variable
                RecordInfo l_objRecord;

                //go to item start position
                l_objBinaryReader.BaseStream.Position = 40;



                // Next insert index into the record list; it always equals the number of entries
                // read so far.
                int l_intArrayPosition = 0;
                //read Tag count
                uint l_intTagCount = (uint)l_objBinaryReader.ReadInt32();
                // The column count and the position are read, but nothing below uses them. Only
                // the reads that move the stream matter.
                uint l_intColumnCount = (uint)l_objBinaryReader.ReadInt32();
                int Position = (int)l_objBinaryReader.BaseStream.Position;

                // Byte 40 holds the tag count, 44 the column count, and 48 to 51 are skipped, so
                // the tag table always begins at byte 52. With 3 tags the table ends, and the
                // field data begins, at 52 + 3*8 = 76.
                l_objBinaryReader.BaseStream.Position += 4; // skipping 4 bytes

                // Each tag entry is 8 bytes: a 1-byte identifier, 2 skipped bytes, a 1-byte data
                // type and a 4-byte size. The field data follows the whole table, in the same
                // order as the entries.
                for (int l_intCounter = 0; l_intCounter < l_intTagCount; l_intCounter++)
                {
                    // A tag count larger than the file can hold makes a read run past the end and
                    // throw EndOfStreamException. The outer catch logs it and the table is
                    // returned with no row. A negative count in the file becomes a very large
                    // value through the uint cast, with the same result.
                    l_objRecord = new RecordInfo();
                    // The identifier comes from a single byte, so it ranges from 0 to 255.
                    l_objRecord.Indentifier = l_objBinaryReader.ReadByte();
                    // The two bytes between the identifier and the data type are stepped over
                    // unread, which keeps each entry at 8 bytes.
                    l_objBinaryReader.BaseStream.Position += 2;
                    l_objRecord.DataType = l_objBinaryReader.ReadByte();
                    // Size is a signed 32-bit count of the data bytes this field occupies after
                    // the tag table. The skip branches add it to the stream position, and the
                    // byte-array cases pass it to ReadBytes.
                    l_objRecord.Size = l_objBinaryReader.ReadInt32();

                    // Inserting at an ever-increasing index is the same as appending, so list
                    // order matches file order. The data loop depends on that order to stay in
                    // step with the stream.
                    l_objRecordInfoList.Insert(l_intArrayPosition++, l_objRecord);
                }

                // Every field must consume exactly its Size bytes, whether it is read or skipped.
                // If it consumes more or fewer, every later field is read from the wrong offset.
                for (int l_intCounter = 0; l_intCounter < l_objRecordInfoList.Count; l_intCounter++)
                {
                    // Declared fresh for each tag so a value decoded for one field is never
                    // carried into the next.
                    string l_strData = string.Empty;
                    byte[] l_arrRead = null;
                    // ArrayList stores its elements as object, so each entry is cast back to
                    // RecordInfo.
                    RecordInfo l_objrecord = (RecordInfo)l_objRecordInfoList[l_intCounter];

                    // Starts empty so that a path without the contact extension, which never calls
                    // the lookup, falls into the skip branch.
                    string l_strColumnHashMapIndex = string.Empty;


                    // Field names are looked up only when the path contains ".olk15Contact". For
                    // any other file every field gets an empty name and is skipped by its Size.
                    if (p_strFilePath.Contains(".olk15Contact"))
                        l_strColumnHashMapIndex = getColumnNameForContact(l_objrecord);

                    // An unmapped identifier gives a null name, and its bytes are skipped in the
                    // else branch below.
                    if (!String.IsNullOrEmpty(l_strColumnHashMapIndex))
                    {


                        // The decoder is chosen by the data type from the tag entry, not by the
                        // column name. Each case catches its own exceptions, so a bad field leaves
                        // the stream wherever its read stopped, and the loop goes on to the next
                        // tag.
                        switch (l_objrecord.DataType)
                        {
                            // Type 11 is read as a single byte. Any non-zero value becomes true.
                            case 11:
                                //for boolean bit
                                try
                                {
                                    // Exactly one byte is consumed here; it is widened to short
                                    // only for the comparison below.
                                    short l_sh = l_objBinaryReader.ReadByte();
                                    // This column is typed bool. The other cases add columns with
                                    // a name only, and such columns default to string.
                                    if (!l_objDataTable.Columns.Contains(l_strColumnHashMapIndex))
                                        l_objDataTable.Columns.Add(l_strColumnHashMapIndex, typeof(bool));
                                    if (l_sh == 0)
                                        l_objRow[l_strColumnHashMapIndex] = false;
                                    else
                                        l_objRow[l_strColumnHashMapIndex] = true;
                                }
                                catch (System.Exception) { }
                                break;
                            // getColumnNameForContact names only three type 3 identifiers: 0 for
                            // ItemId, 82 for ParentId and 232 for the photo path.
                            case 3:
                                {
                                    try
                                    {
                                        // Identifier 232 holds raw bytes of length Size, not a
                                        // 4-byte integer. Those bytes are handed to
                                        // readAttachmentPath, which fills the row itself.
                                        if (l_objrecord.Indentifier == 232)
                                        {
                                            l_arrRead = l_objBinaryReader.ReadBytes(l_objrecord.Size);
                                            // The row and the table are passed by ref, so the
                                            // called method may replace either object. The stream
                                            // has already moved past all Size bytes before the
                                            // call.
                                            readAttachmentPath(l_arrRead, ref l_objRow, l_strColumnHashMapIndex, ref l_objDataTable);
                                        }
                                        else
                                        {
                                            // The other type 3 fields are stored as 32-bit
                                            // integers and written to the row as decimal text.
                                            int l_nValue = l_objBinaryReader.ReadInt32();

                                            // The value is stored only in the branch that creates
                                            // the column. If a second type 3 field maps to a
                                            // column that already exists, its four bytes are still
                                            // read, and the first value stays in the row.
                                            if (!l_objDataTable.Columns.Contains(l_strColumnHashMapIndex))
                                            {
                                                l_objDataTable.Columns.Add(l_strColumnHashMapIndex);
                                                // For example, stored bytes 2A 00 00 00 are read
                                                // little-endian as 42 and kept as the text "42".
                                                l_objRow[l_strColumnHashMapIndex] = l_nValue.ToString();
                                            }

                                        }
                                    }
                                    catch (System.Exception) { }

                                    break;
                                }
                            // Type 31 carries nearly every text property of the contact; the full
                            // identifier list is in getColumnNameForContact.
                            case 31:

                                try
                                {
                                    // Near the end of the file ReadBytes returns fewer bytes than
                                    // Size instead of throwing, so a cut-short value is decoded
                                    // from whatever bytes remain. An odd byte count leaves a
                                    // trailing byte that the decoder turns into a replacement
                                    // character.
                                    l_arrRead = l_objBinaryReader.ReadBytes(l_objrecord.Size);
                                    // Type 31 text is UTF-16 little-endian, so Size is a byte
                                    // count: 2 bytes per character. For example, Size 10 gives 5
                                    // characters.
                                    l_strData = Encoding.Unicode.GetString(l_arrRead, 0, l_arrRead.Length);
                                    if (!l_objDataTable.Columns.Contains(l_strColumnHashMapIndex))
                                        l_objDataTable.Columns.Add(l_strColumnHashMapIndex);
                                    // Unlike type 3, the value is written even when the column
                                    // already exists, so a later field with the same name replaces
                                    // an earlier one.
                                    l_objRow[l_strColumnHashMapIndex] = l_strData;
                                }
                                catch (System.Exception) { }
                                break;

                            case 30:
                                try
                                {
                                    l_arrRead = l_objBinaryReader.ReadBytes(l_objrecord.Size);
                                    // Type 30 is decoded as ASCII, one byte per character. Bytes
                                    // above 127 decode as '?'.
                                    l_strData = Encoding.ASCII.GetString(l_arrRead, 0, l_arrRead.Length);
                                    // As in type 31, the column is added once and the value is
                                    // overwritten by any later field with the same name.
                                    if (!l_objDataTable.Columns.Contains(l_strColumnHashMapIndex))
                                        l_objDataTable.Columns.Add(l_strColumnHashMapIndex);
                                    l_objRow[l_strColumnHashMapIndex] = l_strData;
                                }
                                catch (System.Exception) { }
                                break;

                            case 13:
                                {

                                    try
                                    {
                                        // The whole Size is read before the identifier is checked,
                                        // so a type 13 field with any other identifier still keeps
                                        // the stream aligned.
                                        l_arrRead = l_objBinaryReader.ReadBytes(l_objrecord.Size);
                                        if (l_objrecord.Indentifier == 128)
                                        {
                                            // The data is a packed array of 32-bit category ids.
                                            // For example, Size 12 gives 3 ids, read at offsets 0,
                                            // 4 and 8. The count is cast to byte, so it holds
                                            // values up to 255.
                                            byte l_byNumberOfCategories = (byte)(l_objrecord.Size / 4);
                                            // The count is rounded down, so 1 to 3 leftover bytes
                                            // are ignored; Size 14 gives 3 ids. Above 255 the byte
                                            // cast wraps: Size 1028 gives 257, which becomes 1, so
                                            // only the first id is used.
                                            int[] l_arrCategoriesID = new int[l_byNumberOfCategories];
                                            for (int l_intCat = 0; l_intCat < l_byNumberOfCategories; l_intCat++)
                                            {
                                                // BitConverter reads in the platform's byte order.
                                                // If ReadBytes returned fewer bytes than Size, this
                                                // call throws ArgumentException; the case's catch
                                                // drops the categories, and no Categories column is
                                                // added.
                                                l_arrCategoriesID[l_intCat] = System.BitConverter.ToInt32(l_arrRead, l_intCat * 4);
                                            }
                                            if (!l_objDataTable.Columns.Contains(l_strColumnHashMapIndex))
                                                l_objDataTable.Columns.Add(l_strColumnHashMapIndex);
                                            // The column is created before the call, so
                                            // readCategoriesForDataTable receives a table that
                                            // already has it. The count passed is the possibly
                                            // wrapped byte value, not Size / 4.
                                            readCategoriesForDataTable(l_byNumberOfCategories, l_arrCategoriesID, ref l_objRow, l_strColumnHashMapIndex, ref l_objDataTable);
                                        }
                                    }
                                    catch (Exception) { }
                                    break;
                                }
                            case 32:
                                {
                                    try
                                    {
                                        // The stream steps back one byte before reading 4 bytes,
                                        // and those 4 bytes are then reversed in byte order.
                                        l_objBinaryReader.BaseStream.Position -= 1;
                                        uint l_nval = ReverseBytes((uint)l_objBinaryReader.ReadInt32());
                                        if (!l_objDataTable.Columns.Contains(l_strColumnHashMapIndex))
                                            l_objDataTable.Columns.Add(l_strColumnHashMapIndex);
                                        // The value is a uint, so its decimal text is never
                                        // negative.
                                        l_objRow[l_strColumnHashMapIndex] = l_nval.ToString();
                                    }
                                    catch (Exception) { }
                                    break;
                                }

                            default:
                                // Unhandled types are skipped by their declared Size to keep the
                                // stream aligned.
                                l_objBinaryReader.BaseStream.Position += l_objrecord.Size;
                                // Moving Position past the end of the stream does not throw by
                                // itself. The next read fails with EndOfStreamException, which
                                // reaches the outer catch.
                                break;
                        }
                    }
                    else
                        l_objBinaryReader.BaseStream.Position +=
                        l_objrecord.Size;
                }

                // The row is added only after all tags are processed. An exception in the outer
                // block means the returned table has no row.
                l_objDataTable.Rows.Add(l_objRow);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller sees a failure only as a
                // null table or a table without a row.
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                if (l_objFileStream != null)
                {
                    // Disposing the FileStream releases the file handle. The BinaryReader wraps
                    // this same stream, so it needs no separate dispose.
                    l_objFileStream.Dispose();
                    l_objFileStream = null;
                }
                if (l_objBinaryReader != null)
                {
                    l_objBinaryReader = null;
                }

                if (l_objRecordInfoList != null)
                {
                    // Clearing the list drops its RecordInfo references before the method returns;
                    // the list is local, so no other code holds it.
                    l_objRecordInfoList.Clear();
                    l_objRecordInfoList = null;
                }
            }
            // The method returns null when the file could not be opened. If the failure came
            // later, it returns a table with columns but possibly no row.
            return l_objDataTable;
        }


        /// <summary>
        /// Copies the values in the last row of a table made by readOlk15Contact onto the matching
        /// properties of the contact, by column name. A null table, or one with no rows, throws
        /// when the row is fetched; the outer catch logs it and the contact is left unchanged.
        /// </summary>
        private void readDataTableForContact(DataTable f_objDataTable, ref ContactsItem ObjContact)
        {
            try
            {

                // Rows.Count - 1 picks the last row, which is the single row readOlk15Contact
                // adds. For an empty table the index is -1 and the access throws.
                DataRow objRow = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];
                // objRow.Table is the table passed in, so the loop sees every column, including
                // any that were created but never given a value in this row. Those hold DBNull and
                // are skipped.
                foreach (DataColumn col in objRow.Table.Columns)
                {
                    try
                    {
                        // Columns holding DBNull or empty text are skipped, so they never
                        // overwrite a value already on the contact.
                        if (objRow[col.ColumnName] == DBNull.Value)
                            continue;
                        if (objRow[col.ColumnName].ToString() == null)
                            continue;

                        if (objRow[col.ColumnName].ToString() == String.Empty)
                            continue;

                        // The case labels must match the column names produced by
                        // getColumnNameForContact. A column with no matching case is ignored.
                        switch (col.ColumnName)
                        {
                            // Every case copies the ToString text of the cell unchanged, so
                            // integer and boolean columns arrive as their text form.
                            case "FirstName":
                                ObjContact.FirstName = objRow[col.ColumnName].ToString();
                                break;
                            case "Age":
                                ObjContact.Age = objRow[col.ColumnName].ToString();
                                break;
                            case "Anniversary":
                                ObjContact.Anniversary = objRow[col.ColumnName].ToString();
                                break;
                            case "AssistantTelephoneNumber":
                                ObjContact.AssistantTelephoneNumber = objRow[col.ColumnName].ToString();
                                break;
                            case "AstrologicalSign":
                                ObjContact.AstrologicalSign = objRow[col.ColumnName].ToString();
                                break;
                            case "Birthday":
                                ObjContact.Birthday = objRow[col.ColumnName].ToString();
                                break;
                            case "BloodType":
                                ObjContact.BloodType = objRow[col.ColumnName].ToString();
                                break;
                            case "Business2TelephoneNumber":
                                ObjContact.Business2TelephoneNumber = objRow[col.ColumnName].ToString();
                                break;
                            case "BusinessAddressCity":
                                ObjContact.BusinessAddressCity = objRow[col.ColumnName].ToString();
                                break;
                            case "BusinessAddressCountry":
                                ObjContact.BusinessAddressCountry = objRow[col.ColumnName].ToString();
                                break;
                            case "BusinessAddressPostalCode":
                                ObjContact.BusinessAddressPostalCode = objRow[col.ColumnName].ToString();
                                break;
                            case "BusinessAddressState":
                                ObjContact.BusinessAddressState = objRow[col.ColumnName].ToString();
                                break;
                            case "BusinessAddressStreet":
                                ObjContact.BusinessAddressStreet = objRow[col.ColumnName].ToString();
                                break;
                            case "BusinessFaxNumber":
                                ObjContact.BusinessFaxNumber = objRow[col.ColumnName].ToString();
                                break;
                            case "BusinessTelephoneNumber":
                                ObjContact.BusinessTelephoneNumber = objRow[col.ColumnName].ToString();
                                break;
                            // Both the type 13 id list and the type 31 text field map to this
                            // column name, so the contact gets whatever value the row holds under
                            // that name once parsing is done.
                            case "Categories":
                                ObjContact.Categories = objRow[col.ColumnName].ToString();
                                break;
                            case "Children":
                                ObjContact.Children = objRow[col.ColumnName].ToString();
                                break;
                            case "CompanyName":
                                ObjContact.CompanyName = objRow[col.ColumnName].ToString();
                                break;
                            case "ContactNotesBody":
                                ObjContact.ContactNotesBody = objRow[col.ColumnName].ToString();
                                break;
                            // ItemId and ParentId come from type 3 fields with identifiers 0 and
                            // 82, so they hold the decimal text of a 32-bit integer.
                            case "ItemId":
                                ObjContact.ItemId = objRow[col.ColumnName].ToString();
                                break;
                            case "ParentId":
                                ObjContact.ParentId = objRow[col.ColumnName].ToString();
                                break;
                            case "Custom1":
                                ObjContact.Custom1 = objRow[col.ColumnName].ToString();
                                break;
                            case "Custom2":
                                ObjContact.Custom2 = objRow[col.ColumnName].ToString();
                                break;
                            case "Custom3":
                                ObjContact.Custom3 = objRow[col.ColumnName].ToString();
                                break;
                            case "Custom4":
                                ObjContact.Custom4 = objRow[col.ColumnName].ToString();
                                break;
                            case "Custom5":
                                ObjContact.Custom5 = objRow[col.ColumnName].ToString();
                                break;
                            case "Custom6":
                                ObjContact.Custom6 = objRow[col.ColumnName].ToString();
                                break;
                            case "Custom7":
                                ObjContact.Custom7 = objRow[col.ColumnName].ToString();
                                break;
                            case "Custom8":
                                ObjContact.Custom8 = objRow[col.ColumnName].ToString();
                                break;
                            case "Date1":
                                ObjContact.Date1 = objRow[col.ColumnName].ToString();
                                break;
                            case "Date2":
                                ObjContact.Date2 = objRow[col.ColumnName].ToString();
                                break;
                            case "Department":
                                ObjContact.Department = objRow[col.ColumnName].ToString();
                                break;
                            case "Home2TelephoneNumber":
                                ObjContact.Home2TelephoneNumber = objRow[col.ColumnName].ToString();
                                break;
                            case "HomeAddressCity":
                                ObjContact.HomeAddressCity = objRow[col.ColumnName].ToString();
                                break;
                            case "HomeAddressCountry":
                                ObjContact.HomeAddressCountry = objRow[col.ColumnName].ToString();
                                break;
                            case "HomeAddressPostalCode":
                                ObjContact.HomeAddressPostalCode = objRow[col.ColumnName].ToString();
                                break;
                            case "HomeAddressState":
                                ObjContact.HomeAddressState = objRow[col.ColumnName].ToString();
                                break;
                            case "HomeAddressStreet":
                                ObjContact.HomeAddressStreet = objRow[col.ColumnName].ToString();
                                break;
                            case "HomeEmail":
                                ObjContact.HomeEmail = objRow[col.ColumnName].ToString();
                                break;
                            case "HomeFaxNumber":
                                ObjContact.HomeFaxNumber = objRow[col.ColumnName].ToString();
                                break;
                            case "HomeTelephoneNumber":
                                ObjContact.HomeTelephoneNumber = objRow[col.ColumnName].ToString();
                                break;
                            case "HomeWebAddress":
                                ObjContact.HomeWebAddress = objRow[col.ColumnName].ToString();
                                break;
                            case "IMAddress":
                                ObjContact.IMAddress = objRow[col.ColumnName].ToString();
                                break;
                            case "Interests":
                                ObjContact.Interests = objRow[col.ColumnName].ToString();
                                break;
                            case "JobTitle":
                                ObjContact.JobTitle = objRow[col.ColumnName].ToString();
                                break;
                            case "LastName":
                                ObjContact.LastName = objRow[col.ColumnName].ToString();
                                break;
                            case "MiddleName":
                                ObjContact.MiddleName = objRow[col.ColumnName].ToString();
                                break;
                            case "MobileTelephoneNumber":
                                ObjContact.MobileTelephoneNumber = objRow[col.ColumnName].ToString();
                                break;
                            case "NickName":
                                ObjContact.NickName = objRow[col.ColumnName].ToString();
                                break;
                            case "OfficeLocation":
                                ObjContact.OfficeLocation = objRow[col.ColumnName].ToString();
                                break;
                            case "OtherEmail":
                                ObjContact.OtherEmail = objRow[col.ColumnName].ToString();
                                break;
                            case "OtherPhone1":
                                ObjContact.OtherPhone1 = objRow[col.ColumnName].ToString();
                                break;
                            case "OtherPhone2":
                                ObjContact.OtherPhone2 = objRow[col.ColumnName].ToString();
                                break;
                            case "OtherPhone3":
                                ObjContact.OtherPhone3 = objRow[col.ColumnName].ToString();
                                break;
                            case "OtherPhone4":
                                ObjContact.OtherPhone4 = objRow[col.ColumnName].ToString();
                                break;
                            case "PagerNumber":
                                ObjContact.PagerNumber = objRow[col.ColumnName].ToString();
                                break;
                            case "PrimaryTelephoneNumber":
                                ObjContact.PrimaryTelephoneNumber = objRow[col.ColumnName].ToString();
                                break;
                            case "Spouse":
                                ObjContact.Spouse = objRow[col.ColumnName].ToString();
                                break;
                            case "Suffix":
                                ObjContact.Suffix = objRow[col.ColumnName].ToString();
                                break;
                            case "Title":
                                ObjContact.Title = objRow[col.ColumnName].ToString();
                                break;
                            // The value is whatever readAttachmentPath stored in the row from the
                            // identifier 232 bytes.
                            case "UserPhotoSourceFilePath":
                                ObjContact.UserPhotoSourceFilePath = objRow[col.ColumnName].ToString();
                                break;
                            case "WorkEmail":
                                ObjContact.WorkEmail = objRow[col.ColumnName].ToString();
                                break;
                            case "WorkWebAddress":
                                ObjContact.WorkWebAddress = objRow[col.ColumnName].ToString();
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one column is logged, and the loop goes on with the next
                        // column, so the other properties are still copied.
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

        /// <summary>
        /// This function is used to get the Column Name of Contact DataTable
        /// </summary>
        /// <param name="p_record">Structure containing data</param>
        /// <returns>Column Name</returns>
        private string getColumnNameForContact(RecordInfo p_record)
        {

            // Starts null, so any data type or identifier without a case returns null.
            // readOlk15Contact treats that as an unnamed field and skips it by its Size.
            string l_strColumnHashMapIndex = null;
            try
            {
                // The name depends on both the data type and the identifier, so the same
                // identifier can give different columns, or none, under different types. For
                // example, type 31 with identifier 2 gives LastName, while type 3 with identifier
                // 2 matches no case and returns null.
                if (p_record.DataType == 3)
                {
                    switch (p_record.Indentifier)
                    {
                        case 82:
                            l_strColumnHashMapIndex = ContactsItemProp.ParentId;
                            break;
                        // Identifier 0 is a real mapping here, so a zero identifier is not treated
                        // as missing.
                        case 0:
                            l_strColumnHashMapIndex = ContactsItemProp.ItemId;
                            break;
                        // Identifier 232 is also the one case readOlk15Contact reads as raw bytes
                        // instead of an integer, so this mapping and that branch must change
                        // together.
                        case 232:
                            l_strColumnHashMapIndex = ContactsItemProp.UserPhotoSourceFilePath;
                            break;
                    }
                }
                else if (p_record.DataType == 13 && p_record.Indentifier == 128)
                    l_strColumnHashMapIndex = ContactsItemProp.Categories;
                else if (p_record.DataType == 31)
                {
                    // Identifiers with no case here, such as 3, 5, 13, 19 and 36, return null, and
                    // their text is skipped unread.
                    switch (p_record.Indentifier)
                    {
                        // Identifier 128 as text; under type 13 it holds category ids.
                        case 128:
                            l_strColumnHashMapIndex = ContactsItemProp.Categories;
                            break;
                        // Identifiers 1 and 2 give separate first-name and last-name columns; no
                        // combined name is built here.
                        case 1:
                            l_strColumnHashMapIndex = ContactsItemProp.FirstName;
                            break;
                        case 2:
                            l_strColumnHashMapIndex = ContactsItemProp.LastName;
                            break;
                        case 4:
                            l_strColumnHashMapIndex = ContactsItemProp.ContactNotesBody;
                            break;
                        //Home prop
                        case 6:
                            l_strColumnHashMapIndex = ContactsItemProp.HomeAddressStreet;
                            break;
                        case 7:
                            l_strColumnHashMapIndex = ContactsItemProp.HomeAddressCity;
                            break;
                        case 8:
                            l_strColumnHashMapIndex = ContactsItemProp.HomeAddressState;
                            break;
                        case 9:
                            l_strColumnHashMapIndex = ContactsItemProp.HomeAddressPostalCode;
                            break;
                        case 10:
                            l_strColumnHashMapIndex = ContactsItemProp.HomeAddressCountry;
                            break;
                        case 11:
                            l_strColumnHashMapIndex = ContactsItemProp.HomeTelephoneNumber;
                            break;
                        case 12:
                            l_strColumnHashMapIndex = ContactsItemProp.HomeFaxNumber;
                            break;
                        case 14:
                            l_strColumnHashMapIndex = ContactsItemProp.HomeWebAddress;
                            break;
                        case 15:
                            l_strColumnHashMapIndex = ContactsItemProp.Home2TelephoneNumber;
                            break;
                        case 16:
                            l_strColumnHashMapIndex = ContactsItemProp.HomeEmail;
                            break;
                        case 17:
                            l_strColumnHashMapIndex = ContactsItemProp.WorkEmail;
                            break;
                        case 18:
                            l_strColumnHashMapIndex = ContactsItemProp.OtherEmail;
                            break;
                        //Business prop
                        case 20:
                            l_strColumnHashMapIndex = ContactsItemProp.CompanyName;
                            break;
                        case 21:
                            l_strColumnHashMapIndex = ContactsItemProp.JobTitle;
                            break;
                        case 22:
                            l_strColumnHashMapIndex = ContactsItemProp.BusinessAddressStreet;
                            break;
                        case 23:
                            l_strColumnHashMapIndex = ContactsItemProp.BusinessAddressCity;
                            break;
                        case 24:
                            l_strColumnHashMapIndex = ContactsItemProp.BusinessAddressState;
                            break;
                        case 25:
                            l_strColumnHashMapIndex = ContactsItemProp.BusinessAddressPostalCode;
                            break;
                        case 26:
                            l_strColumnHashMapIndex = ContactsItemProp.BusinessAddressCountry;
                            break;
                        case 27:
                            l_strColumnHashMapIndex = ContactsItemProp.Department;
                            break;
                        case 28:
                            l_strColumnHashMapIndex = ContactsItemProp.OfficeLocation;
                            break;
                        case 29:
                            l_strColumnHashMapIndex = ContactsItemProp.BusinessTelephoneNumber;
                            break;
                        // Here 30 and 31 are identifiers, not the data types 30 and 31 that
                        // readOlk15Contact switches on.
                        case 30:
                            l_strColumnHashMapIndex = ContactsItemProp.BusinessFaxNumber;
                            break;
                        case 31:
                            l_strColumnHashMapIndex = ContactsItemProp.PagerNumber;
                            break;
                        case 32:
                            l_strColumnHashMapIndex = ContactsItemProp.WorkWebAddress;
                            break;
                        case 33:
                            l_strColumnHashMapIndex = ContactsItemProp.MobileTelephoneNumber;
                            break;
                        case 34:
                            l_strColumnHashMapIndex = ContactsItemProp.Business2TelephoneNumber;
                            break;
                        case 35:
                            l_strColumnHashMapIndex = ContactsItemProp.PrimaryTelephoneNumber;
                            break;
                        case 37:
                            l_strColumnHashMapIndex = ContactsItemProp.AssistantTelephoneNumber;
                            break;
                        //Additional info
                        case 62:
                            l_strColumnHashMapIndex = ContactsItemProp.NickName;
                            break;
                        case 63:
                            l_strColumnHashMapIndex = ContactsItemProp.Title;
                            break;
                        case 64:
                            l_strColumnHashMapIndex = ContactsItemProp.Suffix;
                            break;
                        case 65:
                            l_strColumnHashMapIndex = ContactsItemProp.Custom1;
                            break;
                        case 66:
                            l_strColumnHashMapIndex = ContactsItemProp.Custom2;
                            break;
                        case 67:
                            l_strColumnHashMapIndex = ContactsItemProp.Custom3;
                            break;
                        case 68:
                            l_strColumnHashMapIndex = ContactsItemProp.Custom4;
                            break;
                        case 69:
                            l_strColumnHashMapIndex = ContactsItemProp.Custom5;
                            break;
                        case 70:
                            l_strColumnHashMapIndex = ContactsItemProp.Custom6;
                            break;
                        case 71:
                            l_strColumnHashMapIndex = ContactsItemProp.Custom7;
                            break;
                        case 72:
                            l_strColumnHashMapIndex = ContactsItemProp.Custom8;
                            break;
                        case 73:
                            // Date, birthday and anniversary fields are type 31 text, so they
                            // reach the contact as the stored string with no date parsing.
                            l_strColumnHashMapIndex = ContactsItemProp.Date1;
                            break;
                        case 74:
                            l_strColumnHashMapIndex = ContactsItemProp.Date2;
                            break;
                        case 75:
                            l_strColumnHashMapIndex = ContactsItemProp.Birthday;
                            break;
                        case 76:
                            l_strColumnHashMapIndex = ContactsItemProp.Anniversary;
                            break;
                        // Identifiers 90 to 93 give the four numbered other-phone columns in
                        // order.
                        case 90:
                            l_strColumnHashMapIndex = ContactsItemProp.OtherPhone1;
                            break;
                        case 91:
                            l_strColumnHashMapIndex = ContactsItemProp.OtherPhone2;
                            break;
                        case 92:
                            l_strColumnHashMapIndex = ContactsItemProp.OtherPhone3;
                            break;
                        case 93:
                            l_strColumnHashMapIndex = ContactsItemProp.OtherPhone4;
                            break;
                        case 106:
                            l_strColumnHashMapIndex = ContactsItemProp.MiddleName;
                            break;
                        // Identifiers above 200 still fit in one byte, so 255 is the highest value
                        // a tag can carry.
                        case 200:
                            l_strColumnHashMapIndex = ContactsItemProp.Spouse;
                            break;
                        case 201:
                            l_strColumnHashMapIndex = ContactsItemProp.Children;
                            break;
                        case 214:
                            l_strColumnHashMapIndex = ContactsItemProp.Age;
                            break;
                        case 229:
                            l_strColumnHashMapIndex = ContactsItemProp.BloodType;
                            break;
                        case 230:
                            l_strColumnHashMapIndex = ContactsItemProp.Interests;
                            break;
                        case 213:
                            l_strColumnHashMapIndex = ContactsItemProp.AstrologicalSign;
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Only the stack trace is logged. The method still returns the name chosen so far,
                // which is null unless an assignment had completed.
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return l_strColumnHashMapIndex;
        }
        #endregion


        #endregion Read Contacts

        #region readCalender

        #region Read Calender file (WindowsLiveMail16.olk15Event)

        /// <summary>
        /// Reads every event file in the folders found from the first directory given, turns each
        /// into a calendar item, and hands it on for processing while reporting progress. Scanning
        /// ends early when m_blStopScanning is set; the flag is checked before each folder and
        /// before each file.
        /// </summary>
        private void readAllEvent(DirectoryInfo[] f_Alldir)
        {
            FileInfo[] Files = null;
            DataTable l_objDataTable = null;
            uint l_intResultCount = 0;
            int l_totalCount = 0;
            short l_nPercentComplete = 0;
            try
            {
                //Get totamCount
                l_totalCount = getAllEventCount(f_Alldir);

                // Only the first entry of the array is used to find the folders. An empty array
                // throws, and the exception is logged.
                string l_strPath = f_Alldir[0].FullName;
                // m_CalFolderPath becomes the folder that contains the first directory, not that
                // directory itself, and it is set before any file is read.
                m_CalFolderPath = Path.GetDirectoryName(l_strPath);
                // The folder list comes from that single path, so other entries in f_Alldir affect
                // only the total used for progress.
                DirectoryInfo[] l_arrAlldir = getDirectoryInfo(l_strPath);
                // Result indexes run on across folders rather than restarting in each one, so
                // every item in the scan gets a distinct index.
                for (int i = 0; i < l_arrAlldir.Length; i++)
                {
                    if (m_blStopScanning)
                    {
                        // This break leaves the folder loop. The inner break below leaves only the
                        // file loop, and this check then ends the outer one.
                        break;
                    }

                    string l_strRequireFilePattern = "*.olk15Event";
                    // A null result here would make the foreach throw, ending the whole scan
                    // through the outer catch.
                    Files = getAllFiles(l_arrAlldir[i].FullName, l_strRequireFilePattern);

                    foreach (FileInfo l_objFileInfo in Files)
                    {
                        if (m_blStopScanning)
                        {
                            break;
                        }
                        // A file that cannot be opened gives a null table. readDataTableForEvent
                        // still receives it, and the item is still processed with only its file
                        // path set.
                        l_objDataTable = readOlk15Calender(l_objFileInfo.FullName);
                        //Event olk15Event file path
                        CalItem l_objCalItem = new CalItem();
                        l_objCalItem.CalFilePath = l_objFileInfo.FullName;
                        // The item is passed by ref, so readDataTableForEvent may fill it or
                        // replace it before it is processed.
                        readDataTableForEvent(l_objDataTable, ref l_objCalItem);
                        // The result index is zero-based: it is passed before being incremented.
                        ProcessSingleCalender(ref l_objCalItem, l_intResultCount, null);
                        // Counting before the percentage is computed means the first event already
                        // shows progress above 10, and the last one reaches 100 when the count
                        // matches the total. The arithmetic is integer, so 1 of 4 events gives
                        // 90/4 = 22, then 32.
                        l_intResultCount++;
                        // Events fill the 10 to 100 range. For example, 45 of 90 events gives
                        // 45*90/90+10 = 55.
                        l_nPercentComplete = (short)((l_intResultCount * 90) / l_totalCount + 10);
                        // Progress is reported only when it rises above the last reported value,
                        // so it never goes backwards and is not repeated.
                        if (l_nPercentComplete > m_PreviousPercent)
                            updateReaderPercent(l_nPercentComplete);
                        // Reset the Datatable
                        l_objDataTable = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // A zero count is logged as well, because it is the likely cause of the division
                // failure.
                if (l_totalCount == 0)
                    m_objLogger.Error("Message Count :" + l_totalCount);
                // Any exception ends the whole scan. Files after the failing one are not read, and
                // items already processed stay processed.
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        #endregion Read Calender file (WindowsLiveMail16.olk15Event)
        #endregion readCalender
    }
}
