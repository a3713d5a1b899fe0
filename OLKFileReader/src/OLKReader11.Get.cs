/*
 * Builds single contact, note and task items on request for one mailbox, plus the appointment,
 * identity and stop/reset members of the reader. A request's folder ID selects an inner dictionary
 * in m_dicMappingFlderToMail whose keys are item IDs and whose values are item file paths. Each
 * path is read into a DataTable, copied into an intermediate item, and then converted into the
 * public item type with a freshly built ID and folder path. The most recently built object of each
 * kind is kept in a shared instance field. Errors are logged, not thrown, so callers receive null
 * or a partly filled object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using log4net;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;
using TimeZoneConverter;

namespace OLKFileReader
{
    public partial class OLKReader11 : IOLKReader, IReader2
    {
        /// <summary>
        /// Runs once before the type is first used, so every instance and every static path shares
        /// one named logger.
        /// </summary>
        static OLKReader11()
        {
            m_objLogger = LogManager.GetLogger( "OLK Reader" );
        }

        /// <summary>
        /// Gets the calendar properties like CalIds and All Attachments Information
        /// </summary>
        /// <param name="objCalItem">CalItem Object</param>
        /// <returns>returns Appointment Item</returns>
        private AppointmentItem getCalProperties(CalItem objCalItem)
        {
            // Declared outside the try so that a failure after construction still returns the
            // partly populated appointment rather than null.
            AppointmentItem objCalendar = null;
            try
            {
                objCalendar = new AppointmentItem();
                // The ID combines reader, mailbox, parent folder and item IDs, and its string form
                // becomes the calendar ID that callers use for later lookups.
                AppointmentID objCalendarId = new AppointmentID(m_strReaderID, m_strMailBoxID, objCalItem.ParentId, objCalItem.ItemId, FolderType.Calendar);
                objCalendar.Appointment_ID = objCalendarId;
                objCalendar.Appointment_ID.m_objFolderID.m_FolderType = FolderType.Calendar;
                objCalendar.Appointment_ID.strCalendarID = objCalendarId.ToString();
                // Only known parents get a path, and calendar paths alone are prefixed with a
                // backslash and the mailbox name; if getFolderPath yields "X", FolderPath becomes
                // "\" + m_strMailBoxName + "X".
                if (m_objHshTable.ContainsKey(objCalItem.ParentId))
                    objCalendar.FolderPath = @"\" + m_strMailBoxName + getFolderPath( ref m_objHshTable, objCalItem.ParentId );
                
                // Must run after the ID and folder path are set, since it receives the same object
                // by reference and fills in the remaining properties.
                SysMapAppointmentItemProp( ref objCalendar, ref objCalItem);
                // Stores the latest built appointment in a shared field, so each call overwrites
                // the previous one.
                m_AppointmentObj = objCalendar;
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return objCalendar;
        }

        /// <summary>
        /// Gets the Single Contact properties by ContactID
        /// </summary>
        /// <param name="p_objGetParams">Filter Properties</param>
        /// <param name="p_objContactID">ContactID</param>
        /// <returns> returns Contact Item Object</returns>
        public ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID)
        {
            ContactItem objContactItem = null;
            ContactItem objmContactItem = null;
            // Stays false unless applyFilter sets it, and an item rejected by the filter leaves
            // the method returning null.
            bool bFiltered = false;
            SysReader2CommanMethods objGeneralApplyFilter = null;
            DataTable dtContact = null;
            Dictionary<Object, string> dicContactPath = null;
            try
            {
                string strFolderId = p_objContactID.m_objFolderID.m_strFolderID;
                // An unknown folder ID leaves dicContactPath null, so the method returns null without
                // reading anything.
                m_dicMappingFlderToMail.TryGetValue( strFolderId, out dicContactPath );
                // An empty mapping is treated like a missing one and the method returns null.
                if ( dicContactPath != null && dicContactPath.Count > 0 )
                {
                    foreach( var item in dicContactPath )
                    {
                        var key = (ContactID)item.Key;
                        var value = item.Value;
                        // Matching uses the ID string, so a caller's ContactID only needs to carry
                        // the same strContactID and folder ID, not be the same object; keys are
                        // cast to ContactID, so a key of another type throws and is logged.
                        if (p_objContactID.strContactID == key.strContactID)
                        {
                            // The dictionary value is the contact's file path; it is read into a
                            // table, copied into a ContactsItem, and then converted to the public
                            // ContactItem.
                            dtContact = readOlk14Contact( value );
                            ContactsItem objolk14contact = new ContactsItem();
                            objolk14contact.ContactFilePath = value;
                            readDataTableForContact( dtContact, ref objolk14contact );
                            objmContactItem = getContactProperties( objolk14contact );

                            // Filtering only applies when parameters, an object filter and its
                            // bIsEmailFilter flag are all present; otherwise the converted contact
                            // is returned unfiltered.
                            if( p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsEmailFilter )
                            {
                                objGeneralApplyFilter = new SysReader2CommanMethods();
                                objGeneralApplyFilter.applyFilter( ref bFiltered, p_objGetParams, objmContactItem, MailItemType.Contact );
                                if( bFiltered )
                                {
                                    objContactItem = objmContactItem;
                                }
                            }
                            else
                                objContactItem = objmContactItem;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading or converting is logged with its stack trace and
                // swallowed, and whatever was assigned before the failure is returned.
                m_objLogger.Error( ex.Message );
                m_objLogger.Error( ex.StackTrace.ToString() );
            }
            finally
            {
                // The table from the last matched item is disposed here whether or not reading
                // succeeded.
                if ( dtContact != null )
                {
                    dtContact.Dispose();
                    dtContact = null;
                }
                objGeneralApplyFilter = null;
                dicContactPath = null;
                dtContact = null;
            }
            return objContactItem;
        }

        /// <summary>
        /// Gets the Contact properties
        /// </summary>
        /// <param name="ObjContactItem">Object ContactsItem</param>
        /// <returns>returns contactItem</returns>
        private ContactItem getContactProperties(ContactsItem ObjContactItem)
        {
            // Initialised outside the try so that an exception after construction returns the
            // partly mapped contact instead of null.
            ContactItem objContact = null;
            try
            {
                objContact = new ContactItem();
                ContactID objContactId = new ContactID( m_strReaderID, m_strMailBoxID, ObjContactItem.ParentId, ObjContactItem.ItemId, FolderType.Contact );
                objContact.Contact_ID = objContactId;
                objContact.Contact_ID.m_objFolderID.m_FolderType = FolderType.Contact;
                objContact.Contact_ID.strContactID = objContactId.ToString();

                // Unlike calendar items, the contact folder path is taken from getFolderPath as
                // is, without the backslash and mailbox name prefix.
                if( m_objHshTable.ContainsKey( ObjContactItem.ParentId ) )
                    objContact.FolderPath = getFolderPath(ref m_objHshTable, ObjContactItem.ParentId);

                // Maps the intermediate item's fields onto the ContactItem after its ID and folder
                // path are set, then the result is kept as the latest contact.
                SysMapContactItemProp(ref objContact,ref  ObjContactItem);
                m_ContactObj = objContact;
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error( ex.StackTrace.ToString() );
            }
            return objContact;
        }

        /// <summary>
        /// Gets the NotesItem Properties by NoteID which parses ParentID and ItemID
        /// </summary>
        /// <param name="p_objGetParams">Filter Properties</param>
        /// <param name="p_objNoteID">NoteID</param>
        /// <returns>returns NoteItem Object</returns>
        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            NoteItem objNoteItem = null;
            NoteItem objmNoteItem = null;
            bool bFiltered = false;
            SysReader2CommanMethods objGeneralApplyFilter = null;
            DataTable dtNote = null;
            Dictionary<Object, string> dicNotePath = null;
            try
            {
                // Follows the same lookup as GetContact: folder ID to item map, then a match on
                // the note ID string.
                string strFolderId = p_objNoteID.m_objFolderID.m_strFolderID;
                m_dicMappingFlderToMail.TryGetValue( strFolderId, out dicNotePath );
                if ( dicNotePath != null && dicNotePath.Count > 0 )
                {
                    foreach( var item in dicNotePath )
                    {
                        var key = (NoteID)item.Key;
                        var value = item.Value;
                        if ( p_objNoteID.strNoteID == key.strNoteID )
                        {
                            // The mapped value is the note's file path, which is both read into a
                            // table and stored on the intermediate item.
                            dtNote = readOlk14Note( value );
                            NotesItem objnote = new NotesItem();
                            objnote.NoteFilePath = value;
                            readDataTableForNote( dtNote, ref objnote );
                            objmNoteItem = getNoteProperties( objnote );
                            // Notes take no filter, so a matched note is always returned once
                            // converted.
                            objNoteItem = objmNoteItem;
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                m_objLogger.Error( ex.Message );
                m_objLogger.Error( ex.StackTrace.ToString() );
            }
            finally
            {
                if ( dtNote != null )
                {
                    dtNote.Dispose();
                    dtNote = null;
                }
                objGeneralApplyFilter = null;
                dicNotePath = null;
                dtNote = null;
            }
            // Returns null when the folder is unknown, no ID matches, or reading fails before
            // conversion.
            return objNoteItem;
        }

        /// <summary>
        /// Gets the Note properties
        /// </summary>
        /// <param name="ObjNoteItem">Object NotesItem</param>
        /// <returns>returns NoteItem</returns>
        private NoteItem getNoteProperties(NotesItem ObjNoteItem)
        {
            // Declared before the try so that a failure during mapping still returns the partly
            // built note.
            NoteItem objNote = null;
            try
            {
                objNote = new NoteItem();
                NoteID objNoteId = new NoteID( m_strReaderID, m_strMailBoxID, ObjNoteItem.ParentId, ObjNoteItem.ItemId, FolderType.NOTES );
                objNote.Note_ID = objNoteId;
                objNote.Note_ID.m_objFolderID.m_FolderType = FolderType.NOTES;
                objNote.Note_ID.strNoteID = objNoteId.ToString();

                // The folder path is set only when the parent ID is present in m_objHshTable;
                // otherwise FolderPath keeps its default.
                if( m_objHshTable.ContainsKey( ObjNoteItem.ParentId ) )
                    objNote.FolderPath = getFolderPath( ref m_objHshTable, ObjNoteItem.ParentId );

                SysMapNoteProperties( ref objNote, ref ObjNoteItem );
                m_NoteObj = objNote;
            }
            catch( Exception ex )
            {
                m_objLogger.Error( ex.Message );
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return objNote;
        }

        /// <summary>
        /// Gets the Single Task By ParentId and Item ID
        /// </summary>
        /// <param name="p_objGetParams">Filter Properties</param>
        /// <param name="p_objTaskID">TaskID</param>
        /// <returns>returns TaskIem Object</returns>
        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            // Stays null unless an ID matches and, when a task filter is active, the filter
            // accepts the item.
            TaskItem objTaskItem = null;
            TaskItem objmTaskItem = null;
            bool bFiltered = false;
            SysReader2CommanMethods objGeneralApplyFilter = null;
            DataTable dtTask = null;
            Dictionary<Object, string> dicTaskPath = null;
            try
            {
                string strFolderId = p_objTaskID.m_objFolderID.m_strFolderID;
                m_dicMappingFlderToMail.TryGetValue( strFolderId, out dicTaskPath );
                if( dicTaskPath != null && dicTaskPath.Count > 0 )
                {
                    foreach( var item in dicTaskPath )
                    {
                        var key = (TaskID)item.Key;
                        var value = item.Value;
                        // Keys in this folder's map are cast to TaskID, and a key of another type
                        // throws and is caught below.
                        if ( p_objTaskID.strTaskID == key.strTaskID )
                        {
                            dtTask = readOlk14Task( value );
                            TasksItem objtask = new TasksItem();
                            objtask.TaskFilePath = value;
                            readDataTableForTask( dtTask, ref objtask );
                            objmTaskItem = getTaskProperties( objtask );
                            // Tasks use the bIsTaskFilter flag and MailItemType.Task_object when
                            // asking applyFilter whether to keep the item.
                            if( p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsTaskFilter )
                            {
                                objGeneralApplyFilter = new SysReader2CommanMethods();
                                objGeneralApplyFilter.applyFilter( ref bFiltered, p_objGetParams, objmTaskItem, MailItemType.Task_object );
                                // When the filter leaves bFiltered false, objTaskItem stays
                                // unassigned and the task is dropped.
                                if( bFiltered )
                                {
                                    objTaskItem = objmTaskItem;
                                }
                            }
                            else
                                objTaskItem = objmTaskItem;
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                m_objLogger.Error( ex.Message );
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                if ( dtTask != null )
                {
                    dtTask.Dispose();
                    dtTask = null;
                }
                objGeneralApplyFilter = null;
                dicTaskPath = null;
                dtTask = null;
            }
            // The table is already disposed at this point, so the returned task holds only values
            // copied out of it.
            return objTaskItem;
        }

        /// <summary>
        /// Gets the Task Item Properties
        /// </summary>
        /// <param name="ObjTaskItem">Object TaskItem</param>
        /// <returns>returns TaskItem</returns>
        private TaskItem getTaskProperties(TasksItem ObjTaskItem)
        {
            // Built outside the try so that an exception during mapping returns the partly filled
            // task rather than null.
            TaskItem objTask = null;
            try
            {
                objTask = new TaskItem();
                TaskID objTaskId = new TaskID( m_strReaderID, m_strMailBoxID, ObjTaskItem.ParentId, ObjTaskItem.ItemId, FolderType.Tasks );
                objTask.Task_ID = objTaskId;
                objTask.Task_ID.m_objFolderID.m_FolderType = FolderType.Tasks;
                objTask.Task_ID.strTaskID = objTaskId.ToString();

                // Uses the same parent-ID lookup as contacts and notes, so the path has no mailbox
                // name prefix.
                if( m_objHshTable.ContainsKey( ObjTaskItem.ParentId ) )
                    objTask.FolderPath = getFolderPath( ref m_objHshTable, ObjTaskItem.ParentId );


                SysMapTaskProperties( ref objTask, ref ObjTaskItem );
                // Keeps the latest converted task in a shared field, replacing any earlier one.
                m_TaskObj = objTask;
            }

            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error( ex.StackTrace.ToString() );
            }
            return objTask;
        }

        /// <summary>
        /// This method gets the Reader guid.
        /// </summary>
        public System.Guid GetReaderGuid()
        {
            // Returns the instance's stored GUID unchanged; nothing in this class generates it.
            return m_ReaderGuid;
        }

        /// <summary>
        /// Gets the Reader SubType
        /// </summary>
        public string GetReaderSubType()
        {
            // A constant from OlkHelper, so every instance reports the same subtype.
            return OlkHelper.STR_2011_FILE_TYPE;
        }

        /// <summary>
        /// This method reset's the stopcount.
        /// </summary>
        public void Reset()
        {
            // Clears both flags, so a reader halted by StopProcess can be used for a new scan.
            m_blRest = false;
            m_blStopScanning = false;
        }

        /// <summary>
        /// This method will stop the Reader execution process.
        /// </summary>
        public bool StopProcess()
        {
            // Only sets the flag that scanning code checks, and returns true because the value was
            // just assigned.
            m_blStopScanning = true;
            return m_blStopScanning;
        }
       
       
    }
}
