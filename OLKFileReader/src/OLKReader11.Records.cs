/*
 * Parses OLK14 record files into one-row DataTables and turns folder records into Folder objects
 * announced through eGetFolder. readOlk14File reads a header of typed record descriptors, then
 * decodes each value by data type into a column, handing attachment blobs to
 * readAttachmentProperty, which routes to the processAttachment overloads and
 * readSingleAttachment. getValueFromDataTableToHshTable copies a table's last row into a FolderObj
 * keyed by folder id. raiseFolderFoundEvent builds each folder's path with getFolderPath, then
 * raises the folder or parks it in lstWaitingFolders. Every decoder must consume each record's
 * byte size exactly, or later values are read from the wrong offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TORTEZA.Reader;
using log4net;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Data; /** added to use of Datarow in this class..**/
using TORTEZA.SysMessagingItems; /** added for FolderID object on 12 Dec2013 **/

namespace OLKFileReader
{
    public partial class OLKReader11 : IOLKReader, TORTEZA.Reader.Reader2.IReader2
    {
        /// <summary>
        /// to raise event during when new folder is discovered..
        /// </summary> 
        private void raiseFolderFoundEvent(ref Hashtable f_objHshTable)
        {
            // Walks every FolderObj in the table, builds a Folder for it and either announces it
            // or parks it. Hashtable enumeration order is unspecified, so a child may be met
            // before its parent, which is why the waiting list exists. The try wraps the whole
            // loop, so one failing folder stops the remaining ones from being handled in this
            // call.
            try
            {
                int iUnnamedCount = 0;
                foreach (FolderObj objFld in f_objHshTable.Values)
                {
                    string strFolderName = "";

                    /*** Use updated logic to fetch FolderId, ParentFolder id , FolderType and FolderName ***/
                    string strFolderId = objFld.FolderId;
                    string strParentFolderID = objFld.ParentFolderId;
                    string strFolderType = objFld.FolderType;
                    // A parent id of "0" or "4294967294" marks a top-level folder: its parent
                    // becomes the mailbox id, and the raw parent id goes into lstraisedFolders so
                    // the check further down treats this folder's parent as already announced.
                    if (strParentFolderID == "0" || strParentFolderID == "4294967294")
                    {
                        strParentFolderID = m_strMailBoxID;
                        lstraisedFolders.Add(objFld.ParentFolderId);
                    }
                    // Nameless folders are numbered in visiting order: the first becomes "Unnamed
                    // Folder (0)", the next "Unnamed Folder (1)", since the post-increment yields
                    // the old count.
                    if (objFld.strFolderName == "" || objFld.strFolderName == null)
                        strFolderName = "Unnamed Folder ("+(iUnnamedCount++)+")";
                    else
                        strFolderName = objFld.strFolderName;
                    // The Folder gets the mailbox name and the possibly remapped parent id; the
                    // type-code chain below sets both the FolderID and m_FolderType, so the two
                    // always agree.
                    Folder objOlkFolder = new Folder(null, m_strMailBoxName, strParentFolderID, strFolderName);
                    objOlkFolder.m_strMailboxName = m_strMailBoxName;
                    // Type codes arrive as strings: "2" Inbox, "1" Sent Items, "5" Drafts, "4"
                    // Deleted Items; any other string, null included, falls through to a
                    // user-defined folder.
                    if (strFolderType == "2")
                    {
                        objOlkFolder.m_objFolderID = new FolderID(m_strReaderID, m_strMailBoxID, strFolderId, FolderType.InboxFolder);
                        objOlkFolder.m_FolderType = FolderType.InboxFolder;
                    }
                    else if (strFolderType == "1")
                    {
                        objOlkFolder.m_objFolderID = new FolderID(m_strReaderID, m_strMailBoxID, strFolderId, FolderType.SentItemsFolder);
                        objOlkFolder.m_FolderType = FolderType.SentItemsFolder;
                    }
                    else if (strFolderType == "5")
                    {
                        objOlkFolder.m_objFolderID = new FolderID(m_strReaderID, m_strMailBoxID, strFolderId, FolderType.DraftsFolder);
                        objOlkFolder.m_FolderType = FolderType.DraftsFolder;
                    }
                    else if (strFolderType == "4")
                    {
                        objOlkFolder.m_objFolderID = new FolderID(m_strReaderID, m_strMailBoxID, strFolderId, FolderType.DeletedItemsFolder);
                        objOlkFolder.m_FolderType = FolderType.DeletedItemsFolder;

                    }
                    else
                    {
                        objOlkFolder.m_objFolderID = new FolderID(m_strReaderID, m_strMailBoxID, strFolderId, FolderType.UserDefinedFolder);
                        objOlkFolder.m_FolderType = FolderType.UserDefinedFolder;
                    }
                    // getFolderPath returns the names from the top down, each preceded by a
                    // backslash; the mailbox name is then prefixed and a trailing backslash added.
                    // Example: mailbox "MB" and path "\Inbox\Sub" give "MB\Inbox\Sub\".
                    objOlkFolder.m_folderPath = getFolderPath(ref f_objHshTable, strFolderId);
                    objOlkFolder.m_strMailboxName = m_strMailBoxName;
                    objOlkFolder.m_folderPath = m_strMailBoxName + objOlkFolder.m_folderPath + "\\";
                    
                    /*** ends here  ***/
                    if (lstraisedFolders.Contains(objFld.ParentFolderId))
                    {
                        /*** Records which were appearing blank but which are present in original database folders 
                         * should be shown in the userform. This blank issue was occuring because of if user clicked on the
                         * Folder entry then it was not able to fetch the message Id properly instead replaced with other folder id.
                         * Because of which the folder was showing totally blank.
                         * ***/
                        m_objOlkFolders[objFld.FolderId] = objOlkFolder;
                        // Recording this id lets children visited later in the same loop pass the
                        // parent check; the event fires only when a handler is attached.
                        lstraisedFolders.Add(objFld.FolderId); /*** later we will traverse whether this folder 
																	* contains any other child. ***/
                                                          /** if event is provided then raise an event..**/
                        if (eGetFolder != null)
                            eGetFolder(objOlkFolder);
                        /**** ends here ****/
                    }
                    else
                    {
                        // Both branches store the Folder under its id in m_objOlkFolders; here,
                        // with the parent not yet announced, the id is queued in lstWaitingFolders
                        // instead of raising eGetFolder.
                        m_objOlkFolders[objFld.FolderId] = objOlkFolder;
                        lstWaitingFolders.Add(objFld.FolderId);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged, not rethrown, so the caller keeps only the folders handled
                // before the failure.
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// to build the folder path by walking up through the parent folders..
        /// </summary>
        private string getFolderPath(ref Hashtable f_objHshTable, string p_strFolderId)
        {
            // Builds the path bottom-up: each step prepends a backslash and the current folder's
            // name, then moves to its parent. Example with "7" named Sub (parent "3") and "3"
            // named Inbox (parent "4294967294"): "\Sub", then "\Inbox\Sub", and the loop ends on
            // that parent value.
            string strPath = string.Empty;
            try
            {
                do
                {
                    // A non-numeric id makes int.Parse throw; the catch logs it and the path built
                    // so far is returned.
                    int iFolderId = int.Parse(p_strFolderId);
                    // An id of zero or below, or one absent from the table, ends the walk and
                    // keeps the partial path; a parent of "0" therefore stops here.
                    if (iFolderId <= 0)
                        break;
                    if (!f_objHshTable.ContainsKey(iFolderId.ToString()))
                        break;
                    FolderObj objFld = (FolderObj)f_objHshTable[p_strFolderId];
                    p_strFolderId = objFld.ParentFolderId;
                    strPath = "\\" + objFld.strFolderName + strPath;
                } while (p_strFolderId != "4294967294");
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            return strPath;
        }

        /// <summary>
        /// to get value from the datatable instance into hashtable..
        /// </summary>
        private void getValueFromDataTableToHshTable(ref DataTable f_objDataTable, ref Hashtable f_objHshTable)
        {
            // Turns one parsed folder file into a FolderObj and stores it in the shared table
            // under its FolderId, so a later entry with the same id replaces the earlier one.
            try
            {
                FolderObj objFld = new FolderObj();
                /**** Use the last row only. ****/
                DataRow row = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];
                // Only the last row is read; an empty table makes the row lookup throw, the outer
                // catch logs it, and nothing is added. Columns other than the four names below are
                // ignored.
                foreach (DataColumn col in row.Table.Columns)
                {
                    /*** Fetch item only if the column name matches,value should not be null and length should not be equal to the 0 ****/
                    try
                    {                        
                        // DBNull or empty values leave the matching FolderObj field untouched, and
                        // a failure on one column is logged while the remaining columns are still
                        // read.
                        if (row[col.ColumnName] != System.DBNull.Value && row[col.ColumnName].ToString() != null && row[col.ColumnName].ToString() != string.Empty)
                        {                            
                            switch (col.ColumnName)
                            {
                                case "FolderName" :
                                    objFld.strFolderName = row[col.ColumnName].ToString();
                                    break;
                                case "ParentId":
                                    objFld.ParentFolderId = row[col.ColumnName].ToString();
                                    break;
                                case "FolderId":
                                    objFld.FolderId = row[col.ColumnName].ToString();
                                    break;
                                case "FolderType":
                                    objFld.FolderType = row[col.ColumnName].ToString();
                                    break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        m_objLogger.Error(e.Message);
                        m_objLogger.Error(e.StackTrace.ToString());
                    }
                }
                // The key is whatever FolderId held after the loop; the stored FolderObj is what
                // raiseFolderFoundEvent and getFolderPath later read.
                f_objHshTable[objFld.FolderId] = objFld;
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// to read OLK14 message file.
        /// </summary>
        /// <param name="p_StringFilePath"></param>
        private DataTable readOlk14File(string p_StringFilePath)
        {
            // Decodes one record file into a DataTable with a single row whose columns are created
            // on demand as properties are met. The file is a block of fixed-size descriptors
            // followed by the values in the same order, so all reads are strictly sequential.
            FileStream f_fsObj = null;
            BinaryReader binaryReader = null;
            DataTable dt = null;
            ArrayList al = null;
            try
            {
                int iDx = 0;
                // If opening the file fails, dt is still null and null is returned; a later
                // failure returns the table, possibly without its row.
                f_fsObj = new FileStream(p_StringFilePath, FileMode.Open, FileAccess.Read);
                binaryReader = new BinaryReader(f_fsObj);
                // Header layout as read here: record count at offset 20, two skipped bytes, a
                // four-byte header size at 24, six skipped bytes, then descriptors from offset 34.
                binaryReader.BaseStream.Position = 20;
                RecordInfo objro;
                dt = new DataTable();
                // The single row is created up front and added to the table only after every value
                // has been decoded.
                DataRow dr = dt.NewRow();
                al = new ArrayList(); //Will use it further to hold Record objs
                UInt16 recordCount = ReverseBytes(binaryReader.ReadUInt16());
                binaryReader.BaseStream.Position += 2;
                uint iHeaderSize = ReverseBytes(binaryReader.ReadUInt32());
                binaryReader.BaseStream.Position += 6;
                /**** Read all the fields and keep inside an arraylist for later processing ****/
                for (int i = 0; i < recordCount; i++)
                {
                    // Each descriptor is eight bytes: data type, identifier, four-byte size, two
                    // trailing bytes. With three records the descriptors span offsets 34 to 58.
                    objro = new RecordInfo();
                    objro.DataType = binaryReader.ReadByte();
                    objro.Indentifier = binaryReader.ReadByte();
                    objro.Size = (int)ReverseBytes(binaryReader.ReadUInt32());
                    al.Insert(iDx++, objro);
                    binaryReader.BaseStream.Position += 2;
                }
                // Undoes the last descriptor's two-byte skip, so the first value starts right
                // after the last size field; with three records that is offset 56, not 58.
                binaryReader.BaseStream.Position -= 2;

                for (int l = 0; l < al.Count; l++)
                {
                    string strName = string.Empty;
                    byte[] value = null;
                    RecordInfo rec = (RecordInfo)al[l];
                    string colName = string.Empty;
                    // The path picks the column map: paths containing ".olk14Folder" use the
                    // folder mapping, all others the email mapping. An empty column name means the
                    // value is skipped by its size.
                    if (p_StringFilePath.Contains(".olk14Folder"))
                        colName = getColumnNameForFolder(rec); /**** Update the logic to fetch all the processable fields here ****/                                                               
                    else
                        colName = getColumnNameForEmail(rec); /**** Update the logic to fetch all the processable fields here ****/
                    if (!string.IsNullOrEmpty(colName))
                    {
                        // Each case must leave the stream just past this record's bytes; reading
                        // fewer or more than rec.Size shifts every later value. Errors inside a
                        // case are swallowed, leaving the stream wherever the failed read stopped.
                        int DataType = rec.DataType;
                        switch (DataType)
                        {
                           /*** DataType = 3 : To fetch all the 32 bit or 64 bit numeric value ***/
                            case 3:
                                try
                                {
                                    // The condition reduces to identifier 0x7, 0x3 or 0x1; these,
                                    // like 0x6 below, read four bytes whatever rec.Size says and
                                    // store the number as text. Other identifiers are skipped by
                                    // their size.
                                    if (!(rec.Indentifier != 0x7 && rec.Indentifier != 0x3) ||
                                               rec.Indentifier == 0x1) //MessageSize,7015
                                    {
                                        /*** Guess all the data are in just 4 bytes, no other case except 0x1,0x7,036 by identifier as i know. ***/
                                        uint uVal = ReverseBytes(binaryReader.ReadUInt32());
                                        if (!dt.Columns.Contains(colName)) /**** As similar fields are created by other properties too ****/
                                        {
                                            dt.Columns.Add(colName);
                                        }
                                        dr[colName] = uVal.ToString();
                                    }
                                    else if (rec.Indentifier == 0x6) //MsgStatus
                                    {
                                        /*** i guess it is containing details related to mail like whether attachemnnt added etc,read periority, 
                                        whether to be added etc. leave it as it is.***/
                                        uint uVal = ReverseBytes(binaryReader.ReadUInt32());
                                        if (!dt.Columns.Contains(colName))/**** As similar fields are created by other properties too ****/
                                        {
                                            dt.Columns.Add(colName);
                                        }
                                        dr[colName] = uVal.ToString();
                                    }
                                    else
                                        binaryReader.BaseStream.Position += rec.Size; //Not known to us.
                                }
                                catch (Exception)
                                {
                                }
                                break;
                            /*** case 11 : To fetch BOOL value like if RE, FW etc ***/
                            case 0x0B:
                                try
                                {
                                    // Reads a single byte. For identifier 0x8 the column is true
                                    // when the byte is 1; for every other identifier the sense is
                                    // inverted and true means the byte was 0.
                                    Int16 boolint = binaryReader.ReadByte();
                                    if (!dt.Columns.Contains(colName))
                                        dt.Columns.Add(colName, typeof(bool));
                                    if (rec.Indentifier == 0x8) //RE
                                    {
                                        if (boolint == 1)
                                            dr[colName] = true;
                                        else
                                            dr[colName] = false;
                                    }
                                    else
                                    {
                                        if (boolint == 0) //FwHeader
                                            dr[colName] = true;
                                        else
                                            dr[colName] = false;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                break;
                             /*** case 31 : To fetch Unicode content ***/
                            case 0x1F:
                                try
                                {
                                    // Unicode values are big-endian UTF-16 of rec.Size bytes;
                                    // FolderName goes through RemoveInvalidCharsFromFileName so it
                                    // can serve as a file name.
                                    value = binaryReader.ReadBytes(rec.Size);
                                    strName = System.Text.Encoding.BigEndianUnicode.GetString(value, 0, value.Length);
                                    if (!dt.Columns.Contains(colName))
                                        dt.Columns.Add(colName);
                                    if (colName.Equals("FolderName")) /**** To avoide illegitimate chars in document name, confliction other features ****/
                                        strName = RemoveInvalidCharsFromFileName(strName);
                                    dr[colName] = strName; /**** Unicode string ****/
                                }
                                catch (Exception)
                                {
                                }
                                break;
                            /*** case 30 : To fetch ASCII content ****/
                            case 0x1E:
                                try
                                {
                                    value = binaryReader.ReadBytes(rec.Size);
                                    strName = System.Text.Encoding.ASCII.GetString(value, 0, value.Length);
                                    if (!dt.Columns.Contains(colName))
                                        dt.Columns.Add(colName);
                                    // An ASCII value fills the column only while it is empty for
                                    // this row, so a Unicode value stored earlier under the same
                                    // name is kept.
                                    string existingValue = dr[colName].ToString();
                                    if (String.IsNullOrEmpty(existingValue)) //Some of the properties are filled with Unicode content and later part has some ASCII content.
                                        dr[colName] = strName;
                                }
                                catch (Exception)
                                {
                                }
                                break;
                            /*** case 13 : To fetch to read some of the 32 bit numeric value and few for time , BODY etc ****/
                            case 0x0D:
                                try
                                {
                                    value = binaryReader.ReadBytes(rec.Size);
                                    // Identifiers 0x21 and 0x5 hold attachment blobs, decoded by
                                    // readAttachmentProperty, which adds its own columns; 0x80
                                    // holds category ids; anything else goes to readEmbeededValue.
                                    if (rec.Indentifier == 0x21 || rec.Indentifier == 0x5) //Received - type 4  Attachment
                                        readAttachmentProperty(value, ref dr, colName,ref dt);
                                    else if (rec.Indentifier == 0x80) //Categotoris
                                    {
                                        // Category ids are four bytes each, so the count is Size /
                                        // 4: a Size of 12 yields three ids read at offsets 0, 4
                                        // and 8. The cast to byte takes the count modulo 256.
                                        byte noOfCategoryIDs = (byte)(rec.Size / 4);
                                        int[] arrCategoryIDs = new int[noOfCategoryIDs];
                                        for (int f = 0; f < noOfCategoryIDs; f++)
                                        {
                                            arrCategoryIDs[f] = (int)ReverseBytes(BitConverter.ToUInt32(value, f * 4));
                                        }
                                        if (!dt.Columns.Contains(colName))
                                            dt.Columns.Add(colName);
                                        readCategoriesForDataTable(noOfCategoryIDs, arrCategoryIDs, ref dr, colName,ref dt);
                                    }
                                    else
                                    {
                                        if (!dt.Columns.Contains(colName))
                                            dt.Columns.Add(colName);
                                        readEmbeededValue(value, ref dr, colName);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                break;
                               /*** case 7 : To affect date related properties like modified date, created date, received date etc ****/
                            case 0x07:
                                try
                                {
                                    value = binaryReader.ReadBytes(rec.Size);
                                    // The bytes are turned into a second count by ReverseBytes and
                                    // added to 1 January 1904; a value of 86400 gives 2 January
                                    // 1904. The column is typed DateTime rather than text.
                                    Int64 tim = ReverseBytes(value);
                                    DateTime dtVal = new DateTime(1904, 1, 1).AddSeconds(tim);
                                    if (!dt.Columns.Contains(colName))
                                    {
                                        DataColumn dc = new DataColumn(colName, typeof(DateTime));
                                        dt.Columns.Add(dc);
                                    }
                                    dr[colName] = dtVal;
                                }
                                catch (Exception)
                                {
                                }
                                break;
                             /***  case 32 32nd digit content : To Fetch FolderType***/
                            case 0x20:
                                try
                                {
                                    // Reads four bytes regardless of rec.Size and stores the
                                    // unsigned number as text.
                                    uint uVal = ReverseBytes(binaryReader.ReadUInt32());
                                    if (!dt.Columns.Contains(colName))
                                        dt.Columns.Add(colName);
                                    dr[colName] = uVal.ToString();
                                }
                                catch (Exception)
                                {
                                }
                                break;
                            /*** Unsigned Int 16 : To Fetch importance.**/
                            case 0x02:
                                try
                                {
                                    // Reads two bytes regardless of rec.Size and stores the number
                                    // as text.
                                    UInt16 uVal = ReverseBytes(binaryReader.ReadUInt16());
                                    if (!dt.Columns.Contains(colName))
                                        dt.Columns.Add(colName);
                                    dr[colName] = uVal.ToString();
                                }
                                catch (Exception)
                                {
                                }
                                break;
                            default:
                                // Unknown data types are skipped by their declared size so the
                                // following values stay aligned.
                                binaryReader.BaseStream.Position += rec.Size;
                                break;
                        }
                    }
                    else
                        binaryReader.BaseStream.Position += rec.Size;                    
                }
                // Because the row is added last, a table returned after an error has its columns
                // but no row.
                dt.Rows.Add(dr);
            }

            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            finally
            {
                // The FileStream is disposed here; the BinaryReader wrapping it is only dropped,
                // not disposed separately.
                if (f_fsObj != null)
                {
                    f_fsObj.Dispose();
                    f_fsObj = null;
                }
                if (binaryReader != null) 
                    binaryReader = null;
                if (al != null)
                {
                    al.Clear();
                    al = null;
                }
            }
            return dt;
            /**** ends ****/
        }

        /// <summary>
        /// to remove any invalid character for saving a file in Windows configuration.
        /// </summary>
        internal static string RemoveInvalidCharsFromFileName(string filename)
        {
            // Replaces each character the platform rejects in file names with '_' and then cuts
            // the result to at most 250 characters. On Windows "a/b?" becomes "a_b_". A null
            // filename throws on the first Replace.
            string sanitisedNamePart = filename;

            foreach (var c in System.IO.Path.GetInvalidFileNameChars())
            {
                sanitisedNamePart = sanitisedNamePart.Replace(c, '_');
            }

            if (sanitisedNamePart.Length > 250)
            {
                sanitisedNamePart = sanitisedNamePart.Substring(0, 250);
            }

            return sanitisedNamePart;
        }

        /// <summary>
        /// to reverse Byte order follow by Bit order switch
        /// </summary>
        /// <param name="p_byteValue"></param>
        public long ReverseBytes(byte[] p_byteValue)
        {
            // Copies bytes from the end of the input downward into the front of a new array of
            // equal length, then reads its first eight bytes with BitConverter.ToInt64, which uses
            // the host's byte order. An input shorter than eight bytes makes ToInt64 throw; the
            // error is logged and 0 returned.
            long iVal = 0;
            byte[] btValue = null;
            try
            {
                int c = 0;
                btValue = new byte[p_byteValue.Length];
                for (int i = p_byteValue.Length - 1; i > 0; i--)
                {
                    btValue[c] = p_byteValue[i];
                    c++;
                }
                iVal = BitConverter.ToInt64(btValue, 0);
                btValue = null;
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            return iVal;
        }

        /// <summary>
        /// to read data from identifier 0x21
        /// </summary>
        private void readAttachmentProperty(byte[] bt, ref DataRow f_Row, string f_strColumnName, ref DataTable p_objDataTable)
        {
            // Reads an attachment blob in one of two layouts chosen by its first two bytes: zero
            // means a list of sized attachment parts; anything else means a header of property
            // descriptors whose body record holds the attachments.
            byte[] btArr = null;
            List<ushort> lushortSize = null;
            MemoryStream f_ms = null;
            BinaryReader binaryReader = null;
            bool blFlag = false;
            ArrayList alAll = null;
            try
            {                
                f_ms = new MemoryStream(bt);
                binaryReader = new BinaryReader(f_ms);
                /*** read the count of Attchement ***/

                ushort attCount = ReverseBytes(binaryReader.ReadUInt16());
                /**** ends ****/
                if (!p_objDataTable.Columns.Contains("AttachmentCount")) /*** To avoid if other properties get executed parallel to this..***/
                    p_objDataTable.Columns.Add("AttachmentCount");
                lushortSize = new List<ushort>();
                // Zero layout: a count, that many two-byte sizes, then the parts back to back.
                // Example with a leading 0, count 2 and sizes 10 and 20: AttachmentCount is 2, the
                // sizes sit at offsets 4 and 6, the first part at 8..17, the second at 18..37.
                if (attCount == 0)
                {
                    ushort finalCount = ReverseBytes(binaryReader.ReadUInt16());
                    f_Row["AttachmentCount"] = finalCount;
                    for (int i = 0; i < finalCount; i++)
                    {
                        lushortSize.Add(ReverseBytes(binaryReader.ReadUInt16()));
                    }
                    for (int b = 0; b < lushortSize.Count; b++)
                    {
                        btArr = new byte[lushortSize[b]];
                        // Copies from the current position in bt; the position then advances by
                        // the same size, so the next part starts right after.
                        Array.Copy(bt, binaryReader.BaseStream.Position, btArr, 0, lushortSize[b]);
                        processAttachment(btArr, ref f_Row, blFlag, ref p_objDataTable, true);
                        binaryReader.BaseStream.Position += lushortSize[b];
                    }
                }
                else
                {
                    // Other layout: skip two bytes, read the header size at offset 4, skip six
                    // more, landing at offset 14, where getListOfAttachmentProperty also starts
                    // its descriptors.
                    binaryReader.BaseStream.Position += 2; //removing unused data - 1f
                    uint iHeader = ReverseBytes(binaryReader.ReadUInt32());
                    binaryReader.BaseStream.Position += 6;
                    // The guard keeps a header size larger than the blob from driving the copy
                    // below; the exception is logged by the catch and nothing is stored.
                    if (iHeader > (uint)bt.Length)
                        throw new InvalidDataException("Attachment header size " + iHeader + " exceeds property size " + bt.Length + ".");
                    byte[] btSmall = new byte[iHeader];
                    Array.Copy(bt, 0, btSmall, 0, iHeader);
                    // Descriptors are parsed from the header bytes alone; values start right after
                    // the header, hence the jump to iHeader.
                    alAll = getListOfAttachmentProperty(btSmall, iHeader);
                    binaryReader.BaseStream.Position = iHeader;
                    for (int p = 0; p < alAll.Count; p++)
                    {
                        RecordInfo rec = (RecordInfo)alAll[p];
                        // Only the record with data type 0xD and identifier 0x01 is copied out;
                        // every other record is skipped by its size.
                        if (rec.DataType == 0xD && rec.Indentifier == 0x01)//Body
                        {
                            btArr = new byte[rec.Size];
                            Array.Copy(bt, binaryReader.BaseStream.Position, btArr, 0, rec.Size);
                        }
                        else
                            binaryReader.BaseStream.Position += rec.Size;
                    }
                    // When no such record exists btArr stays null and no attachment is processed.
                    if (btArr != null)
                        processAttachment(btArr, ref f_Row, ref p_objDataTable);
                    btSmall = null;
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            finally
            {
                if (f_ms != null)
                {
                    f_ms.Dispose();
                    f_ms = null;
                }
                if (binaryReader != null)
                    binaryReader = null;
                btArr = null;
                if (alAll != null)
                {
                    alAll.Clear();
                    alAll = null;
                }
            }
        }

        /// <summary>
        /// to process single attachment content..
        /// </summary>
        /// <param name="btArr"></param>
        /// <param name="p_Row"></param>
        /// <param name="p_SingleAtt"></param>
        private void processAttachment(byte[] btArr, ref DataRow p_Row, bool p_SingleAtt, ref DataTable p_objDataTable)
        {
            // Decodes one attachment part whose property list sits behind a variable header. It
            // records a length value in AttachmentSourceFileNo and appends strings to columns
            // chosen by getAttColumnName, so repeated attachments accumulate in one row.
            MemoryStream ms = null;
            BinaryReader bin = null;
            ArrayList al = null;
            int i = 0;
            int l = 0;
            string strAttFileNo = string.Empty;
            try
            {
                ms = new MemoryStream(btArr);
                bin = new BinaryReader(ms);
                ushort count = ReverseBytes(bin.ReadUInt16());
                bin.BaseStream.Position += 2;
                uint iHeaderSize = ReverseBytes(bin.ReadUInt32());
                // Jumps over iHeaderSize bytes counted from offset 8, then reads an eight-byte
                // value compared with a fixed constant.
                bin.BaseStream.Position += iHeaderSize;
                Int64 lenVal = bin.ReadInt64();
                // If the value differs, the position moves back four bytes net and the eight bytes
                // starting there are read instead.
                if (4931513495885606243 != lenVal)
                {
                    bin.BaseStream.Position -= 8;
                    bin.BaseStream.Position += 4;
                    lenVal = bin.ReadInt64();
                    /*** Will Erase next Sequence Number with next Part ***/
                }
                uint iLen = ReverseBytes(bin.ReadUInt32());
                if (!p_objDataTable.Columns.Contains("AttachmentSourceFileNo"))
                    p_objDataTable.Columns.Add("AttachmentSourceFileNo");
                // Each call appends a comma and the length: an empty column becomes ",12", and a
                // second attachment makes it ",12,30".
                strAttFileNo = p_Row["AttachmentSourceFileNo"].ToString();

                p_Row["AttachmentSourceFileNo"] = strAttFileNo + "," + iLen;
                bin.BaseStream.Position += 4;
                ushort iAttFilePropCount;
                // A leading byte of 1 is skipped before the two-byte property count; any other
                // byte is put back and read as the count's first byte.
                int chkByt = bin.ReadByte();
                if (chkByt == 1)
                    iAttFilePropCount = ReverseBytes(bin.ReadUInt16()); //it is for smaller attachments.
                else
                {
                    bin.BaseStream.Position -= 1;
                    iAttFilePropCount = ReverseBytes(bin.ReadUInt16()); //applicable for large files
                }
                al = new ArrayList(iAttFilePropCount);
                // Twelve bytes sit between the count and the first descriptor; descriptors then
                // use the eight-byte layout with the final two-byte skip undone, as in
                // readOlk14File.
                bin.BaseStream.Position += 12;
                for (i = 0; i < iAttFilePropCount; i++)
                {
                    RecordInfo objro = new RecordInfo();
                    objro.DataType = bin.ReadByte();
                    objro.Indentifier = bin.ReadByte();
                    objro.Size = (int)ReverseBytes(bin.ReadUInt32());
                    al.Insert(l++, objro);
                    bin.BaseStream.Position += 2;
                }
                bin.BaseStream.Position -= 2;
                for (int x = 0; x < al.Count; x++)
                {
                    string strName = string.Empty;
                    string strNameNew = string.Empty;
                    byte[] value = null;
                    RecordInfo rec = (RecordInfo)al[x];
                    string colName = getAttColumnName(rec);
                    if (!string.IsNullOrEmpty(colName))
                    {
                        int DataType = rec.DataType;
                        switch (DataType)
                        {
                            // Unicode values are appended after ";" and ASCII ones after ",", so a
                            // column that starts empty holds ";a.txt" after one attachment and
                            // ";a.txt;b.pdf" after two.
                            case 0x1F: //unicode content
                                {
                                    try
                                    {
                                        value = bin.ReadBytes(rec.Size);
                                        strName = System.Text.Encoding.BigEndianUnicode.GetString(value, 0, value.Length);
                                        if (!p_objDataTable.Columns.Contains(colName))
                                            p_objDataTable.Columns.Add(colName);
                                        strNameNew = p_Row[colName].ToString();
                                        p_Row[colName] = strNameNew + ";" + strName;
                                    }
                                    catch (Exception) //("invalid Data Type");
                                    {
                                    }
                                    break;
                                }
                            case 0x1E: //ASCII
                                {
                                    try
                                    {
                                        value = bin.ReadBytes(rec.Size);
                                        strName = System.Text.Encoding.ASCII.GetString(value, 0, value.Length);
                                        if (!p_objDataTable.Columns.Contains(colName))
                                            p_objDataTable.Columns.Add(colName);
                                        strNameNew = p_Row[colName].ToString();
                                        p_Row[colName] = strNameNew + "," + strName;
                                    }
                                    catch (Exception) //("invalid Data Type");
                                    {
                                    }
                                    break;
                                }
                            default:
                                {
                                    bin.BaseStream.Position += rec.Size;
                                    break;
                                }
                        }
                    }
                    else
                        bin.BaseStream.Position += rec.Size;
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
                if (bin != null)
                    bin = null;

                if (al != null)
                {
                    al.Clear();
                    al = null;
                }
            }
        }

        /// <summary>
        /// to process single attachment content..but in bit different manner.
        /// </summary>
        /// <param name="btArr"></param>
        /// <param name="p_Row"></param>
        /// <param name="p_SingleAtt"></param>
        private void processAttachment(byte[] btArr, ref DataRow p_Row, bool p_SingleAtt, ref DataTable p_objDataTable, bool p_blVaue)
        {
            // Decodes one attachment part of the zero layout from readAttachmentProperty. Its
            // header is a two-byte count, two skipped bytes, a four-byte size and four more
            // skipped bytes, so descriptors start at offset 12.
            MemoryStream ms = null;
            BinaryReader bin = null;
            ArrayList al = null;
            int i = 0;
            int l = 0;
            string strAttFileNo = string.Empty;
            try
            {
                ms = new MemoryStream(btArr);
                bin = new BinaryReader(ms);

                ushort iAttFilePropCount = ReverseBytes(bin.ReadUInt16());
                bin.BaseStream.Position += 2;
                uint iHeaderSize = ReverseBytes(bin.ReadUInt32());
                bin.BaseStream.Position += 4;
                al = new ArrayList(iAttFilePropCount);
                // Descriptors here are type, identifier, two skipped bytes and a four-byte size,
                // with nothing after the size; values therefore begin at 12 + 8 × count, offset 28
                // for two properties.
                for (i = 0; i < iAttFilePropCount; i++)
                {
                    RecordInfo objro = new RecordInfo();
                    objro.DataType = bin.ReadByte();
                    objro.Indentifier = bin.ReadByte();
                    bin.BaseStream.Position += 2;
                    objro.Size = (int)ReverseBytes(bin.ReadUInt32());
                    al.Insert(l++, objro);
                }
                for (int x = 0; x < al.Count; x++)
                {
                    string strName = string.Empty;
                    string strNameNew = string.Empty;
                    byte[] value = null;
                    RecordInfo rec = (RecordInfo)al[x];
                    string colName = getAttColumnName(rec);
                    if (!string.IsNullOrEmpty(colName))
                    {
                        int DataType = rec.DataType; 
                        // Unicode values and four-byte numbers are appended after ";", ASCII after
                        // ","; the numeric case reads four bytes whatever rec.Size says.
                        switch (DataType)
                        {
                            case 31: //unicode content
                                {
                                    try
                                    {
                                        value = bin.ReadBytes(rec.Size);
                                        strName = System.Text.Encoding.BigEndianUnicode.GetString(value, 0, value.Length);
                                        if (!p_objDataTable.Columns.Contains(colName))
                                            p_objDataTable.Columns.Add(colName);
                                        strNameNew = p_Row[colName].ToString();
                                        p_Row[colName] = strNameNew + ";" + strName;
                                    }
                                    catch (Exception) //("invalid Data Type");
                                    {
                                    }
                                    break;
                                }
                            case 3: //type case
                                {
                                    try
                                    {
                                        uint uNum = ReverseBytes(bin.ReadUInt32());
                                        if (!p_objDataTable.Columns.Contains(colName))
                                            p_objDataTable.Columns.Add(colName);
                                        strNameNew = p_Row[colName].ToString();
                                        p_Row[colName] = strNameNew + ";" + uNum;
                                    }
                                    catch (Exception)//("invalid Data Type");
                                    {
                                    }
                                    break;
                                }
                            case 30: //ASCII
                                {
                                    try
                                    {
                                        value = bin.ReadBytes(rec.Size);
                                        strName = System.Text.Encoding.ASCII.GetString(value, 0, value.Length);
                                        if (!p_objDataTable.Columns.Contains(colName))
                                            p_objDataTable.Columns.Add(colName);
                                        strNameNew = p_Row[colName].ToString();
                                        p_Row[colName] = strNameNew + "," + strName;
                                    }
                                    catch (Exception) //("invalid Data Type");
                                    {
                                    }
                                    break;
                                }
                            default:
                                {
                                    bin.BaseStream.Position += rec.Size;
                                    break;
                                }
                        }
                    }
                    else
                        bin.BaseStream.Position += rec.Size;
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
                if (bin != null)
                    bin = null;
                if (al != null)
                {
                    al.Clear();
                    al = null;
                }

            }
        }

        /// <summary>
        /// to get list of Attachment Properties.
        /// </summary>
        /// <param name="btArrAtt"></param>
        /// <param name="p_HeaderSize"></param>
        /// <returns></returns>
        private ArrayList getListOfAttachmentProperty(byte[] btArrAtt, uint p_HeaderSize)
        {
            // Parses attachment property descriptors from the header bytes only, starting at
            // offset 14, the point readAttachmentProperty reaches after its header fields.
            ArrayList al = null;
            MemoryStream f_ms = null;
            BinaryReader binaryReader = null;
            RecordInfo objro;
            int iDx = 0;
            try
            {
                f_ms = new MemoryStream(btArrAtt);
                binaryReader = new BinaryReader(f_ms);
                //Emulate Readrestof file/msg routine - ignoring attachment records details.
                binaryReader.BaseStream.Position += 14;
                al = new ArrayList(); //Will use it further to hold Record objs
                // Each descriptor is type, identifier, two skipped bytes, a two-byte size and two
                // more skipped bytes. The do-while reads at least one descriptor and stops once
                // the position reaches p_HeaderSize: with a header of 30, descriptors at 14 and 22
                // are read and the loop ends at 30.
                do
                {
                    objro = new RecordInfo();
                    objro.DataType = binaryReader.ReadByte();
                    objro.Indentifier = binaryReader.ReadByte();
                    binaryReader.BaseStream.Position += 2;
                    objro.Size = ReverseBytes(binaryReader.ReadUInt16());
                    al.Insert(iDx++, objro);
                    binaryReader.BaseStream.Position += 2;
                } while (binaryReader.BaseStream.Position < p_HeaderSize);
            }
            catch (Exception e)
            {
                // Reading past the buffer end is logged, and the list built so far is still
                // returned.
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            finally
            {
                if (f_ms != null)
                {
                    f_ms.Dispose();
                    f_ms = null;
                }
                if (binaryReader != null)
                    binaryReader = null;
            }
            return al;
        }

        /// <summary>
        /// to process folder's attachment.
        /// </summary>
        private void processAttachment(byte[] btArr, ref DataRow f_Row, ref DataTable p_objDataTable)
        {
            // Splits the body record of the header layout into attachment parts: a four-byte
            // count, that many two-byte sizes, then the parts. The first part is treated as
            // padding and skipped.
            MemoryStream f_ms = null;
            BinaryReader binaryReader = null;
            List<ushort> lushortSize = null;
            byte[] btArrSingle = null;
            string strAttFileNo = string.Empty;
            try
            {
                f_ms = new MemoryStream(btArr);
                binaryReader = new BinaryReader(f_ms);
                uint attCount = ReverseBytes(binaryReader.ReadUInt32());                
                if (!p_objDataTable.Columns.Contains("AttachmentCount"))
                    p_objDataTable.Columns.Add("AttachmentCount");
                // AttachmentCount excludes the padding part, so a count of 3 stores 2.
                f_Row["AttachmentCount"] = attCount - 1;
                // Capacity is capped at half the buffer length, the most two-byte sizes the buffer
                // could hold, so a large count cannot force a large allocation up front.
                lushortSize = new List<ushort>((int)Math.Min(attCount, (uint)(btArr.Length / 2)));
                for (ushort j = 0; j < attCount; j++)
                {
                    lushortSize.Add(ReverseBytes(binaryReader.ReadUInt16()));
                }
                // Example with sizes 4, 10 and 20: the sizes end at offset 10, the padding covers
                // 10..13, the first attachment 14..23 and the second 24..43, each handed to
                // readSingleAttachment.
                for (int i = 0; i < lushortSize.Count; i++)
                {
                    if (i == 0)
                        binaryReader.BaseStream.Position += lushortSize[i]; //0  padding
                    else
                    {
                        btArrSingle = new byte[lushortSize[i]];
                        Array.Copy(btArr, binaryReader.BaseStream.Position, btArrSingle, 0, lushortSize[i]);
                        binaryReader.BaseStream.Position += lushortSize[i];
                        readSingleAttachment(btArrSingle, ref f_Row,ref p_objDataTable);
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            finally
            {
                if (f_ms != null)
                {
                    f_ms.Dispose();
                    f_ms = null;
                }
                if (binaryReader != null)
                    binaryReader = null;
            }
        }

        /// <summary>
        /// to read single Attachment.
        /// </summary>
        private void readSingleAttachment(byte[] btArr,ref DataRow f_Row, ref DataTable p_objDataTable)
        {
            // Decodes one attachment part from processAttachment: a two-byte property count,
            // twelve skipped bytes, then descriptors from offset 14 in the type, identifier,
            // four-byte size and two-byte gap layout, with the final gap undone.
            ArrayList al = null;
            MemoryStream f_ms = null;
            BinaryReader binaryReader = null;
            int iDx = 0;
            try
            {
                f_ms = new MemoryStream(btArr);
                binaryReader = new BinaryReader(f_ms);
                ushort attCount = ReverseBytes(binaryReader.ReadUInt16());
                al = new ArrayList(attCount);
                binaryReader.BaseStream.Position += 12;
                for (int i = 0; i < attCount; i++) // from here property handling starts...
                {
                    RecordInfo objro = new RecordInfo();
                    objro.DataType = binaryReader.ReadByte();
                    objro.Indentifier = binaryReader.ReadByte();
                    objro.Size = (int)ReverseBytes(binaryReader.ReadUInt32());
                    al.Insert(iDx++, objro);
                    binaryReader.BaseStream.Position += 2;
                }
                binaryReader.BaseStream.Position -= 2;
                for (int l = 0; l < al.Count; l++)
                {
                    string strName = string.Empty;
                    string strNameNew = string.Empty;
                    byte[] value = null;
                    RecordInfo rec = (RecordInfo)al[l];
                    string colName = getAttColumnName(rec);
                    if (!string.IsNullOrEmpty(colName))
                    {
                        int DataType = rec.DataType;
                        switch (DataType)
                        {
                            // Unlike the processAttachment overloads, both Unicode and ASCII
                            // values are appended after "," here, so one column can hold values
                            // joined with different separators depending on which path filled it.
                            case 0x1F: //unicode content
                                {
                                    try
                                    {
                                        value = binaryReader.ReadBytes(rec.Size);
                                        strName = System.Text.Encoding.BigEndianUnicode.GetString(value, 0, value.Length);
                                        if (!p_objDataTable.Columns.Contains(colName))
                                            p_objDataTable.Columns.Add(colName);
                                        strNameNew = f_Row[colName].ToString();
                                        f_Row[colName] = strNameNew + "," + strName;
                                    }
                                    catch (Exception) //("invalid Data Type");
                                    {
                                    }
                                    break;
                                }
                            case 0x1E: //ASCII
                                {
                                    try
                                    {
                                        value = binaryReader.ReadBytes(rec.Size);
                                        strName = System.Text.Encoding.ASCII.GetString(value, 0, value.Length);
                                        if (!p_objDataTable.Columns.Contains(colName))
                                            p_objDataTable.Columns.Add(colName);
                                        strNameNew = f_Row[colName].ToString();
                                        f_Row[colName] = strNameNew + "," + strName;
                                    }
                                    catch (Exception) //("invalid Data Type");
                                    {
                                    }
                                    break;
                                }
                            default:
                                {
                                    binaryReader.BaseStream.Position += rec.Size;
                                    break;
                                }
                        }
                    }
                    else
                        binaryReader.BaseStream.Position += rec.Size;
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            finally
            {
                if (f_ms != null)
                {
                    f_ms.Dispose();
                    f_ms = null;
                }
                if (binaryReader != null) 
                    binaryReader = null;
                if (al != null)
                {
                    al.Clear();
                    al = null;
                }
            }

        }

    }
}
