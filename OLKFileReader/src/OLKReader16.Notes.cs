/*
 * Reads Outlook task and note files from disk, turns each one into a framework item, files it
 * under a mailbox folder and raises a found event for it. For notes, readAllNote walks the
 * subdirectories of the first given directory, parses each .olk15Note file with readOlk15Note into
 * a one-row DataTable, copies that row into a NotesItem and passes it to ProcessSingleNote. For
 * tasks, readDataTableForTask fills a TasksItem from such a table and ProcessSingleTask maps it in
 * the same way. While a scan runs, each item's ID and file path are recorded per parent folder in
 * m_dicMappingFlderToMail. An item whose parent folder is not yet known gets a numbered "Recovered
 * Folder(n)", announced through eGetFolder before the item's own event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using log4net;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;

using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;


namespace OLKFileReader

{
    /// <summary>
    /// Main class of Reader that implements IReader,IReader2 to be plugged into TORTEZA Framework
    /// </summary>
    internal partial class OLKReader16: IOLKReader, IReader2, IReader
    {
        #region scanning task from file (.olk15Task)

        /// <summary>
        /// Copies the non-empty cells of the table's last row into the task, matched by column
        /// name; columns with other names are ignored. Each column has its own try, so a cell whose
        /// stored type does not fit its cast (a DateTime, bool or Int16 column holding text, say)
        /// is logged and skipped while the other columns are still copied. An empty table makes
        /// Rows[Count - 1] index row -1 and a null table fails at once; both are caught by the
        /// outer handler and leave the task unchanged.
        /// </summary>
        private void readDataTableForTask(DataTable f_objDataTable, ref TasksItem ObjTask)
        {
            try
            {
                // Only the last row is read. readOlk15Task adds a single row per file.
                DataRow f_objDataRow = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];
                foreach (DataColumn dcol in f_objDataRow.Table.Columns)
                {
                    try
                    {
                        // Null, DBNull and empty-text cells are skipped, so the task keeps
                        // whatever value it already had for that field.
                        if (f_objDataRow[dcol.ColumnName] == DBNull.Value || f_objDataRow[dcol.ColumnName].ToString() == null || f_objDataRow[dcol.ColumnName].ToString() == string.Empty)
                        {
                            continue;
                        }
                        switch (dcol.ColumnName)
                        {
                            case "ParentId":
                                ObjTask.ParentId = f_objDataRow[dcol.ColumnName].ToString();
                                break;
                            case "ItemId":
                                ObjTask.ItemId = f_objDataRow[dcol.ColumnName].ToString();
                                break;
                            case "Subject":
                                ObjTask.Subject = f_objDataRow[dcol.ColumnName].ToString();
                                break;
                            case "Categories":
                                ObjTask.Categories = f_objDataRow[dcol.ColumnName].ToString();
                                break;
                            case "CreationTime":
                                ObjTask.CreationTime = (DateTime)f_objDataRow[dcol.ColumnName];
                                break;
                            case "StartDate":
                                ObjTask.StartDate = (DateTime)f_objDataRow[dcol.ColumnName];
                                break;
                            case "DueDate":
                                ObjTask.DueDate = (DateTime)f_objDataRow[dcol.ColumnName];
                                break;
                            case "CompletedTime":
                                ObjTask.CompletedTime = (DateTime)f_objDataRow[dcol.ColumnName];
                                break;
                            case "IsCompleted":
                                ObjTask.IsCompleted = (bool)f_objDataRow[dcol.ColumnName];
                                break;
                            case "RemainderTime":
                                ObjTask.RemainderTime = (DateTime)f_objDataRow[dcol.ColumnName];
                                break;
                            case "LastModificationTime":
                                ObjTask.LastModificationTime = (DateTime)f_objDataRow[dcol.ColumnName];
                                break;
                            case "HtmlBody":
                                ObjTask.HtmlBody = f_objDataRow[dcol.ColumnName].ToString();
                                break;
                            case "TextBody":
                                ObjTask.TextBody = f_objDataRow[dcol.ColumnName].ToString();
                                break;
                            case "RtfBody":
                                ObjTask.RtfBody = f_objDataRow[dcol.ColumnName].ToString();
                                break;
                            case "Priority":
                                ObjTask.Priority = f_objDataRow[dcol.ColumnName].ToString();
                                break;
                            case "NumberOfCategories":
                                ObjTask.NumberOfCategories = (Int16)f_objDataRow[dcol.ColumnName];
                                break;
                            default:
                                break;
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
        /// This method is used handle the Task found. Raise the task found event.
        /// </summary>
        private bool ProcessSingleTask(ref TasksItem objTask, uint p_TaskCount, GetParams p_objGetParams)
        {
            // Builds the framework TaskItem for one parsed task and hands it to
            // raiseTaskFoundEvent; returns true only when that event step succeeds. Any exception
            // before that point, including a duplicate ID, is logged and gives false without
            // raising the event.
            bool blRetValue = false;

            Dictionary<object, string> dicTempMailID = null;

            TaskItem objTaskItem = null;
            TaskID objOlkTskID = null;
            try
            {
                objTaskItem = new TaskItem();
                // The ID combines reader, mailbox, parent folder and item IDs, and it also serves
                // as the key under which the file path is stored below.
                objOlkTskID = new TaskID(m_strReaderID, m_strMailBoxID, objTask.ParentId, objTask.ItemId, FolderType.Task);
                objTaskItem.Task_ID = objOlkTskID;
                objTaskItem.m_objIPMClassType = IPMClassType.Task;
                SysMapTaskProperties(ref objTaskItem, ref objTask);

                // During a scan each task's file path is recorded under its parent folder ID, and
                // the inner dictionary is created on the first item of a folder. A second task
                // with an equal ID in the same folder makes Add throw, so that task gets no event.
                if (m_blScanningIsInProgress)
                {
                    if (!m_dicMappingFlderToMail.ContainsKey(objTask.ParentId))
                    {
                        Dictionary<object, string> dicTemp = new Dictionary<object, string>();
                        dicTemp.Add(objOlkTskID, objTask.TaskFilePath);
                        m_dicMappingFlderToMail.Add(objTask.ParentId, dicTemp);

                    }
                    else
                    {
                        m_dicMappingFlderToMail.TryGetValue(objTask.ParentId, out dicTempMailID);
                        dicTempMailID.Add(objOlkTskID, objTask.TaskFilePath);
                    }
                }


                if (raiseTaskFoundEvent(ref objTaskItem, ref objTask, p_TaskCount))
                    blRetValue = true;

            }
            catch (Exception ex)
            {
                blRetValue = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                // Clearing the locals here does not affect the item, which raiseTaskFoundEvent has
                // already passed to the event subscribers.
                objTaskItem = null;
                objOlkTskID = null;
            }
            return blRetValue;
        }
        /// <summary>
        /// This method is used to map task attributes to the task item
        /// </summary>
        /// <param name="sysTasksItem"></param>
        /// <param name="objTask"></param>
        private void SysMapTaskProperties(ref TaskItem sysTasksItem, ref TasksItem objTask)
        {
            // Copies the parsed task fields onto the framework item, keeping the item's defaults
            // wherever the source is empty or still DateTime.MinValue. DateTime.MinValue is what
            // an unread date field holds, so only dates found in the file are copied. An exception
            // is logged and leaves the item partly mapped.
            try
            {
                sysTasksItem.m_objIPMClassType = IPMClassType.Task;
                sysTasksItem.Complete = objTask.IsCompleted;
                if (objTask.IsCompleted)
                {
                    // A completed task is always reported at 100 percent; an incomplete one keeps
                    // the item's default percentage.
                    sysTasksItem.PercentComplete = 100;
                }
                if (objTask.CompletedTime > DateTime.MinValue)
                {
                    sysTasksItem.DateCompleted = objTask.CompletedTime;
                }
                if (!string.IsNullOrEmpty(objTask.TaskFilePath)) sysTasksItem.SourceFilePath = objTask.TaskFilePath;
                // Trailing separators are dropped, so "Work;Home;" becomes "Work;Home".
                if (!string.IsNullOrEmpty(objTask.Categories)) sysTasksItem.Categories = objTask.Categories.TrimEnd(new char[] { ';' });
                if (objTask.CreationTime > DateTime.MinValue) sysTasksItem.CreationTime = objTask.CreationTime;
                if (objTask.LastModificationTime > DateTime.MinValue) sysTasksItem.LastModificationTime = objTask.LastModificationTime;
                if (objTask.StartDate > DateTime.MinValue) sysTasksItem.StartDate = objTask.StartDate;
                if (objTask.DueDate > DateTime.MinValue) sysTasksItem.DueDate = objTask.DueDate;
                // A reminder date in the file also turns the reminder flag on, because the file
                // gives no separate flag.
                if (objTask.RemainderTime > DateTime.MinValue) { sysTasksItem.ReminderTime = objTask.RemainderTime; sysTasksItem.ReminderSet = true; }
                if (!string.IsNullOrEmpty(objTask.Subject)) sysTasksItem.Subject = objTask.Subject;
                // The HTML body is used only if, upper-cased, it contains "HTML" or one of the
                // closing tags FONT, DIV or SPAN; otherwise an RTF body starting with the "{\rtf"
                // marker is tried (matched in any case), and the plain text body is the fallback
                // even when that text is null.
                if (!string.IsNullOrEmpty(objTask.HtmlBody) && (objTask.HtmlBody.ToUpper().Contains("HTML") || objTask.HtmlBody.ToUpper().Contains("</FONT>") || objTask.HtmlBody.ToUpper().Contains("</DIV>") || objTask.HtmlBody.ToUpper().Contains("</SPAN>")))
                {
                    sysTasksItem.BodyFormat = (int)BodyFormat.HTML;
                    sysTasksItem.HTMLBody = objTask.HtmlBody;
                }
                else if (!string.IsNullOrEmpty(objTask.RtfBody) && objTask.RtfBody.ToUpper().Contains("{\\RTF"))
                {
                    sysTasksItem.BodyFormat = (int)BodyFormat.RTF;
                    sysTasksItem.RTFBody = objTask.RtfBody;
                }
                else
                {
                    sysTasksItem.BodyFormat = (int)BodyFormat.Plain;
                    sysTasksItem.Body = objTask.TextBody;
                }

                // Status is chosen in order: completed wins; a task that started in the past and
                // is due in the future is in progress; a start date in the future means not
                // started. When none of these holds, for example a task with no due date and a
                // past start, the status stays at the item's default.
                if (sysTasksItem.Complete)
                    sysTasksItem.Status = TORTEZA.SysMessagingItems.Status.Completed;
                else if (sysTasksItem.DueDate > DateTime.Now && sysTasksItem.StartDate < DateTime.Now)
                    sysTasksItem.Status = TORTEZA.SysMessagingItems.Status.Inprogress;
                else if (sysTasksItem.StartDate > DateTime.Now)
                    sysTasksItem.Status = TORTEZA.SysMessagingItems.Status.NotStarted;

                // Only the exact strings "1" and "-1" give high and low; any other non-empty text,
                // such as "0" or "2", gives normal. An empty priority leaves both Priority and
                // Importance unset.
                if (!string.IsNullOrEmpty(objTask.Priority))
                {
                    if (objTask.Priority == "1")
                    {
                        sysTasksItem.Priority = (int)TORTEZA.SysMessagingItems.Priority.High;
                        sysTasksItem.Importance = (int)Importance.High;
                    }
                    else if (objTask.Priority == "-1")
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

        private Status GetStatus(TasksItem objTask)
        {
            return TORTEZA.SysMessagingItems.Status.Completed;
        }
        /// <summary>
        /// This Method raise the event for each task Item
        /// </summary>
        private bool raiseTaskFoundEvent(ref TaskItem sysTasksItem, ref TasksItem objTask, uint p_EventCount)
        {
            // Places the task in a folder and raises eventTaskFound. Returns false only when an
            // exception is logged, in which case the event may not have been raised.
            bool blnState = false;
            try
            {
                // The folder type is set on the folder part of the task ID so that subscribers see
                // the task as stored in a task folder.
                sysTasksItem.Task_ID.m_objFolderID.m_FolderType = FolderType.Task;

                if (m_objHshTable.ContainsKey(objTask.ParentId))
                {
                    // The folder path is built as a backslash, the mailbox name, the path returned
                    // by getFolderPath for the parent, and a closing backslash.
                    sysTasksItem.FolderPath = "\\" + m_strMailBoxName + getFolderPath(ref m_objHshTable, objTask.ParentId) + "\\";
                    if (m_blScanningIsInProgress)
                    {
                        // The item count of the known folder rises by one per task while scanning.
                        // If m_objOlkFolders holds no Folder under that ID, the cast or the
                        // increment fails and the count is left alone without logging.
                        try
                        {
                            Folder objFolderone = (Folder)m_objOlkFolders[objTask.ParentId];
                            objFolderone.FolderItemCount += 1;
                            m_objOlkFolders[objTask.ParentId] = objFolderone;
                        }
                        catch { }
                    }
                }
                else {
                    // The parent folder is unknown, so a folder is made up for it. The counter is
                    // shared with notes, so the first unknown parent of either kind becomes
                    // "Recovered Folder(1)", the next "Recovered Folder(2)", and so on. Because
                    // the folder is then added to m_objHshTable, later tasks with the same parent
                    // take the branch above.
                    f_RecoveredFolderCnt += 1;
                    FolderObj objFolder = new FolderObj();
                         objFolder.FolderId = objTask.ParentId;
                         objFolder.ParentFolderId = m_strMailBoxID;
                         objFolder.strFolderName = "Recovered Folder(" + f_RecoveredFolderCnt + ")";
                         objFolder.FolderType = FolderType.Task.ToString();
                    m_objHshTable[objFolder.FolderId] = objFolder;

                    // The made-up folder is built from the same ID that was just stored, so
                    // getFolderPath can resolve its path from m_objHshTable on the next line.
                    Folder f_objFolder = new Folder(new FolderID(m_strReaderID, m_strMailBoxID, objFolder.FolderId),
                                                         m_strMailBoxName,
                                                         m_strMailBoxID, objFolder.strFolderName);

                    f_objFolder.m_folderPath = getFolderPath(ref m_objHshTable, objFolder.FolderId);
                        f_objFolder.m_FolderType = FolderType.Task;

                    f_objFolder.m_folderPath = "\\" + m_strMailBoxName + f_objFolder.m_folderPath + "\\";
                    // The count starts at 1 to include the task that caused the folder to be
                    // created.
                    f_objFolder.FolderItemCount = 1;
                    m_objOlkFolders[f_objFolder.m_objFolderID.m_strFolderID] = f_objFolder;
                    // The folder event comes before the task event, so subscribers know the folder
                    // before they get an item in it.
                    if (eGetFolder != null) eGetFolder(f_objFolder);
                }

                if (eventTaskFound != null) eventTaskFound(sysTasksItem);
                blnState = true;
            }
            catch (Exception ex)
            {
                blnState = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return blnState;
        }
        // This function is used to get the total task count
        private int getAllTaskCount(DirectoryInfo[] p_Alldir)
        {
            // Counts the task files in the subdirectories of the first directory only.
            int AllTaskCount = 0;
            // Counts only the subdirectories of the first directory, one level deep, matching
            // where readAllNote looks for notes. An empty array makes index 0 throw, which is
            // logged, and the count returned is then 0.
            FileInfo[] ChildFiles = null;
            try
            {
                string strChildDirPath = p_Alldir[0].FullName;
                DirectoryInfo[] olkChildDir = getDirectoryInfo(strChildDirPath);
                for (int i = 0; i < olkChildDir.Length; i++)
                {
                    string olkN = "*.olk15Task";
                    // Counts from earlier subdirectories are kept if a later listing fails, since
                    // the catch ends the loop but still returns the running total.
                    ChildFiles = getAllFiles(olkChildDir[i].FullName, olkN);
                    AllTaskCount += ChildFiles.Length;
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return AllTaskCount;
        }
        #endregion
        #region scanning note from file(.olk15Note)
        // This function is used to read all notes
        private void readAllNote(DirectoryInfo[] p_Alldir)
        {
            // Reads every .olk15Note file one level below the first given directory and sends each
            // through ProcessSingleNote, reporting progress as it goes. Categories are loaded
            // once, before any note, if none are cached yet, so that category IDs in the note
            // files can be resolved. m_blStopScanning is checked before each subdirectory and
            // before each file, so a stop request ends the scan after the current note.
            FileInfo[] ChildFiles = null;
            DataTable f_ObjTable = null;

            uint f_NoteCount = 0;
            int f_TotalNote = 0;
            short f_PercentCount = 0;
            if (m_dicCategories.Count == 0)
                readAllCategories();
            try
            {
                // The total is counted first so that the percentage below has a denominator before
                // any note is processed.
                f_TotalNote = getAllNoteCount(p_Alldir);
                string strChildDirPath = p_Alldir[0].FullName;
                // The folder that holds the first directory is kept in m_NoteFolderPath.
                m_NoteFolderPath = Path.GetDirectoryName(strChildDirPath);

                DirectoryInfo[] olkChildDir = getDirectoryInfo(strChildDirPath);
                for (int i = 0; i < olkChildDir.Length; i++)
                {
                    if (m_blStopScanning)
                    { break; }

                    string olkN = "*.olk15Note";
                    ChildFiles = getAllFiles(olkChildDir[i].FullName, olkN);
                    foreach (FileInfo f_objFile in ChildFiles)
                    {
                        if (m_blStopScanning)
                        { break; }
                        // Each file yields its own table, and the note's file path is set before
                        // the table is copied in, so SourceFilePath and the path mapping refer to
                        // this file.
                        f_ObjTable = readOlk15Note(f_objFile.FullName);
                        NotesItem f_objNote = new NotesItem();
                        f_objNote.NoteFilePath = f_objFile.FullName;
                        readDataTableForNote(f_ObjTable, ref f_objNote);

                        // No GetParams is passed during a full scan, and the result is not
                        // checked, so a note that fails is still counted towards progress.
                        ProcessSingleNote(ref f_objNote, f_NoteCount, null);
                        f_NoteCount++;

                        // Notes fill the progress range from 10 to 100. With 90 notes, after 45 of
                        // them (45 * 90) / 90 + 10 = 55. The unsigned product divided by the int
                        // total is computed in 64-bit integer arithmetic. The new value is reported
                        // only when it is higher than the last one reported.
                        f_PercentCount = (short)((f_NoteCount * 90) / f_TotalNote + 10);
                        if (f_PercentCount > m_PreviousPercent)
                            updateReaderPercent(f_PercentCount);

                        f_ObjTable = null;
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
        /// Builds the framework NoteItem for one parsed note, records its file path while scanning,
        /// and hands it to raiseNoteFoundEvent; returns true only when that step succeeds. As with
        /// tasks, a note whose ID is already recorded in the same folder makes Add throw, so it is
        /// logged, gets no event, and false is returned.
        /// </summary>
        private bool ProcessSingleNote(ref NotesItem objNote, uint p_NoteCount, GetParams p_objGetParams)
        {
            bool blRetValue = false;

            Dictionary<object, string> dicTempMailID = null;

            NoteItem objNotesItem = null;
            NoteID objOlkNteID = null;
            try
            {
                objNotesItem = new NoteItem();
                // The ID combines reader, mailbox, parent folder and item IDs, and it is also the
                // key for the note's file path in the mapping below.
                objOlkNteID = new NoteID(m_strReaderID, m_strMailBoxID, objNote.ParentId, objNote.ItemId, FolderType.Note);
                objNotesItem.Note_ID = objOlkNteID;
                objNotesItem.m_objIPMClassType = IPMClassType.Note;
                SysMapNoteProperties(ref objNotesItem, ref objNote);

                if (m_blScanningIsInProgress)
                {
                    if (!m_dicMappingFlderToMail.ContainsKey(objNote.ParentId))
                    {
                        Dictionary<object, string> dicTemp = new Dictionary<object, string>();
                        dicTemp.Add(objOlkNteID, objNote.NoteFilePath);
                        m_dicMappingFlderToMail.Add(objNote.ParentId, dicTemp);

                    }
                    else
                    {
                        m_dicMappingFlderToMail.TryGetValue(objNote.ParentId, out dicTempMailID);
                        dicTempMailID.Add(objOlkNteID, objNote.NoteFilePath);
                    }
                }

                if (raiseNoteFoundEvent(ref objNotesItem, ref objNote, p_NoteCount))
                    blRetValue = true;

            }
            catch (Exception ex)
            {
                blRetValue = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                objNotesItem = null;
                objOlkNteID = null;
            }
            return blRetValue;
        }

        /// <summary>
        /// Places the note in a folder and raises eventNoteFound, in the same way as
        /// raiseTaskFoundEvent does for tasks. An unknown parent gets a "Recovered Folder(n)"
        /// numbered from the counter that tasks also use, is added to m_objHshTable and
        /// m_objOlkFolders with an item count of 1, and is announced through eGetFolder before the
        /// note event.
        /// </summary>
        private bool raiseNoteFoundEvent(ref NoteItem sysNotesItem, ref NotesItem objNote, uint p_EventCount)
        {
            bool blnState = false;
            try
            {
                sysNotesItem.Note_ID.m_objFolderID.m_FolderType = FolderType.Note;

                if (m_objHshTable.ContainsKey(objNote.ParentId))
                {
                    sysNotesItem.FolderPath = "\\" + m_strMailBoxName + getFolderPath(ref m_objHshTable, objNote.ParentId) + "\\";
                    if (m_blScanningIsInProgress)
                    {
                        // A missing or non-Folder entry in m_objOlkFolders is ignored here, which
                        // leaves the count unchanged.
                        try
                        {
                            Folder objFolderone = (Folder)m_objOlkFolders[objNote.ParentId];
                            objFolderone.FolderItemCount += 1;
                            m_objOlkFolders[objNote.ParentId] = objFolderone;
                        }
                        catch { }
                    }
                }
                else {
                    f_RecoveredFolderCnt += 1;
                    FolderObj objFolder = new FolderObj();
                    objFolder.FolderId = objNote.ParentId;
                    objFolder.ParentFolderId = m_strMailBoxID;
                    objFolder.strFolderName = "Recovered Folder(" + f_RecoveredFolderCnt + ")";
                    objFolder.FolderType = FolderType.Note.ToString();
                    m_objHshTable[objFolder.FolderId] = objFolder;

                    Folder f_objFolder = new Folder(new FolderID(m_strReaderID, m_strMailBoxID, objFolder.FolderId),
                                                         m_strMailBoxName,
                                                         m_strMailBoxID, objFolder.strFolderName);

                    f_objFolder.m_folderPath = getFolderPath(ref m_objHshTable, objFolder.FolderId);
                    f_objFolder.m_FolderType = FolderType.Note;

                    f_objFolder.m_folderPath = "\\" + m_strMailBoxName + f_objFolder.m_folderPath + "\\";
                    f_objFolder.FolderItemCount = 1;
                    m_objOlkFolders[f_objFolder.m_objFolderID.m_strFolderID] = f_objFolder;
                    if (eGetFolder != null) eGetFolder(f_objFolder);
                }

                if (eventNoteFound != null) eventNoteFound(sysNotesItem);
                blnState = true;
            }
            catch (Exception ex)
            {
                blnState = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return blnState;
        }

        /// <summary>
        /// Copies the parsed note fields onto the framework item. Empty strings and
        /// DateTime.MinValue dates are skipped, so the item's defaults stay. Categories lose
        /// trailing semicolons. The body is chosen as for tasks: HTML if it holds one of the
        /// markers, else RTF if it holds the "{\rtf" marker, else the plain text.
        /// </summary>
        private void SysMapNoteProperties(ref NoteItem sysNotesItem, ref NotesItem objNote)
        {
            try
            {
                sysNotesItem.m_objIPMClassType = IPMClassType.Note;
                if (!string.IsNullOrEmpty(objNote.NoteFilePath)) sysNotesItem.SourceFilePath = objNote.NoteFilePath;
                if (!string.IsNullOrEmpty(objNote.Categories)) sysNotesItem.Categories = objNote.Categories.TrimEnd(new char[] { ';' });
                if (objNote.CreationTime > DateTime.MinValue) sysNotesItem.CreationTime = objNote.CreationTime;
                if (objNote.LastModificationTime > DateTime.MinValue) sysNotesItem.LastModificationTime = objNote.LastModificationTime;
                if (!string.IsNullOrEmpty(objNote.Subject)) sysNotesItem.Subject = objNote.Subject;
                if (!string.IsNullOrEmpty(objNote.HtmlBody) && (objNote.HtmlBody.ToUpper().Contains("HTML") || objNote.HtmlBody.ToUpper().Contains("</FONT>") || objNote.HtmlBody.ToUpper().Contains("</DIV>") || objNote.HtmlBody.ToUpper().Contains("</SPAN>")))
                {
                    sysNotesItem.BodyFormat = (int)BodyFormat.HTML;
                    sysNotesItem.HTMLBody = objNote.HtmlBody;
                }
                else if (!string.IsNullOrEmpty(objNote.RtfBody) && objNote.RtfBody.ToUpper().Contains("{\\RTF"))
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

        /// <summary>
        /// Parses one note file into a DataTable with a single row. At offset 40 the file holds the
        /// record count, then a four-byte value that is read but not used, then four skipped bytes.
        /// From offset 52 come the record headers, and after the last header the record data
        /// follows in the same order. Records are matched to column names through
        /// getColumnNameForNote, and records without a name are skipped by their size. A failure
        /// before the row is added leaves a table with no rows, and a failure opening the file
        /// gives null.
        /// </summary>
        private DataTable readOlk15Note(string p_strFilePath)
        {
            FileStream f_objOlk15Stream = null;
            BinaryReader f_objOlk15Reader = null;
            DataTable f_objOlkTable = null;
            ArrayList f_objRecordInfos = null;
            f_objRecordInfos = new ArrayList();

            try
            {
                f_objOlk15Stream = new FileStream(p_strFilePath, FileMode.Open, FileAccess.Read);
                f_objOlk15Reader = new BinaryReader(f_objOlk15Stream);
                f_objOlkTable = new DataTable();
                RecordInfo f_objOlkRecordInfos;
                // The single row is created at the start and filled while columns are added; it is
                // appended to the table only after all records are read.
                DataRow row = f_objOlkTable.NewRow();

                f_objOlk15Reader.BaseStream.Position = 40L;
                int f_iIndex = 0;
                uint f_iNoOfRecord = (uint)f_objOlk15Reader.ReadInt32();
                uint f_iNextFilePos = (uint)f_objOlk15Reader.ReadInt32();
                int f_iCurrentPostion = (int)f_objOlk15Reader.BaseStream.Position;
                f_objOlk15Reader.BaseStream.Position += 4L;

                // each record header takes 8 bytes (identifier, 2 reserved, data type, size)
                long f_lRemaining = f_objOlk15Reader.BaseStream.Length - f_objOlk15Reader.BaseStream.Position;
                // With a 100-byte file the headers start at 52, leaving 48 bytes, so at most 6
                // headers can fit; a larger count stops parsing before any header is read.
                if (f_iNoOfRecord > f_lRemaining / 8)
                    throw new InvalidDataException("Record count exceeds the length of the file.");

                // Each header is one identifier byte, two skipped bytes, a data type byte and a
                // 32-bit data size, which is the 8 bytes used in the check above.
                for (int f_iCount = 0; f_iCount < f_iNoOfRecord; f_iCount++)
                {
                    f_objOlkRecordInfos = new RecordInfo();
                    f_objOlkRecordInfos.Indentifier = f_objOlk15Reader.ReadByte();
                    f_objOlk15Reader.BaseStream.Position += 2L;
                    f_objOlkRecordInfos.DataType = f_objOlk15Reader.ReadByte();
                    f_objOlkRecordInfos.Size = f_objOlk15Reader.ReadInt32();
                    f_objRecordInfos.Insert(f_iIndex++, f_objOlkRecordInfos);
                }

                for (int f_iCount = 0; f_iCount < f_objRecordInfos.Count; f_iCount++)
                {
                    string f_strStringValue = string.Empty;
                    byte[] data = null;
                    RecordInfo f_objRecordInfo;
                    f_objRecordInfo = (RecordInfo)f_objRecordInfos[f_iCount];

                    string f_strColumnName = string.Empty;
                    // Only paths containing ".olk15Note" get column names, so for any other file
                    // every record is skipped by its size and the row stays empty.
                    if (p_strFilePath.Contains(".olk15Note"))
                        f_strColumnName = getColumnNameForNote(f_objRecordInfo);

                    if (!string.IsNullOrEmpty(f_strColumnName))
                    {
                        switch (f_objRecordInfo.DataType)
                        {
                            // The 32-bit value is stored as its decimal text in a string column,
                            // not as a number.
                            case 0x03: //(int32)
                                {
                                    try
                                    {
                                        if (f_objRecordInfo.Indentifier == 0x00 || f_objRecordInfo.Indentifier == 0x52)
                                        {
                                            int iInTValue = f_objOlk15Reader.ReadInt32();
                                            if (!f_objOlkTable.Columns.Contains(f_strColumnName))
                                            {
                                                f_objOlkTable.Columns.Add(f_strColumnName);
                                            }
                                            row[f_strColumnName] = iInTValue.ToString();
                                        }
                                    }
                                    catch (Exception ex)
                                    { m_objLogger.Error(ex.StackTrace); }
                                }
                                break;
                            case 0x1F: //(unicode Text)
                                {
                                    try
                                    {
                                        // The record bytes are decoded as UTF-16 little-endian
                                        // text, two bytes per character.
                                        data = readRecordBytes(f_objOlk15Reader, f_objRecordInfo.Size);
                                        f_strStringValue = Encoding.Unicode.GetString(data, 0, data.Length);
                                        if (f_objRecordInfo.Indentifier == 0x37 || f_objRecordInfo.Indentifier == 0x38)
                                        {
                                            if (!f_objOlkTable.Columns.Contains(f_strColumnName))
                                                f_objOlkTable.Columns.Add(f_strColumnName);
                                        }
                                        row[f_strColumnName] = f_strStringValue;
                                    }
                                    catch (Exception ex)
                                    { m_objLogger.Error(ex.StackTrace); }
                                }
                                break;
                            // The record is read as 32-bit little-endian IDs, four bytes each: a
                            // 12-byte record gives three IDs at offsets 0, 4 and 8. The IDs and
                            // the row are passed to readCategoriesForDataTable, which sets the
                            // column.
                            case 0x0D: //array of 4 byte category ids
                                {
                                    try
                                    {
                                        data = readRecordBytes(f_objOlk15Reader, f_objRecordInfo.Size);
                                        if (f_objRecordInfo.Indentifier == 0x80)
                                        {
                                            byte sizeint = (byte)(f_objRecordInfo.Size / 4);
                                            int[] theInts = new int[sizeint];
                                            for (int i = 0; i < sizeint; i++)
                                            {
                                                theInts[i] = BitConverter.ToInt32(data, i * 4);


                                            }
                                            if (!f_objOlkTable.Columns.Contains(f_strColumnName))
                                                f_objOlkTable.Columns.Add(f_strColumnName);
                                            readCategoriesForDataTable(sizeint, theInts, ref row, f_strColumnName, ref f_objOlkTable);
                                        }
                                    }
                                    catch (Exception ex)
                                    { m_objLogger.Error(ex.StackTrace); }
                                }
                                break;
                            // The first eight bytes are read as a double and converted by
                            // FromUnixTime. The column is typed DateTime, so the cell keeps a
                            // DateTime value rather than text.
                            case 0x4D: // (date as double)
                                {
                                    try
                                    {
                                        data = readRecordBytes(f_objOlk15Reader, f_objRecordInfo.Size);
                                        DateTime f_value = FromUnixTime(BitConverter.ToDouble(data, 0));
                                        if (!f_objOlkTable.Columns.Contains(f_strColumnName))
                                        {
                                            DataColumn dc = new DataColumn(f_strColumnName, typeof(DateTime));
                                            f_objOlkTable.Columns.Add(dc);
                                        }
                                        row[f_strColumnName] = f_value;
                                    }
                                    catch (Exception ex)
                                    { m_objLogger.Error(ex.StackTrace); }
                                }
                                break;
                            default:
                                // A record type not handled here is skipped by its declared size,
                                // which keeps the following records aligned.
                                f_objOlk15Reader.BaseStream.Position += f_objRecordInfo.Size;
                                break;
                        }
                    }
                    else
                        f_objOlk15Reader.BaseStream.Position += f_objRecordInfo.Size;
                }
                f_objOlkTable.Rows.Add(row);
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                if (f_objOlk15Stream != null)
                {
                    // Disposing the stream closes the file; the BinaryReader wraps that same
                    // stream, so it is only dropped here.
                    f_objOlk15Stream.Dispose();
                    f_objOlk15Stream = null;
                }
                if (f_objOlk15Reader != null)
                    f_objOlk15Reader = null;
                if (f_objRecordInfos != null)
                {
                    f_objRecordInfos.Clear();
                    f_objRecordInfos = null;
                }
            }
            return f_objOlkTable;
        }

        /// <summary>
        /// Reads a record's bytes but never asks for more than the stream has left, so a size
        /// larger than the rest of the file returns a shorter array. For example, with a 200-byte
        /// file at position 190, a size of 32 reads 10 bytes and leaves the stream at its end. A
        /// negative size makes ReadBytes throw, and the exception reaches the caller's per-record
        /// handler.
        /// </summary>
        private static byte[] readRecordBytes(BinaryReader p_objReader, int p_iSize)
        {
            long f_lRemaining = p_objReader.BaseStream.Length - p_objReader.BaseStream.Position;
            if (f_lRemaining < 0)
                f_lRemaining = 0;
            if (p_iSize > f_lRemaining)
                p_iSize = (int)f_lRemaining;
            return p_objReader.ReadBytes(p_iSize);
        }



        #endregion
    }
}
