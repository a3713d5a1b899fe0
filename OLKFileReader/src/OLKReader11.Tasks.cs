using System;
using System.IO;
using System.Text;
using TORTEZA.Reader.Reader2;
using System.Collections;
using System.Data;
using TORTEZA.Reader;
using System.Collections.Generic;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;
using TORTEZA.MailExaminerCommon;
using System.Diagnostics;
using TORTEZA.MessagingHelper;
using TimeZoneConverter;

namespace OLKFileReader
{
    public partial class OLKReader11 : IOLKReader, IReader2, IReader
    {
        #region Task Part

        //=================================== Task Part ===========================================================
        void SysMapTaskProperties(ref TaskItem sysTasksItem, ref TasksItem objTask)
        {
            // Copies a parsed TasksItem onto the TaskItem that is published. A field is copied
            // only when the source has a value: a non-empty string, or a date later than
            // DateTime.MinValue. For absent fields the TaskItem keeps whatever it already holds.
            // An exception is logged and leaves the item partly mapped.
            try
            {
                sysTasksItem.m_objIPMClassType = IPMClassType.ActiveSyncTask;
                sysTasksItem.Complete = objTask.IsCompleted;
                // A completed task is forced to 100 percent. An open task's PercentComplete is not
                // touched here.
                if (objTask.IsCompleted == true)
                {
                    // If task is completed then set Percent Complete to 100.
                    sysTasksItem.PercentComplete = 100;
                }
                if (objTask.CompletedTime > DateTime.MinValue)
                {
                    sysTasksItem.DateCompleted = objTask.CompletedTime;
                }
                if (string.IsNullOrEmpty(objTask.TaskFilePath) == false) sysTasksItem.SourceFilePath = objTask.TaskFilePath;
                // Trailing semicolons are trimmed from the category list, so "Red;Blue;" becomes
                // "Red;Blue"; inner separators stay.
                if (string.IsNullOrEmpty(objTask.Categories) == false) sysTasksItem.Categories = objTask.Categories.TrimEnd(new char[] { ';' });
                if (objTask.CreationTime > DateTime.MinValue) sysTasksItem.CreationTime = objTask.CreationTime;
                if (objTask.CompletedTime > DateTime.MinValue) sysTasksItem.DateCompleted = objTask.CompletedTime;
                if (objTask.StartDate > DateTime.MinValue) sysTasksItem.StartDate = objTask.StartDate;
                if (objTask.DueDate > DateTime.MinValue) sysTasksItem.DueDate = objTask.DueDate;
                // A reminder time later than DateTime.MinValue is what marks the reminder as set.
                // Without one, ReminderSet is left as it was.
                if (objTask.RemainderTime > DateTime.MinValue)
                {
                    sysTasksItem.ReminderTime = objTask.RemainderTime;
                    sysTasksItem.ReminderSet = true;
                }
                if (string.IsNullOrEmpty(objTask.Subject) == false) sysTasksItem.Subject = objTask.Subject;
                // The body format is chosen in the order HTML, RTF, plain. The HTML body wins if
                // it contains any of the markers HTML, </FONT>, </DIV> or </SPAN>; the text is
                // upper-cased first, so case does not matter.
                if ((string.IsNullOrEmpty(objTask.HtmlBody) == false) && (objTask.HtmlBody.ToUpper().Contains("HTML") == true || objTask.HtmlBody.ToUpper().Contains("</FONT>") == true || objTask.HtmlBody.ToUpper().Contains("</DIV>") == true || objTask.HtmlBody.ToUpper().Contains("</SPAN>") == true))
                {
                    sysTasksItem.BodyFormat = (int)BodyFormat.HTML;
                    sysTasksItem.HTMLBody = objTask.HtmlBody;
                }
                else if ((string.IsNullOrEmpty(objTask.RtfBody) == false) && (objTask.RtfBody.ToUpper().Contains("{\\RTF") == true))
                {
                    // RTF is used only when the HTML test failed and the RTF text contains "{\rtf"
                    // in any letter case.
                    sysTasksItem.BodyFormat = (int)BodyFormat.RTF;
                    sysTasksItem.RTFBody = objTask.RtfBody;
                }
                else
                {
                    // Fallback to plain text from TextBody, which may itself be null or empty.
                    sysTasksItem.BodyFormat = (int)BodyFormat.Plain;
                    sysTasksItem.Body = objTask.TextBody;
                }
                // Status compares the task's dates with the local clock at mapping time. A
                // completed task wins; next, a due date in the future with a start already past
                // means in progress; next, a start still ahead means not started. A task matching
                // none of these, such as an overdue one, keeps its existing Status.
                if (sysTasksItem.Complete == true)
                    sysTasksItem.Status = TORTEZA.SysMessagingItems.Status.Completed;
                else if (sysTasksItem.DueDate > DateTime.Now && sysTasksItem.StartDate < DateTime.Now)
                    sysTasksItem.Status = TORTEZA.SysMessagingItems.Status.Inprogress;
                else if (sysTasksItem.StartDate > DateTime.Now)
                    sysTasksItem.Status = TORTEZA.SysMessagingItems.Status.NotStarted;
                // Priority arrives as text because readOlk14Task stores the 16-bit value in an
                // untyped, and therefore string, DataTable column. "2" maps to high, "4" to low,
                // and any other non-empty value to normal. An empty value leaves both Priority and
                // Importance unchanged.
                if (string.IsNullOrEmpty(objTask.Priority) == false)
                {
                    if (objTask.Priority == "2")
                    {
                        sysTasksItem.Priority = (int)TORTEZA.SysMessagingItems.Priority.High;
                        sysTasksItem.Importance = (int)Importance.High;
                    }
                    else if (objTask.Priority == "4")
                    {
                        sysTasksItem.Priority = (int)TORTEZA.SysMessagingItems.Priority.Low;
                        sysTasksItem.Importance = (int)Importance.Low;
                    }
                    else
                    {
                        sysTasksItem.Priority = (int)TORTEZA.SysMessagingItems.Priority.Normal;
                        sysTasksItem.Importance = (int)Importance.Normal;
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
        /// Places a mapped task in a folder and fires eventTaskFound. Returns true once that point
        /// is reached, whether or not a handler is attached, and false if anything on the way
        /// throws.
        /// </summary>
        bool raiseTaskFoundEvent(ref TaskItem sysTasksItem, ref TasksItem objTask, uint p_EventCount)
        {
            bool eventSucceeded = false;
            try
            {
                // The item's folder ID is tagged as a task folder before its path is worked out.
                sysTasksItem.Task_ID.m_objFolderID.m_FolderType = FolderType.Task;
                // A parent ID already in m_objHshTable is a known folder. The item path is the
                // mailbox name plus getFolderPath's result, wrapped in backslashes: if
                // getFolderPath returns "\Tasks" for mailbox "Box", the path is "\Box\Tasks\".
                if (m_objHshTable.ContainsKey(objTask.ParentId) == true)
                {
                    sysTasksItem.FolderPath = "\\" + m_strMailBoxName + getFolderPath(ref m_objHshTable, objTask.ParentId) + "\\";
                    // During a scan, the folder's item count in m_objOlkFolders is raised and
                    // written back. A missing entry or failed cast is ignored, so the task is
                    // still reported.
                    if (m_blScanningIsInProgress)
                    {
                        // increment item count of current folder
                        try
                        {
                            Folder objfolder1 = (Folder)m_objOlkFolders[objTask.ParentId];
                            objfolder1.FolderItemCount++;
                            m_objOlkFolders[objTask.ParentId] = objfolder1;
                        }
                        catch { }
                    }
                }
                else
                {
                    //Recovered folder case.
                    f_RecoveredFolderCnt++;

                    // The parent is unknown, so a folder named "Recovered Folder(n)" is created
                    // under the mailbox, where n is the shared counter just incremented; the first
                    // such folder is "Recovered Folder(1)". Its entry goes into m_objHshTable, so
                    // later items with the same parent take the known-folder branch instead of
                    // creating another folder.
                    FolderObj objFolderReader = new FolderObj();
                    objFolderReader.FolderId = objTask.ParentId;
                    objFolderReader.ParentFolderId = m_strMailBoxID;
                    objFolderReader.strFolderName = "Recovered Folder(" + f_RecoveredFolderCnt + ")";
                    objFolderReader.FolderType = FolderType.Task.ToString();
                    m_objHshTable[objFolderReader.FolderId] = objFolderReader;
                    Folder objFolder = new Folder(new FolderID(m_strReaderID, m_strMailBoxID, objFolderReader.FolderId), m_strMailBoxName, m_strMailBoxID, objFolderReader.strFolderName);
                    objFolder.m_folderPath = getFolderPath(ref m_objHshTable, objFolderReader.FolderId);
                    objFolder.m_FolderType = FolderType.Task;
                    // The count starts at 1 because the current task is the folder's first item.
                    objFolder.FolderItemCount = 1;
                    objFolder.m_folderPath = "\\" + m_strMailBoxName + objFolder.m_folderPath + "\\";
                    // Keyed by the folder ID, which is the task's ParentId, matching the key the
                    // known-folder branch looks up.
                    m_objOlkFolders[objFolder.m_objFolderID.m_strFolderID] = objFolder;
                    // Subscribers learn of the new folder before the task that created it is
                    // raised.
                    if (eGetFolder != null)
                        eGetFolder(objFolder);
                }
                // The task event fires in both branches.
                if (eventTaskFound != null)
                    eventTaskFound(sysTasksItem);
                eventSucceeded = true;
            }
            catch (Exception ex)
            {
                eventSucceeded = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return eventSucceeded;
        }

        /// <summary>
        /// Parses one .olk14Task file into a DataTable with a single row. Layout: at offset 20
        /// comes a big-endian 16-bit record count, then 2 skipped bytes, a 32-bit total size and 6
        /// skipped bytes. Next is one 8-byte table entry per record, then the record data in table
        /// order. Returns null if the file cannot be opened. If parsing fails partway, it returns a
        /// table that may have columns but no row.
        /// </summary>
        DataTable readOlk14Task(string p_strFilePath)
        {
            FileStream objFile = null;
            BinaryReader br = null;
            DataTable dt = null;
            ArrayList arrRecord = null;
            try
            {
            // Opened read-only. A missing or locked file throws here, is logged, and null is
            // returned.
            objFile = new FileStream(p_strFilePath, FileMode.Open, FileAccess.Read);
            br = new BinaryReader(objFile);
            br.BaseStream.Position = 20;

            RecordInfo record;
            int iDx = 0;

            dt = new DataTable();
            // One row holds every record of the file. It is attached to the table only after all
            // records are read.
            DataRow dr = dt.NewRow();
            arrRecord = new ArrayList();

            // BinaryReader reads little-endian, so the bytes 00 03 come out as 768, and
            // ReverseBytes turns them back into 3.
            ushort recordCount = ReverseBytes(br.ReadUInt16());
            br.BaseStream.Position += 2; //Skip Next 2 Bytes
            uint totalDataSize = ReverseBytes(br.ReadUInt32());
            br.BaseStream.Position += 6; //Skip Next 6 Bytes

            //Reading RecordTable
            for (int i = 0; i < recordCount; i++)
            {
                record = new RecordInfo();
                record.DataType = br.ReadByte();
                record.Indentifier = br.ReadByte();
                record.Size = (int)ReverseBytes(br.ReadUInt32());
                // Inserting at the running index appends, so records keep file order, which the
                // data loop depends on.
                arrRecord.Insert(iDx++, record);
                // Each table entry is eight bytes: 1 type byte, 1 identifier byte, a 4-byte size
                // and 2 skipped bytes.
                br.BaseStream.Position += 2; //Skip Next 2 Bytes
            }

            // Steps back over the last entry's two skipped bytes, so data reading starts right
            // after the final size field. With 3 records, data starts 22 bytes after the record
            // table began (3 times 8, minus 2).
            br.BaseStream.Position -= 2; //Go Back 2 Bytes

            //Reading Data
            for (int cnt = 0; cnt < arrRecord.Count; cnt++)
            {
                string strReadData = string.Empty;
                byte[] bytData = null;
                RecordInfo record1 = (RecordInfo)arrRecord[cnt];
                string columnName = string.Empty;
                // Only paths containing ".olk14Task" get column names. For any other path every
                // record is skipped by its size and the row stays empty.
                if (p_strFilePath.Contains(".olk14Task")) columnName = getColumnNameForTask(record1);

                // A record with no column name is not parsed; its Size bytes are skipped so the
                // next record starts at the right offset.
                if (!string.IsNullOrEmpty(columnName))
                {
                    int dataType = record1.DataType;
                    switch (dataType)
                    {
                        case (byte)DataType.PtypInteger32:
                            try
                            {
                                // Four bytes are read here whatever Size says, and the number is
                                // stored as text.
                                uint value = ReverseBytes(br.ReadUInt32());
                                if (dt.Columns.Contains(columnName) == false)
                                {
                                    dt.Columns.Add(columnName);
                                };
                                dr[columnName] = value.ToString();
                            }
                            catch (Exception)
                            {
                            }
                            break;

                        case (byte)DataType.PtypBinary:
                            try
                            {
                                if (record1.Indentifier == 128)
                                {
                                    bytData = br.ReadBytes(record1.Size);
                                    // Category data is a list of big-endian 32-bit IDs, so the
                                    // count is Size / 4. For example, Size 12 gives three IDs read
                                    // at offsets 0, 4 and 8.
                                    byte intNoOfCategoryIDs = (byte)(record1.Size / 4);
                                    int[] arrCategoryIDs = new int[intNoOfCategoryIDs];
                                    for (int j = 0; j < intNoOfCategoryIDs; j++)
                                    {
                                        arrCategoryIDs[j] = (int)ReverseBytes(System.BitConverter.ToUInt32(bytData, (j * 4)));
                                    }
                                    if (dt.Columns.Contains(columnName) == false)
                                        dt.Columns.Add(columnName);
                                    // The IDs, the row and the table are passed by reference to
                                    // readCategoriesForDataTable, which writes the category
                                    // values.
                                    readCategoriesForDataTable(intNoOfCategoryIDs, arrCategoryIDs, ref dr, columnName, ref dt);
                                }
                                else if (record1.Indentifier == 7)
                                {
                                    if (dt.Columns.Contains(columnName) == false) dt.Columns.Add(columnName);
                                    bytData = br.ReadBytes(record1.Size);
                                }
                            }
                            catch (Exception)
                            {
                            }
                            break;

                        case (byte)DataType.PtypInteger16:
                            try
                            {
                                // Identifier 129 is the priority record. The column is created
                                // without a type, so it is a string column and the value is stored
                                // as text: 2 becomes "2", which SysMapTaskProperties compares
                                // against.
                                if (record1.Indentifier == 129)
                                {
                                    ushort intReadData = ReverseBytes(br.ReadUInt16());
                                    if (dt.Columns.Contains(columnName) == false)
                                        dt.Columns.Add(columnName);
                                    dr[columnName] = intReadData;
                                }
                                else
                                {
                                    // Other 16-bit records are passed over by their size.
                                    br.BaseStream.Position += record1.Size;
                                }
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        case (byte)DataType.PtypString:
                            try
                            {
                                bytData = br.ReadBytes(record1.Size);
                                // Strings are UTF-16 big-endian. Every string record gets a
                                // column, with a generated name when its identifier is neither 1
                                // nor 11.
                                strReadData = Encoding.BigEndianUnicode.GetString(bytData, 0, bytData.Length); ;
                                if (dt.Columns.Contains(columnName) == false)
                                    dt.Columns.Add(columnName);
                                dr[columnName] = strReadData;
                            }
                            catch (Exception)
                            {
                            }
                            break;

                        case (byte)DataType.PtypBoolean:
                            try
                            {
                                // A Boolean record is one byte. The column is typed Boolean so
                                // readDataTableForTask can cast its value directly.
                                Int16 intValue = br.ReadByte();
                                if (dt.Columns.Contains(columnName) == false)
                                {
                                    dt.Columns.Add(columnName, typeof(Boolean));
                                }
                                // For identifier 8, the completion flag, the sense is inverted: a
                                // zero byte means true and any other value means false. For other
                                // identifiers only 1 means true.
                                if (record1.Indentifier == 8)
                                {
                                    if (intValue == 0)
                                        dr[columnName] = true;
                                    else
                                        dr[columnName] = false;
                                }
                                else
                                {
                                    if (intValue == 1)
                                        dr[columnName] = true;
                                    else
                                        dr[columnName] = false;
                                }
                            }
                            catch (Exception)
                            {
                            }
                            break;

                        case (byte)DataType.PtypeDateTime64:
                            try
                            {
                                // ReverseBytesForEvent turns the big-endian bytes into a double,
                                // which is taken as seconds since 1 January 1904 with no time zone
                                // applied. For example, 86400 gives 2 January 1904. The column is
                                // typed DateTime for readDataTableForTask's casts.
                                bytData = br.ReadBytes(record1.Size);
                                double value = ReverseBytesForEvent(bytData);
                                DateTime dateTime = new DateTime(1904, 1, 1).AddSeconds(value);
                                if (dt.Columns.Contains(columnName) == false)
                                {
                                    DataColumn col1 = new DataColumn(columnName, Type.GetType("System.DateTime"));
                                    dt.Columns.Add(col1);
                                }
                                dr[columnName] = dateTime;
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        case (byte)DataType.PtypInteger64:
                            try
                            {
                                // Identifier 0 is the item ID. Four bytes are read and stored as
                                // text.
                                if (record1.Indentifier == 0)
                                {
                                    uint value = ReverseBytes(br.ReadUInt32());
                                    if (dt.Columns.Contains(columnName) == false)
                                    {
                                        dt.Columns.Add(columnName);
                                    };
                                    dr[columnName] = value.ToString();
                                }
                                else if (record1.Size == 8)
                                {
                                    UInt64 value = ReverseBytes(br.ReadUInt64());
                                    if (dt.Columns.Contains(columnName) == false)
                                    {
                                        dt.Columns.Add(columnName);
                                    };
                                    dr[columnName] = value.ToString();
                                }
                                else if (record1.Size == 4)
                                {
                                    uint value = ReverseBytes(br.ReadUInt32());
                                    if (dt.Columns.Contains(columnName) == false)
                                    {
                                        dt.Columns.Add(columnName);
                                    };
                                    dr[columnName] = value.ToString();
                                }
                                else
                                    bytData = br.ReadBytes(record1.Size);
                            }
                            catch (Exception)
                            {
                            }
                            break;
                    }
                }
                else
                {
                    br.BaseStream.Position += record1.Size;//Incrementing position by Size
                }
            }
            // If the record table itself cannot be read, control jumps to the catch before this
            // line, and the table is returned with no row.
            dt.Rows.Add(dr);
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                // The BinaryReader is not disposed separately; disposing the FileStream releases
                // the file.
                if (objFile != null)
                {
                    objFile.Dispose();
                    objFile = null;
                }

                if (br != null)
                {
                    br = null;
                }

                if (arrRecord != null)
                {
                    arrRecord.Clear();
                    arrRecord = null;
                }
            }
            return dt;
        }

        /// <summary>
        /// Maps a record's type and identifier to the DataTable column it fills. An empty result
        /// tells readOlk14Task to skip the record. Identifiers 9 and 14 both map to the reminder
        /// column, so when both are present the record read later overwrites the earlier one.
        /// </summary>
        string getColumnNameForTask(RecordInfo p_record)
        {
            string strColumnName = string.Empty;
            try
            {
                switch (p_record.DataType)
                {
                    case (byte)DataType.PtypInteger64:
                        if (p_record.Indentifier == 0) strColumnName = TasksProp.ItemId;
                        break;

                    case (byte)DataType.PtypInteger32:
                        if (p_record.Indentifier == 1) strColumnName = TasksProp.ParentId;
                        break;

                    case (byte)DataType.PtypInteger16:
                        if (p_record.Indentifier == 129) strColumnName = TasksProp.Priority;
                        break;

                    case (byte)DataType.PtypString:
                        if (p_record.Indentifier == 1) strColumnName = TasksProp.Subject;
                        else if (p_record.Indentifier == 11) strColumnName = TasksProp.HtmlBody;
                        else strColumnName = "TypeString16+ ID" + p_record.Indentifier;
                        break;

                    case (byte)DataType.PtypBinary:
                        if (p_record.Indentifier == 128) strColumnName = TasksProp.Categories;
                        break;

                    case (byte)DataType.PtypeDateTime64:
                        if (p_record.Indentifier == 5) strColumnName = TasksProp.DueDate;
                        else if (p_record.Indentifier == 9) strColumnName = TasksProp.RemainderTime;
                        else if (p_record.Indentifier == 11) strColumnName = TasksProp.CompletedTime;
                        else if (p_record.Indentifier == 12) strColumnName = TasksProp.StartDate;
                        else if (p_record.Indentifier == 14) strColumnName = TasksProp.RemainderTime;
                        else if (p_record.Indentifier == 128) strColumnName = TasksProp.CreationTime;
                        break;

                    case (byte)DataType.PtypBoolean:
                        if (p_record.Indentifier == 8) strColumnName = TasksProp.IsCompleted;
                        else if (p_record.Indentifier == 6) strColumnName = TasksProp.IsReccuring;
                        break;
                };
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return strColumnName;
        }

        /// <summary>
        /// Copies the last row of the table into ObjTask, matching columns by name. Values that are
        /// DBNull, null or empty text are skipped, so the task keeps its defaults for them. A null
        /// or rowless table fails on the first line, and the failure is logged.
        /// </summary>
        void readDataTableForTask(DataTable f_objDataTable, ref TasksItem ObjTask)
        {
            try
            {
                DataRow row = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];
                foreach (DataColumn column in row.Table.Columns)
                {
                    // Each column has its own try, so a failed cast loses only that field and the
                    // remaining columns are still copied.
                    try
                    {
                        if (row[column.ColumnName] != DBNull.Value && row[column.ColumnName] != null && row[column.ColumnName].ToString() != String.Empty)
                        {
                            // Columns not listed here, such as the generated names for unknown
                            // string records, are ignored.
                            switch (column.ColumnName)
                            {
                                case "ParentId": ObjTask.ParentId = row[column.ColumnName].ToString(); break;
                                case "ItemId": ObjTask.ItemId = row[column.ColumnName].ToString(); break;
                                case "Subject": ObjTask.Subject = row[column.ColumnName].ToString(); break;
                                case "Categories": ObjTask.Categories = row[column.ColumnName].ToString(); break;
                                case "NumberOfCategories": ObjTask.NumberOfCategories = (short)(row[column.ColumnName]); break;
                                case "CreationTime": ObjTask.CreationTime = (DateTime)(row[column.ColumnName]); break;
                                case "LastModificationTime": ObjTask.LastModificationTime = (DateTime)(row[column.ColumnName]); break;
                                case "StartDate": ObjTask.StartDate = (DateTime)(row[column.ColumnName]); break;
                                case "DueDate": ObjTask.DueDate = (DateTime)(row[column.ColumnName]); break;
                                case "RemainderTime": ObjTask.RemainderTime = (DateTime)(row[column.ColumnName]); break;
                                case "CompletedTime": ObjTask.CompletedTime = (DateTime)(row[column.ColumnName]); break;
                                case "HtmlBody": ObjTask.HtmlBody = row[column.ColumnName].ToString(); break;
                                case "TextBody": ObjTask.TextBody = row[column.ColumnName].ToString(); break;
                                case "RtfBody": ObjTask.RtfBody = row[column.ColumnName].ToString(); break;
                                case "Priority": ObjTask.Priority = row[column.ColumnName].ToString(); break;
                                case "IsCompleted": ObjTask.IsCompleted = (Boolean)(row[column.ColumnName]); break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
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
        /// Counts .olk14Task files exactly four directory levels below the first entry of f_Alldir.
        /// Each level is listed with getDirectoryInfo and files are matched with getAllFiles, so
        /// files at shallower levels are not counted. An empty array or a listing failure is
        /// logged, and the count reached so far is returned.
        /// </summary>
        int getAllTaskCount(DirectoryInfo[] f_Alldir)
        {
            int count = 0;
            FileInfo[] rgFiles = null;
            try
            {
                // Only the first directory in f_Alldir is walked.
                string path = f_Alldir[0].FullName;
                DirectoryInfo[] alldirOFOlk = getDirectoryInfo(path);
                for (int i = 0; i < alldirOFOlk.Length; i++)
                {
                    path = alldirOFOlk[i].FullName;
                    DirectoryInfo[] alldirOFNode = getDirectoryInfo(path);
                    for (int j = 0; j < alldirOFNode.Length; j++)
                    {
                        path = alldirOFNode[j].FullName;
                        DirectoryInfo[] allDirOFPath = getDirectoryInfo(path);
                        for (int k = 0; k < allDirOFPath.Length; k++)
                        {
                            path = allDirOFPath[k].FullName;
                            DirectoryInfo[] allDirOfTask = getDirectoryInfo(path);
                            for (int l = 0; l < allDirOfTask.Length; l++)
                            {
                                string strFilter = "*.olk14Task";
                                rgFiles = getAllFiles(allDirOfTask[l].FullName, strFilter);
                                count = rgFiles.Length + count;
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
            return count;
        }
        #endregion
        #region Note Part

        // ======================================= Note Part ==========================================================================
        void readAllNote(DirectoryInfo[] f_Alldir)
        {
            // Scans every .olk14Note file in the same four-level tree that getAllTaskCount walks.
            // Each file becomes a NotesItem passed to ProcessSingleNote with its running index.
            FileInfo[] rgFiles = null;
            DataTable dt = null;
            UInt32 totalNoteCount = 0;
            short totalScanPrecent = 0;
            int totalCnt = 0;
            // Categories are loaded before any note is read, unless some are already cached.
            if (m_dicCategories.Count == 0) readAllCategories();
            try
            {
                // The total is counted up front so progress can be scaled against it.
                totalCnt = getAllNoteCount(f_Alldir);
                string path = f_Alldir[0].FullName;
                DirectoryInfo[] alldirOFOlk = getDirectoryInfo(path);
                for (int i = 0; i < alldirOFOlk.Length; i++)
                {
                    // The stop flag is checked at each directory level and before each file.
                    // Breaking an inner loop lets the next outer check end the whole walk.
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    path = alldirOFOlk[i].FullName;
                    DirectoryInfo[] alldirOFNode = getDirectoryInfo(path);
                    for (int j = 0; j < alldirOFNode.Length; j++)
                    {
                        if (m_blStopScanning)
                        {
                            break;
                        }
                        path = alldirOFNode[j].FullName;
                        DirectoryInfo[] allDirOFPath = getDirectoryInfo(path);
                        for (int k = 0; k < allDirOFPath.Length; k++)
                        {
                            if (m_blStopScanning)
                            {
                                break;
                            }
                            path = allDirOFPath[k].FullName;
                            DirectoryInfo[] allDirOfNote = getDirectoryInfo(path);
                            for (int l = 0; l < allDirOfNote.Length; l++)
                            {
                                string strFilter = "*.olk14Note";
                                rgFiles = getAllFiles(allDirOfNote[l].FullName, strFilter);
                                foreach (FileInfo fi in rgFiles)
                                {
                                    if (m_blStopScanning)
                                    {
                                        break;
                                    }
                                    // Each note file is parsed into a table and copied into a
                                    // fresh NotesItem. Its file path is set first so
                                    // SysMapNoteProperties can carry it into SourceFilePath.
                                    dt = readOlk14Note(fi.FullName);
                                    NotesItem ObjNote = new NotesItem();
                                    ObjNote.NoteFilePath = fi.FullName;
                                    readDataTableForNote(dt, ref ObjNote);
                                    // The index passed is the count before this note, so the first
                                    // note gets 0.
                                    ProcessSingleNote(ref ObjNote, totalNoteCount, null);
                                    totalNoteCount = totalNoteCount + 1;
                                    // Scanning is mapped onto 10 to 100 percent using integer
                                    // division. With 200 notes, after the 50th note the value is
                                    // 50*90/200 + 10 = 32. Only a rise above m_PreviousPercent is
                                    // reported.
                                    totalScanPrecent = (short)(((totalNoteCount * 90) / totalCnt + 10));
                                    if (totalScanPrecent > m_PreviousPercent)
                                        updateReaderPercent(totalScanPrecent);
                                    dt = null;
                                }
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
        }

        /// <summary>
        /// Builds the NoteItem for one parsed note and raises it, optionally through a filter.
        /// Returns true only when raiseNoteFoundEvent succeeds; a note removed by the filter
        /// returns false.
        /// </summary>
        bool ProcessSingleNote(ref NotesItem objNote, UInt32 p_NoteCount, GetParams p_objGetParams)
        {
            bool processSucceeded = false;
            Dictionary<object,string> dicNote = null;
            NoteItem sysNotesItem = null;
            TORTEZA.SysMessagingItems.NoteID sysNoteId = null;
            bool ItemsFiltered = false;
            SysReader2CommanMethods objSysReader2CommanMethods = null;
            try
            {
                sysNotesItem = new NoteItem();
                // The note ID combines reader, mailbox, parent folder and item ID, and always uses
                // FolderType.Inbox.
                sysNoteId = new NoteID(m_strReaderID, m_strMailBoxID, objNote.ParentId, objNote.ItemId, FolderType.Inbox);
                sysNotesItem.Note_ID = sysNoteId;
                sysNotesItem.m_objIPMClassType = IPMClassType.ActiveSyncNote;
                SysMapNoteProperties(ref sysNotesItem, ref objNote);
               // While scanning, m_dicMappingFlderToMail records each note's ID and source file
               // path per parent folder. The inner dictionary is created on the first note of each
               // folder.
               if (m_blScanningIsInProgress)
               {
                   if (!m_dicMappingFlderToMail.ContainsKey(objNote.ParentId))
                   {
                       Dictionary<object, string> dic = new Dictionary<object, string>();
                       dic.Add(sysNoteId, objNote.NoteFilePath);
                       m_dicMappingFlderToMail.Add(objNote.ParentId,dic);
                   }
                   else
                   {
                       m_dicMappingFlderToMail.TryGetValue(objNote.ParentId, out dicNote);
                       dicNote.Add(sysNoteId, objNote.NoteFilePath);
                   }
               }
                // With an email filter, applyFilter sets ItemsFiltered, and the note is raised
                // only when it is true. Without a filter every note is raised.
                if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsEmailFilter)
                {
                    objSysReader2CommanMethods = new SysReader2CommanMethods();
                    objSysReader2CommanMethods.applyFilter(ref ItemsFiltered, p_objGetParams, sysNotesItem, MailItemType.OLKNote);
                    if (ItemsFiltered)
                        if (raiseNoteFoundEvent(ref sysNotesItem, ref objNote, p_NoteCount))
                            processSucceeded = true;
                }
                else
                {
                    if (raiseNoteFoundEvent(ref sysNotesItem, ref objNote, p_NoteCount))
                        processSucceeded = true;
                }
            }
            catch (Exception ex)
            {
                processSucceeded = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                sysNotesItem = null;
                sysNoteId = null;
                objSysReader2CommanMethods = null;
            }
            return processSucceeded;
        }

        /// <summary>
        /// Note counterpart of raiseTaskFoundEvent, using FolderType.Inbox for the item, for any
        /// recovered folder and for its folder-type string. It shares f_RecoveredFolderCnt with
        /// tasks, so recovered folders are numbered across both kinds of item.
        /// </summary>
        bool raiseNoteFoundEvent(ref NoteItem sysNotesItem, ref NotesItem objNote, uint p_EventCount)
        {
            bool eventSucceeded = false;
            try
            {
                sysNotesItem.Note_ID.m_objFolderID.m_FolderType = FolderType.Inbox;
                if (m_objHshTable.ContainsKey(objNote.ParentId) == true)
                {
                    sysNotesItem.FolderPath = "\\" + m_strMailBoxName + getFolderPath(ref m_objHshTable, objNote.ParentId) + "\\";
                    if (m_blScanningIsInProgress)
                    {
                        // increment item count of current folder.
                        try
                        {
                            Folder objfolder1 = (Folder)m_objOlkFolders[objNote.ParentId];
                            objfolder1.FolderItemCount++;
                            m_objOlkFolders[objNote.ParentId] = objfolder1;
                        }
                        catch { }
                    }
                }
                else
                {
                    //Recovered folder case.
                    f_RecoveredFolderCnt++;

                    FolderObj objFolderReader = new FolderObj();
                    objFolderReader.FolderId = objNote.ParentId;
                    objFolderReader.ParentFolderId = m_strMailBoxID;
                    objFolderReader.strFolderName = "Recovered Folder(" + f_RecoveredFolderCnt + ")";
                    objFolderReader.FolderType = FolderType.Inbox.ToString();
                    // Registering the folder here keeps later notes with the same parent out of
                    // this branch.
                    m_objHshTable[objFolderReader.FolderId] = objFolderReader;
                    Folder objFolder = new Folder(new FolderID(m_strReaderID, m_strMailBoxID, objFolderReader.FolderId), m_strMailBoxName, m_strMailBoxID, objFolderReader.strFolderName);
                    objFolder.m_folderPath = getFolderPath(ref m_objHshTable, objFolderReader.FolderId);
                    objFolder.m_FolderType = FolderType.Inbox;
                    // The count starts at 1 for the note that caused the folder to be created.
                    objFolder.FolderItemCount = 1;
                    objFolder.m_folderPath = "\\" + m_strMailBoxName + objFolder.m_folderPath + "\\";
                    m_objOlkFolders[objFolder.m_objFolderID.m_strFolderID] = objFolder;
                    if (eGetFolder != null)
                        eGetFolder(objFolder);
                }
                if (eventNoteFound != null)
                    eventNoteFound(sysNotesItem);
                eventSucceeded = true;
            }
            catch (Exception ex)
            {
                eventSucceeded = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return eventSucceeded;
        }

        /// <summary>
        /// Copies a parsed NotesItem onto the NoteItem with the same rules as SysMapTaskProperties.
        /// Only present values are copied, trailing semicolons are trimmed from categories, and the
        /// body is chosen HTML first, then RTF, then plain. An exception is logged and leaves the
        /// item partly mapped.
        /// </summary>
        void SysMapNoteProperties(ref NoteItem sysNotesItem, ref NotesItem objNote)
        {
            try
            {
                sysNotesItem.m_objIPMClassType = IPMClassType.ActiveSyncNote;
                if (string.IsNullOrEmpty(objNote.NoteFilePath) == false) sysNotesItem.SourceFilePath = objNote.NoteFilePath;
                if (string.IsNullOrEmpty(objNote.Categories) == false) sysNotesItem.Categories = objNote.Categories.TrimEnd(new char[] { ';' });
                if (objNote.CreationTime > DateTime.MinValue) sysNotesItem.CreationTime = objNote.CreationTime;
                // Notes carry creation and last-modification times but no status, reminder or
                // priority.
                if (objNote.LastModificationTime > DateTime.MinValue) sysNotesItem.LastModificationTime = objNote.LastModificationTime;
                if (string.IsNullOrEmpty(objNote.Subject) == false) sysNotesItem.Subject = objNote.Subject;
                if ((string.IsNullOrEmpty(objNote.HtmlBody) == false) && (objNote.HtmlBody.ToUpper().Contains("HTML") == true || objNote.HtmlBody.ToUpper().Contains("</FONT>") == true || objNote.HtmlBody.ToUpper().Contains("</DIV>") == true || objNote.HtmlBody.ToUpper().Contains("</SPAN>") == true))
                {
                    sysNotesItem.BodyFormat = (int)BodyFormat.HTML;
                    sysNotesItem.HTMLBody = objNote.HtmlBody;
                }
                else if ((string.IsNullOrEmpty(objNote.RtfBody) == false) && (objNote.RtfBody.ToUpper().Contains("{\\RTF") == true))
                {
                    sysNotesItem.BodyFormat = (int)BodyFormat.RTF;
                    sysNotesItem.RTFBody = objNote.RtfBody;
                }
                else
                {
                    sysNotesItem.BodyFormat = (int)BodyFormat.Plain;
                    sysNotesItem.Body = objNote.TextBody;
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
