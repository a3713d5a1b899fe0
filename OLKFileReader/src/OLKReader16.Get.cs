using System;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using System.Runtime.InteropServices;
using log4net;
using TORTEZA.SysReader2Helper;
using TORTEZA.MailExaminerCommon;
using System.Data;
using Chilkat;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;

namespace OLKFileReader
{
    /// <summary>
    /// OLK Reader class.
    /// </summary>
    internal partial class OLKReader16 : IOLKReader
    {
        static OLKReader16()
        {
            m_objLogger = LogManager.GetLogger("OLK Reader");  //Logger object
            m_orphanCount = 1;
        }

        /// <summary>
        ///Description   : Return NoteItem Based on the Note_ID passed.
        ///Input         : p_objGetParams :GetParams of the request.
        ///                p_objNoteID    : ID of the Note, whose content is being retrieved.
        ///Output        :NoteItem object holding the information about the Note.Null if the function has failed.
        /// </summary>
        #region read Note

        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            NoteItem objNote = null;            
            NoteItem objValidatedNote = null;
            DataTable objDataTable = null;

            Dictionary<object, string> objMSGfileMapping = null;
            try
            {

                //Look up the message files mapped to the requested folder
                string requetedFlderId = p_objNoteID.m_objFolderID.m_strFolderID;
                // TryGetValue leaves the mapping null when the folder ID is unknown, so an unknown
                // folder falls through to a null result rather than throwing.
                m_dicMappingFlderToMail.TryGetValue(requetedFlderId, out objMSGfileMapping);
                if (objMSGfileMapping != null && objMSGfileMapping.Count > 0)
                {
                    // The loop does not stop at the first match, so if several entries share the
                    // note ID, the last one read is returned and earlier tables are overwritten
                    // before disposal.
                    foreach (KeyValuePair<object, string> pair in objMSGfileMapping)
                    {
                        NoteID objKey = (NoteID)pair.Key;
                        string strFilePath = pair.Value;
                        // Matching is by the string form of the note ID only; the key must be a
                        // NoteID or the cast above throws and the whole lookup ends in the catch
                        // block.
                        if (p_objNoteID.strNoteID == objKey.strNoteID)
                        {
                            objDataTable = readOlk15Note(strFilePath);
                            NotesItem ObjNoteItem = new NotesItem();
                            ObjNoteItem.NoteFilePath = strFilePath;

                            // The table is read into the NotesItem before the properties are
                            // built, because getNoteProperties takes its parent and item IDs from
                            // the filled item.
                            readDataTableForNote(objDataTable, ref ObjNoteItem);
                            objValidatedNote = getNoteProperties(ObjNoteItem);
                            objNote = objValidatedNote;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so callers see only a null return and must
                // treat null as the failure signal.
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }

            finally
            {
                // The table is disposed here so it is released on both the success and the
                // exception path.
                if (objDataTable != null)
                {
                    objDataTable.Dispose();
                    objDataTable = null;
                }
                 
                objMSGfileMapping = null;
                objDataTable = null;
            }

            return objNote;
        }
        #endregion

        #region getNoteProperties
        /// <summary>
        ///Description   : Function to retrieve Note Properties
        ///Input         : ObjNoteItem:NotesItem read from the note file
        ///Output        :objNote:Reference of NoteItem object
        /// </summary>
        private NoteItem getNoteProperties(NotesItem ObjNoteItem)
        {
            NoteItem objnote = null;
            try
            {
                objnote = new NoteItem();
                // The new ID is built from this reader's reader and mailbox IDs plus the parent
                // and item IDs read from the file, not from the ID the caller passed in.
                NoteID objNoteId = new NoteID(m_strReaderID, m_strMailBoxID, ObjNoteItem.ParentId, ObjNoteItem.ItemId, FolderType.NOTESFOLDER);
                objnote.Note_ID = objNoteId;
                objnote.Note_ID.m_objFolderID.m_FolderType = FolderType.NOTESFOLDER;  //Assign folder type
                // The string ID is set from the built ID, so later lookups compare against this
                // form.
                objnote.Note_ID.strNoteID = objNoteId.ToString();  //Assign StrNoteId

                //Store the folder path
                if (m_objHshTable.ContainsKey(ObjNoteItem.ParentId))
                    objnote.FolderPath = getFolderPath(ref m_objHshTable, ObjNoteItem.ParentId);  //folder path is the hashtable key

                //Add other information
                SysMapNoteProperties(ref objnote, ref ObjNoteItem);
                //Set Note object
                m_NoteObj = objnote;
            }
            catch (Exception ex)
            {
                // If building fails partway, null is returned, not the partly filled NoteItem.
                m_objLogger.Error(ex.Message.ToString());
                m_objLogger.Error(ex.StackTrace.ToString());
                objnote = null;
            }
            return objnote;
        }
        #endregion
        /// <summary>
        ///Description   : Retrieving a list of notes is not supported by this reader.
        /// </summary>
        public uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs)
        {
            throw new NotSupportedException();
        }

        #region read Task
        /// <summary>
        ///Description   : Return TaskItem Based on the Task_ID passed.
        ///Input         : p_objGetParams :GetParams used to filter the contents, retrieved in TaskItem.
        ///                p_objTaskID    : ID of the Task, whose content is being retrieved.
        ///                                    
        ///Output        :TaskItem object holding the information about the Task.Null if the function has failed.
        /// </summary>
        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            TaskItem objTask = null;
            TaskItem objValidatedTask = null;
            DataTable objDataTable = null;

            Dictionary<object, string> objMSGfileMapping = null;
            try
            {

                //Look up the message files mapped to the requested folder
                string requetedFlderId = p_objTaskID.m_objFolderID.m_strFolderID;
                m_dicMappingFlderToMail.TryGetValue(requetedFlderId, out objMSGfileMapping);
                if (objMSGfileMapping != null && objMSGfileMapping.Count > 0)
                {
                    foreach (KeyValuePair<object, string> pair in objMSGfileMapping)
                    {
                        // The key must be a TaskID; any other key type makes the cast throw and
                        // ends in the catch block with a null result.
                        TaskID objKey = (TaskID)pair.Key;
                        string strFilePath = pair.Value;
                        if (p_objTaskID.strTaskID == objKey.strTaskID)
                        {
                            objDataTable = readOlk15Task(strFilePath);
                            TasksItem ObjTaskItem = new TasksItem();
                            ObjTaskItem.TaskFilePath = strFilePath;

                            readDataTableForTask(objDataTable, ref ObjTaskItem);
                            objValidatedTask = getTaskProperties(ObjTaskItem);

                            // A filter is applied only when the request carries a task filter;
                            // without parameters or a filter, the task is returned as read.
                            if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsTaskFilter)
                            {
                                SysReader2CommanMethods objGeneric = new SysReader2CommanMethods();
                                bool blStatus = false;
                                // The task is returned only when it passes the filter.
                                objGeneric.applyFilter(ref blStatus, p_objGetParams, objValidatedTask, MailItemType.Task_object);
                                if (blStatus)
                                    objTask = objValidatedTask;
                            }
                            else
                            {
                                objTask = objValidatedTask;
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

            finally
            {
                // The table is disposed here so it is released whether the read succeeded or
                // threw.
                if (objDataTable != null)
                {
                    objDataTable.Dispose();
                    objDataTable = null;
                }

                objMSGfileMapping = null;
                objDataTable = null;
            }

            return objTask;
        }
        #endregion

        #region getTaskProperties
        /// <summary>
        ///Description   : Function to retrieve Task Properties
        ///Input         : ObjTaskItem:TasksItem read from the task file
        ///Output        :objTask:Reference of TaskItem object
        /// </summary>
        private TaskItem getTaskProperties(TasksItem ObjTaskItem)
        {
            TaskItem objTask = null;
            try
            {
                objTask = new TaskItem();
                // The ID is rebuilt from the parent and item IDs read from the task file, so the
                // returned ID can differ from the one requested.
                TaskID objTaskId = new TaskID(m_strReaderID, m_strMailBoxID, ObjTaskItem.ParentId, ObjTaskItem.ItemId, FolderType.TASKSFOLDER);

                objTask.Task_ID = objTaskId;
                objTask.Task_ID.m_objFolderID.m_FolderType = FolderType.TASKSFOLDER;  //Assign folder type
                objTask.Task_ID.strTaskID = objTaskId.ToString();  //Assign StrTaskId

                //Store the folder path
                if (m_objHshTable.ContainsKey(ObjTaskItem.ParentId))
                    objTask.FolderPath = getFolderPath(ref m_objHshTable, ObjTaskItem.ParentId);  //folder path is the hashtable key

                //Add other information
                SysMapTaskProperties(ref objTask, ref ObjTaskItem);
                //Set Task object
                m_TaskObj = objTask;
            }
            catch (Exception ex)
            {
                // On failure null is returned after logging, not the partly built TaskItem.
                m_objLogger.Error(ex.Message.ToString());
                m_objLogger.Error(ex.StackTrace.ToString());
                objTask = null;
            }
            return objTask;
        }
        #endregion

        #region GetTasklist
        /// <summary>
        ///Description   : Retrieving a list of tasks is not supported by this reader.
        /// </summary>
        public uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region rest of functions
        public bool DeSerialize(string p_strDeSerialiseFilePath)
        {
            throw new NotSupportedException();
        }
        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            throw new NotSupportedException();
        }
        public uint GetAllMailBoxes()
        {
            throw new NotSupportedException();
        }
        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            throw new NotSupportedException();
        }
        public Mail GetMail(MailID p_objMailId)
        {
            throw new NotSupportedException();
        }
        public uint GetMailList(MailID[] p_objMailId)
        {
            throw new NotSupportedException();
        }
        public Guid GetReaderGuid()
        {
            // Returns the stored reader GUID unchanged.
            return m_ReaderGuid;
        }
        public string GetReaderSubType()
        {
            // Fixed subtype string that identifies this reader variant.
            return OlkHelper.STR_2016_FILE_TYPE;
        }
        public void Reset()
        {
            // Clears the stop flag so a later scan can run after StopProcess.
            m_blRest = false;
            m_blStopScanning = false;
        }
        public bool Serialize(string p_strSerialiseFilePath)
        {
            throw new NotSupportedException();
        }
        public bool StopProcess()
        {
            // Only sets the flag; the flag is always true on return, and scanning code is expected
            // to check it.
            m_blStopScanning = true; //Set the stop scanning flag
            return m_blStopScanning;
        }
        #endregion
    }

}
