/*
 * Reads a directory tree of .olk14 item files, or one such file, and raises folder, message,
 * event, contact, note and task events for each item found, with progress updates. Scan chooses
 * among three paths. The single-file scan reads the item's store folders and categories first. The
 * advance scan indexes every file by name and pulls each type from that index. The quick scan
 * walks directories with known name prefixes. Every path reads folders first, then categories,
 * then items by type, reporting 10 percent after the folders and 10 to 100 within each item type.
 * Shared fields tie the methods together: m_strSrcFilePath is both the scan root and a temporarily
 * repointed path, m_dicAllOlkFilePaths must be filled before it is queried, m_dicCategories maps
 * category ids to names, and m_blStopScanning is checked inside every loop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;

using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;

using log4net;

using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Data;

namespace OLKFileReader
{
    public partial class OLKReader11 : IOLKReader
    {
        #region "Handling Singel Files"

        /// <summary>
        /// Parses one category file into a single id-to-name pair in m_dicCategories. A table of
        /// record headers is followed by the record values in the same order. Only a 32-bit value
        /// with identifier 0 (the id) and a string with identifier 1 (the name) are kept.
        /// </summary>
        private void readCategory(string p_StringFilePath)
        {
            FileStream objFileStream = null;
            BinaryReader brCategoryReader = null;
            
            ArrayList lstAllRecords = new ArrayList();
            int i32CatId = -1;
            string sCatName = null;
            try
            {
                objFileStream = new FileStream(p_StringFilePath, FileMode.Open, FileAccess.Read);
                brCategoryReader = new BinaryReader(objFileStream);
                // Reading starts at byte 20, where the record count is stored; the bytes before it
                // are never read.
                brCategoryReader.BaseStream.Position = 20;
                RecordInfo objRecord;             
                int count = 0;

                lstAllRecords = new ArrayList();
                // The count and the content size both pass through ReverseBytes. The content size
                // is read only to move past it, and two bytes before it and six after it are
                // skipped.
                ushort noOfRecords = ReverseBytes(brCategoryReader.ReadUInt16());
                brCategoryReader.BaseStream.Position += 2;
                uint contentSize = ReverseBytes(brCategoryReader.ReadUInt32());
                brCategoryReader.BaseStream.Position += 6;
                // Each header is a type byte, an identifier byte and a four-byte size, followed by
                // two more bytes that are skipped.
                for (int i = 0; i < noOfRecords; i++)
                {
                    objRecord = new RecordInfo();
                    objRecord.DataType = brCategoryReader.ReadByte();
                    objRecord.Indentifier = brCategoryReader.ReadByte();
                    objRecord.Size = (Int32)ReverseBytes(brCategoryReader.ReadUInt32());
                    lstAllRecords.Insert(count++, objRecord);
                    brCategoryReader.BaseStream.Position += 2;
                }
                // Steps back over the two bytes skipped after the last header, so the values begin
                // right after the last header's six bytes. With two records, the headers sit at 34
                // to 39 and 42 to 47, and the values start at 48.
                brCategoryReader.BaseStream.Position -= 2;
                // The values are read back to back, so each case must advance the stream by
                // exactly that record's length, or every later record is read from the wrong
                // place.
                for (int i = 0; i < lstAllRecords.Count; i++)
                {
                    string strName = string.Empty;
                    Byte[] arrName = null;                   
                    RecordInfo objRecordInfo = (RecordInfo)lstAllRecords[i];

                    switch (objRecordInfo.DataType)
                    {
                        // Type 32 always reads four bytes, whatever Size says. Only identifier 0
                        // is taken as the category id, and continue moves to the next record
                        // without reaching the break.
                        case 32://Signed 32-bit value
                            try
                            {
                                UInt32 nCatId = ReverseBytes(brCategoryReader.ReadUInt32());                                
                                if (objRecordInfo.Indentifier == 0)
                                {
                                    i32CatId = (Int32)nCatId;
                                }                                
                                
                                continue;
                            }
                            catch (Exception Ex)
                            {
                                // A failed read is logged and the loop goes on from wherever the
                                // stream stopped.
                                m_objLogger.Error(Ex.StackTrace);
                            }
                            break;                       
                        // Type 31 reads Size bytes. For identifier 1 they are decoded as
                        // big-endian UTF-16, so the bytes 00 57 00 6F give "Wo".
                        case 31:// PtypString
                            try
                            {
                                arrName = brCategoryReader.ReadBytes(objRecordInfo.Size);
                                if (objRecordInfo.Indentifier == 1)
                                {
                                    try
                                    {
                                        strName = Encoding.BigEndianUnicode.GetString(arrName, 0, arrName.Length);
                                        sCatName = strName;
                                    }
                                    catch (Exception Ex)
                                    {
                                        m_objLogger.Error(Ex.StackTrace);
                                    }
                                }
                            }
                            catch (Exception Ex)
                            {
                                m_objLogger.Error(Ex.StackTrace);
                            }
                            break;

                        // Records of any other type are skipped over by their Size without being
                        // read.
                        default:
                            brCategoryReader.BaseStream.Position += objRecordInfo.Size;
                            continue;
                    }
                }                               
                // A pair is stored only when both the name and the id were found. A later file
                // with the same id overwrites the earlier name.
                if (!String.IsNullOrEmpty(sCatName) && i32CatId != -1)
                {
                    m_dicCategories[i32CatId] = sCatName;
                }
            }
            catch (Exception Ex)
            {
                // A failure before this point, such as a file that ends early, is logged and
                // stores nothing, because the dictionary is written only at the end.
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                // Disposing the FileStream releases the file handle; the BinaryReader wraps the
                // same stream.
                if (objFileStream != null)
                    objFileStream.Dispose();
            }
        }

        /// <summary>
        /// Appends the name of each of the first p_noOfRecords category ids to one column of f_Row,
        /// each name followed by ";". If ids 3 and 7 are given and only 3 maps to "Work", an empty
        /// column becomes "Work;".
        /// </summary>
        private void readCategoriesForDataTable(byte p_noOfRecords, int[] p_iarrCatID, ref DataRow f_Row, string f_strColumnName, ref DataTable p_objDataTable)
        {

            // Any error, such as fewer ids than p_noOfRecords, ends the loop silently and keeps
            // the names already appended.
            try
            {
                string sCatName;
                for (byte i = 0; i < p_noOfRecords; i++)
                {
                    // An unknown id leaves sCatName null, so that id adds nothing.
                    m_dicCategories.TryGetValue(p_iarrCatID[i], out sCatName);
                    // Concatenating a DBNull or empty column yields just the name and ";", so the
                    // first name gets no leading separator.
                    if (!String.IsNullOrEmpty(sCatName)) f_Row[f_strColumnName] = String.Concat(f_Row[f_strColumnName], sCatName, ";");

                }

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// An existing file path means a single-item scan. Otherwise the path is treated as a store
        /// folder and scanned by the requested scan type.
        /// </summary>
        public Boolean Scan(ScanParams p_objScanParams)
        {
            if (File.Exists(m_strSrcFilePath))
                return AdvanceScanForSingleFile(p_objScanParams);
            else if (p_objScanParams.m_objScanType == ScanType.ADVANCE_SCAN)
                return AdvanceScan(p_objScanParams);
            else return QuickScan(p_objScanParams);
        }


        #region "Advance Scan Functions"

        /// <summary>
        /// Climbs from an item file to the folder that holds its store and then runs AdvanceScan
        /// there. The climb succeeds only if the four folders above the file end in K, M, B and T,
        /// innermost first, and the folder above those has one of the listed names. For
        /// ...\Store\Messages\0T\0B\0M\0K\a.olk14Message, the scan root becomes ...\Store.
        /// </summary>
        public Boolean AdvanceParentScan(ScanParams p_objScanParams)
        {
            string filePath=m_strSrcFilePath;
            try
            {
                //****************************************FindTrueParent************

                string dirName = "";
                string fullPath = System.IO.Path.GetDirectoryName(filePath);
                dirName = System.IO.Path.GetFileName(fullPath);
                // Each level is checked only if the one below it matched. When any check fails,
                // filePath stays the file itself.
                if (dirName.EndsWith("K"))
                {
                    fullPath = System.IO.Path.GetDirectoryName(fullPath);
                    dirName = System.IO.Path.GetFileName(fullPath);
                    if (dirName.EndsWith("M"))
                    {
                        fullPath = System.IO.Path.GetDirectoryName(fullPath);
                        dirName = System.IO.Path.GetFileName(fullPath);
                        if (dirName.EndsWith("B"))
                        {
                            fullPath = System.IO.Path.GetDirectoryName(fullPath);
                            dirName = System.IO.Path.GetFileName(fullPath);
                            if (dirName.EndsWith("T"))
                            {
                                fullPath = System.IO.Path.GetDirectoryName(fullPath);
                                dirName = System.IO.Path.GetFileName(fullPath);
                                // Only these names count as the item-type folder whose parent is
                                // the store.
                                switch (dirName)
                                {
                                    case "Mail Accounts":
                                    case "Categories":
                                    case "Contacts":
                                    case "Events":
                                    case "Message Sources":
                                    case "Message Attachments":
                                    case "Images":
                                    case "Calendar Attachments":
                                    case "Folders":
                                    case "Messages":
                                    case "Tasks":
                                    case "Imap Sync":
                                    case "Main":
                                    case "Notes":
                                    case "Fold":
                                        filePath = fullPath;
                                        break;
                                    default:
                                    break;
                                }
                                
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // If an error occurs during the climb, filePath keeps the last value assigned to
                // it.
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }

            // Takes the parent of the chosen path. That is the store when the climb matched, and
            // the file's own folder when it did not.
            m_strSrcFilePath = System.IO.Path.GetDirectoryName(filePath);            
            return AdvanceScan(p_objScanParams);
        }

        /// <summary>
        /// Scans one item file. It raises the mailbox event, reads the folders and categories of
        /// the store the item sits in, and then hands the file to the reader for its extension. It
        /// returns true unless an exception reaches the outer catch.
        /// </summary>
        public Boolean AdvanceScanForSingleFile(ScanParams p_objScanParams)
        {
            Boolean blReturn = false;
            string fileFullName = m_strSrcFilePath;
            m_StrFileName = fileFullName;
            try
            {
                m_objLogger.Error("Advance Scan");
                m_blScanningIsInProgress = true;
                DirectoryInfo dirBase = new DirectoryInfo(m_strSrcFilePath);
                FileInfo[] AllOlk14Files = new FileInfo[1];

                // DirectoryInfo built on a file path reports the file's name as Name.
                m_StrFileName = dirBase.Name;
                raiseMailboxFoundEvent();                   

                // The index is built from m_strSrcFilePath, which at this point still holds the
                // item's own path.
                getDictAllOlkPaths();
                // The folder and category files of the store the item sits in (<store>\Folders and
                // <store>\Categories, five levels above the item's folder).
                string strStore = Path.Combine(Path.GetDirectoryName(fileFullName), "..", "..", "..", "..", "..");
                DirectoryInfo dirFolders = new DirectoryInfo(Path.Combine(strStore, "Folders"));
                // If the store has no Folders directory, an empty array is passed, so
                // readAllOlkFolders still raises its folder event with an empty table.
                if (!m_blStopScanning) readAllOlkFolders(dirFolders.Exists ? dirFolders.GetFiles("*.olk14Folder", SearchOption.AllDirectories) : new FileInfo[0]);
                // m_strSrcFilePath points at the store's Categories folder only for the
                // readAllCategories call and is then set back to the item path.
                m_strSrcFilePath = Path.Combine(strStore, "Categories");
                if (Directory.Exists(m_strSrcFilePath)) readAllCategories();
                m_strSrcFilePath = fileFullName;
                string fileExtension = Path.GetExtension(fileFullName);

                // The comparisons are case-sensitive and the extensions are distinct, so at most
                // one branch runs. A file with any other extension processes nothing but still
                // returns true.
                if (fileExtension.Equals(".olk14Message"))
                {
                    // A one-element array satisfies the [0] access made inside the type readers.
                    AllOlk14Files[0] = new FileInfo(fileFullName);
                    readAllOlkMessages(AllOlk14Files);
                    AllOlk14Files = null;
                }

                if (fileExtension.Equals(".olk14Event"))
                {
                    AllOlk14Files[0] = new FileInfo(fileFullName);
                    readAllOlkEvents(AllOlk14Files);
                    AllOlk14Files = null;

                }

                if (fileExtension.Equals(".olk14Contact"))
                {
                    AllOlk14Files[0] = new FileInfo(fileFullName);
                    readAllOlkContacts(AllOlk14Files);
                    AllOlk14Files = null;

                }

                if (fileExtension.Equals(".olk14Note"))
                {
                    AllOlk14Files[0] = new FileInfo(fileFullName);
                    readAllOlkNotes(AllOlk14Files);
                    AllOlk14Files = null;
                }
                if (fileExtension.Equals(".olk14Task"))
                {
                    AllOlk14Files[0] = new FileInfo(fileFullName);
                    readAllOlkTasks(AllOlk14Files);
                    AllOlk14Files = null;
                }

                blReturn = true;
                m_blScanningIsInProgress = false;
            }
            catch (Exception Ex)
            {
                blReturn = false;
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            return blReturn;
        }

        /// <summary>
        /// Scans a whole store under m_strSrcFilePath from the file-name index. Folders come first
        /// so their events precede the items, then categories, then messages, events, contacts,
        /// notes and tasks.
        /// </summary>
        public Boolean AdvanceScan(ScanParams p_objScanParams)
        {
            Boolean blReturn = false;
            Int16 nPercentage = 0;

            try
            {
                m_objLogger.Error("AdvanceScan");
                m_blScanningIsInProgress = true;
                DirectoryInfo dirBase = new DirectoryInfo(m_strSrcFilePath);
                m_StrFileName = dirBase.Name;

                raiseMailboxFoundEvent();
                getDictAllOlkPaths();
                // getAllOlkFiles reads the index filled just above, so the call order matters.
                FileInfo[] AllOlk14Files = getAllOlkFiles(".olk14Folder");  
                if (!m_blStopScanning) readAllOlkFolders(AllOlk14Files);
                AllOlk14Files = null;
                // Categories are loaded only when the dictionary is empty, so names kept from an
                // earlier scan on this instance are reused.
                if (m_dicCategories.Count == 0)
                    readAllCategories();
                nPercentage = 10;
                // Folders and categories account for the first 10 percent, and each item reader
                // maps its own count onto 10 to 100.
                updateReaderPercent(nPercentage);
                // The flag is only ever set here, never cleared.
                if (p_objScanParams.m_objMode.Equals(TORTEZA.MailExaminerCommon.Mode.GenerateEml)) blIscreateEml = true;

                // An empty type is skipped entirely, so its reader never touches element [0].
                AllOlk14Files = getAllOlkFiles(".olk14Message");
                if (AllOlk14Files.Length != 0)
                {
                    readAllOlkMessages(AllOlk14Files);
                    AllOlk14Files = null;
                }

                AllOlk14Files = getAllOlkFiles(".olk14Event");
                if (AllOlk14Files.Length != 0)
                {
                    readAllOlkEvents(AllOlk14Files);
                    AllOlk14Files = null;
                }

                AllOlk14Files = getAllOlkFiles(".olk14Contact");
                if (AllOlk14Files.Length != 0)
                {
                    readAllOlkContacts(AllOlk14Files);
                    AllOlk14Files = null;
                }

                AllOlk14Files = getAllOlkFiles(".olk14Note");
                if (AllOlk14Files.Length != 0)
                {
                    readAllOlkNotes(AllOlk14Files);
                    AllOlk14Files = null;
                }

                AllOlk14Files = getAllOlkFiles(".olk14Task");
                if (AllOlk14Files.Length != 0)
                {
                    readAllOlkTasks(AllOlk14Files);
                    AllOlk14Files = null;
                }

                blReturn = true;
                m_blScanningIsInProgress = false;
            }
            catch (Exception Ex)
            {
                blReturn = false;
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            return blReturn;

        }

        #region "Read Tasks , Notes Functions"
    
        /// <summary>
        /// Reads each task file into a table, maps the table onto a TasksItem and processes it,
        /// stopping early when m_blStopScanning is set. Categories are loaded first if none are
        /// known, so the task's category ids can be named.
        /// </summary>
        void readAllOlkTasks(FileInfo[] f_AllOlk14Files)
        {
            DataTable dtOutput = null;
            UInt32 taskCount = 0;
            int noOfTaskFiles = 0;
            Int16 nPercentage = 0;
            if (m_dicCategories.Count == 0)
                readAllCategories();
            
            try
            {
                noOfTaskFiles = f_AllOlk14Files.Length;
                // An empty array throws here, and the catch logs it with no task processed.
                m_TaskFolderPath = f_AllOlk14Files[0].DirectoryName;
                foreach (FileInfo fileFoundInQuery in f_AllOlk14Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    dtOutput = readOlk14Task(fileFoundInQuery.FullName);

                    TasksItem objTask = new TasksItem();
                    objTask.TaskFilePath = fileFoundInQuery.FullName;
                    readDataTableForTask(dtOutput, ref objTask);
                    ProcessSingleTask(ref objTask, taskCount, null);
                    taskCount++;
                    // UInt32 arithmetic keeps the integer division. The third of four files gives
                    // 3*90/4 = 67, plus 10 = 77, and the last gives 100. The value is reported
                    // only when it exceeds m_PreviousPercent.
                    nPercentage = (short)((((taskCount * 90) / noOfTaskFiles) + 10));
                    if (nPercentage > m_PreviousPercent) updateReaderPercent(nPercentage);
                    dtOutput = null;

                }
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
        }
    
        /// <summary>
        /// Same loop as the task reader, for note files, and also loads categories first if none
        /// are known.
        /// </summary>
        void readAllOlkNotes(FileInfo[] f_AllOlk14Files)
        {
            DataTable dtOutput = null;
            UInt32 noteCount = 0;
            int noOfNoteFiles = 0;
            Int16 nPercentage = 0;
            if (m_dicCategories.Count == 0)
               readAllCategories();
            
            try
            {
                noOfNoteFiles = f_AllOlk14Files.Length;
                // The first file's folder is stored as m_NoteFolderPath, and an empty array throws
                // here and is logged.
                m_NoteFolderPath =f_AllOlk14Files[0].DirectoryName;
                foreach (FileInfo fileFoundInQuery in f_AllOlk14Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    dtOutput = readOlk14Note(fileFoundInQuery.FullName);

                    NotesItem objNote = new NotesItem();
                    objNote.NoteFilePath = fileFoundInQuery.FullName;
                    readDataTableForNote(dtOutput, ref objNote);
                    ProcessSingleNote(ref objNote, noteCount, null);
                    noteCount++;
                    nPercentage = (short)((((noteCount * 90) / noOfNoteFiles) + 10));
                    if (nPercentage > m_PreviousPercent) updateReaderPercent(nPercentage);
                    dtOutput = null;

                }
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
        }
        #endregion
    
        #region "Read Contact, Events Functions"
        /// <summary>
        /// Same loop as the task reader, for contact files, but without loading categories.
        /// </summary>
        void readAllOlkContacts(FileInfo[] f_AllOlk14Files)
        {
            DataTable dtOutput = null;
            UInt32 contactCount = 0;
            int noOfContactFiles = 0;
            Int16 nPercentage = 0;

            try
            {
                noOfContactFiles = f_AllOlk14Files.Length;
                // The first contact file's folder is stored in m_CalFolderPath. An empty array
                // throws here and is logged.
                m_CalFolderPath = f_AllOlk14Files[0].DirectoryName;
                foreach (FileInfo fileFoundInQuery in f_AllOlk14Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    dtOutput = readOlk14Contact(fileFoundInQuery.FullName);

                    ContactsItem objContact = new ContactsItem();
                    objContact.ContactFilePath = fileFoundInQuery.FullName;
                    readDataTableForContact(dtOutput, ref objContact);
                    ProcessSingleContact(ref objContact, contactCount, null);
                    contactCount++;
                    nPercentage = (short)((((contactCount * 90) / noOfContactFiles) + 10));
                    if (nPercentage > m_PreviousPercent) updateReaderPercent(nPercentage);
                    dtOutput = null;

                }
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
        }
    
        /// <summary>
        /// Same loop for calendar event files. Unlike the other readers, it records no folder path.
        /// </summary>
        void readAllOlkEvents(FileInfo[] p_AllOlk14Files)
        {
            DataTable dtOutput = null;
            UInt32 calenderCount = 0;
            int noOfCalenderFiles = 0;
            Int16 nPercentage = 0;

            try
            {
                noOfCalenderFiles = p_AllOlk14Files.Length;
                foreach (FileInfo fileFoundInQuery in p_AllOlk14Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    dtOutput = readOlk14Calender(fileFoundInQuery.FullName);

                    CalItem objCal = new CalItem();
                    objCal.CalFilePath = fileFoundInQuery.FullName;
                    readDataTableForEvent(dtOutput, ref objCal);
                    ProcessSingleCalender(ref objCal, calenderCount, null);
                    calenderCount++;
                    nPercentage = (short)((((calenderCount * 90) / noOfCalenderFiles) +10));
                    if (nPercentage > m_PreviousPercent) updateReaderPercent(nPercentage);
                    dtOutput = null;

                }
            }
            catch (Exception Ex)
            {
                // The count line is logged only when the array was empty.
                if (noOfCalenderFiles == 0)
                    m_objLogger.Error("Message Count :" + noOfCalenderFiles);

                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Same loop for message files. They are parsed with readOlk14File, the same reader used
        /// for folder files.
        /// </summary>
        void readAllOlkMessages(FileInfo[] f_AllOlk14Files)
        {
            DataTable dtOutput = null;
            UInt32 messageCount = 0;
            int noOfmsgFiles = 0;
            Int16 nPercentage = 0;

            try
            {
                noOfmsgFiles = f_AllOlk14Files.Length;
                foreach (FileInfo fileFoundInQuery in f_AllOlk14Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    dtOutput = readOlk14File(fileFoundInQuery.FullName);
                    EmailItem objMail = new EmailItem();
                    objMail.olkFilePath = fileFoundInQuery.FullName;
                    readDataTable(dtOutput, ref objMail);
                    ProcessSingleMail(ref objMail, messageCount, null);
                    messageCount++;
                    nPercentage = (short)(((messageCount * 90) / noOfmsgFiles) + 10);
                    if (nPercentage > m_PreviousPercent) updateReaderPercent(nPercentage);
                    dtOutput = null;

                }
            }
            catch (Exception Ex)
            {
                // The count line is logged only when no message files were passed.
                if (noOfmsgFiles == 0)
                    m_objLogger.Error("Message Count :" + messageCount);

                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
        }

        
        /// <summary>
        /// Builds the folder table from every folder file and raises it as one folder event, then
        /// raises the waiting folders.
        /// </summary>
        void readAllOlkFolders(FileInfo[] f_AllOlk14Files)
        {
            DataTable dtOutput = null;
            try
            {                
                // A new table replaces any earlier one, so each call starts from no folders.
                m_objHshTable = new System.Collections.Hashtable();
                foreach (FileInfo fileFoundInQuery in f_AllOlk14Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    // If stopping is requested, the loop breaks but the event below is still
                    // raised with the folders read so far.
                    dtOutput = readOlk14File(fileFoundInQuery.FullName);
                    getValueFromDataTableToHshTable(ref dtOutput, ref m_objHshTable);
                }
                raiseFolderFoundEvent(ref m_objHshTable);

                // The count is taken once, so the loop runs exactly that many times even if
                // updateWaitinglistFolder changes the list.
                int count = lstWaitingFolders.Count;
                for (int i = 0; i != count; i++)
                {
                    raiseWaitingFolderFoundEvent(ref  m_objHshTable);
                    updateWaitinglistFolder();
                }
                lstraisedFolders.Clear();

            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Returns the indexed paths that end with p_strpattern as FileInfo objects. The index must
        /// already be built by getDictAllOlkPaths.
        /// </summary>
        private FileInfo[] getAllOlkFiles(string p_strpattern)
        {

            FileInfo[] arrFileInfo = null;
            try
            {
                int i = 0;
                // The query is deferred and runs twice, once for Count and once for the loop. Both
                // see the same entries because nothing changes the dictionary in between.
                var query = m_dicAllOlkFilePaths.Where(p_path => p_path.Value.EndsWith(p_strpattern)).Select(p_path => p_path.Value);                
  
                arrFileInfo = new FileInfo[query.Count()];
                foreach (var filePath in query)
                {
                       arrFileInfo[i] = new FileInfo(filePath);                
                       i++;
                }
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());

            }
            // On failure this is null or a partly filled array.
            return arrFileInfo;
        }

        /// <summary>
        /// Rebuilds m_dicAllOlkFilePaths from every .olk14 file under m_strSrcFilePath, including
        /// subfolders.
        /// </summary>
        private void getDictAllOlkPaths()
        {
            try
            {
                if (m_dicAllOlkFilePaths.Count != 0) m_dicAllOlkFilePaths.Clear();
                string[] arrAllOlkFiles = Directory.EnumerateFiles(m_strSrcFilePath, "*.olk14*", SearchOption.AllDirectories).Distinct().ToArray();
                foreach (string filePath in arrAllOlkFiles)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    // Only these exact extensions, case included, are indexed. Any other match of
                    // the search pattern is ignored.
                    switch (Path.GetExtension(filePath))
                    {
                        case ".olk14Folder":
                        case ".olk14Message":
                        case ".olk14Event":
                        case ".olk14Contact":
                        case ".olk14CalAttach":
                        case ".olk14MsgAttach":
                        case ".olk14MsgSource":
                        case ".olk14Image":
                        case ".olk14Task":
                        case ".olk14Note":
                             // Entries are keyed by file name alone, so files with the same name
                             // in different folders collapse into one, and the last one enumerated
                             // wins.
                             m_dicAllOlkFilePaths[Path.GetFileName(filePath)] = filePath;  
                             break;

                    }
                
                }
                // Any failure is swallowed, leaving the index empty or partly filled.
                arrAllOlkFiles = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds the source file of a message item in the index. For any owner file that is not a
        /// message it returns an empty string.
        /// </summary>
        private string getMessageSourceFilePathFromDictionary(string p_strSourceFileName, string p_strOlkFilePath)
        {            
            string sourceFilePath = "";
            string sourceFile = "";
            try
            {
                switch (Path.GetExtension(p_strOlkFilePath))
                {
                    case ".olk14Message":
                        // For a source name of 123, the key looked up is "x27_123.olk14MsgSource".
                        sourceFile = "x27_" + p_strSourceFileName + ".olk14MsgSource";
                        sourceFilePath = m_dicAllOlkFilePaths[sourceFile];
                        break;                    
                }

            }
            catch (Exception Ex)
            {
                // A missing key leaves sourceFilePath empty, so the caller gets an exception
                // naming the file that was not found.
                if(sourceFilePath.Equals(""))
                throw new Exception("--------------Message Source File : " + sourceFile + " Not Found--------");
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());

                
            }
            return sourceFilePath;
        }

        #endregion

        #region "Quick Scan Functions"
        /// <summary>
        /// Scans a store by walking directories whose names start with known prefixes, in the same
        /// order as the advance scan: folders, categories, then messages, events, contacts, notes
        /// and tasks.
        /// </summary>
        public Boolean QuickScan(ScanParams p_objScanParams)
        {
            Boolean blReturn = false;
            DirectoryInfo dirBase = null;
            Int16 nPercentage = 0;

            try
            {

                m_blScanningIsInProgress = true;
                string[] pathParts = m_strSrcFilePath.Split('\\');

                dirBase = new DirectoryInfo(m_strSrcFilePath);
                m_StrFileName = dirBase.Name;
                raiseMailboxFoundEvent();


                // Read Folder Files 
                DirectoryInfo[] AllFolders = dirBase.GetDirectories("Folder*",SearchOption.AllDirectories);
                readAllFolders(AllFolders);
                AllFolders = null;
                // As in the advance scan, categories are loaded only when none are known yet.
                if (m_dicCategories.Count == 0) 
                readAllCategories();
                
                nPercentage = 10;
                updateReaderPercent(nPercentage);
                
                if (p_objScanParams.m_objMode.Equals(TORTEZA.MailExaminerCommon.Mode.GenerateEml)) blIscreateEml = true;
                // read all msg to process here.

                DirectoryInfo[] AllMessageFolders = dirBase.GetDirectories("Messages*", SearchOption.AllDirectories);
                if (AllMessageFolders.Length != 0)
                {
                    readAllMessages(AllMessageFolders);
                    AllMessageFolders = null;
                }

                #region Events
                DirectoryInfo[] AllEventsFolders = dirBase.GetDirectories("Events*", SearchOption.AllDirectories);
                if (AllEventsFolders.Length != 0)
                {
                    readAllEvent(AllEventsFolders);
                    AllEventsFolders = null;
                }
                #endregion

                #region Contact

                DirectoryInfo[] AllContactFolders = dirBase.GetDirectories("Contacts*", SearchOption.AllDirectories);
                if (AllContactFolders.Length != 0)
                {
                    readAllContact(AllContactFolders);
                    AllContactFolders = null;
                }
                #endregion

                #region Notes

                DirectoryInfo[] AllNoteFolders = dirBase.GetDirectories("Notes*", SearchOption.AllDirectories);
                if (AllNoteFolders.Length != 0)
                {
                    readAllNote(AllNoteFolders);
                    AllNoteFolders = null;
                }
                #endregion

                #region Tasks

                DirectoryInfo[] AllTaskFolders = dirBase.GetDirectories("Tasks*", SearchOption.AllDirectories);
                if (AllTaskFolders.Length != 0)
                {
                    readAllTask(AllTaskFolders);
                    AllTaskFolders = null;
                }
                #endregion


                blReturn = true;
                m_blScanningIsInProgress = false;
            }
            catch (Exception Ex)
            {
                blReturn = false;
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            return blReturn;
        }

        #region "Read Tasks , Notes Function"
        /// <summary>
        /// Reads task files found four directory levels below f_Alldir[0], reporting progress
        /// against the total from getAllTaskCount.
        /// </summary>
        void readAllTask(DirectoryInfo[] f_Alldir)
        {
            FileInfo[] AllFiles = null;
            DataTable dtOutput = null;
            UInt32 taskCount = 0;
            Int16 nPercentage = 0;
            int nFolderCount = 0;
            if (m_dicCategories.Count == 0)
                readAllCategories();
            
            try
            {
                // This total is the denominator for progress, so it must count the same files the
                // walk reaches.
                nFolderCount = getAllTaskCount(f_Alldir);

                // The walk starts only from the first matching directory.
                String firstpath = f_Alldir[0].FullName;
                DirectoryInfo[] SubFolders = getDirectoryInfo(firstpath);
                for (int i = 0; i < SubFolders.Length; i++)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    String secondpath = SubFolders[i].FullName;
                    DirectoryInfo[] SecSubFolders = getDirectoryInfo(secondpath);
                    for (int j = 0; j < SecSubFolders.Length; j++)
                    {
                        if (m_blStopScanning)
                        {
                            break;
                        }
                        String Thirdpath = SecSubFolders[j].FullName;
                        DirectoryInfo[] ThirdSubFolders = getDirectoryInfo(Thirdpath);
                        for (int k = 0; k < ThirdSubFolders.Length; k++)
                        {
                            if (m_blStopScanning)
                            {
                                break;
                            }
                            String Fourthpath = ThirdSubFolders[k].FullName;
                            DirectoryInfo[] FourthSubFolders = getDirectoryInfo(Fourthpath);

                            // Only files in the fourth-level folders are read, and each one goes
                            // through the same steps as in readAllOlkTasks.
                            for (int v = 0; v < FourthSubFolders.Length; v++)
                            {
                                string file_Extention = "*.olk14Task";
                                AllFiles = getAllFiles(FourthSubFolders[v].FullName, file_Extention);
                                foreach (FileInfo fileFoundInQuery in AllFiles)
                                {
                                    if (m_blStopScanning)
                                    {
                                        break;
                                    }

                                    dtOutput = readOlk14Task(fileFoundInQuery.FullName);

                                    TasksItem objTask = new TasksItem();
                                    objTask.TaskFilePath = fileFoundInQuery.FullName;
                                    readDataTableForTask(dtOutput, ref objTask);
                                    ProcessSingleTask(ref objTask, taskCount, null);
                                    taskCount++;
                                    // With a total of 8, the second task gives 2*90/8 = 22, plus
                                    // 10 = 32.
                                    nPercentage = (short)((((taskCount * 90) / nFolderCount) + 10));
                                    if (nPercentage > m_PreviousPercent) updateReaderPercent(nPercentage);
                                    dtOutput = null;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
        }


        /// <summary>
        /// Builds a TaskItem with its ID and mapped properties. During a scan, it also records the
        /// task's file under its parent folder id, and then raises the task event. It returns true
        /// only when that event reports success.
        /// </summary>
        private bool ProcessSingleTask(ref TasksItem objTask, UInt32 p_TaskCount, GetParams p_objGetParams)
        {
            bool blReturn = false;
            Dictionary<object, string> dicTaskFilesAndPath = null;
            TaskItem objTaskItem = null;
            TaskID objTaskID = null;
            try
            {

                objTaskItem = new TaskItem();
                // The ID combines the reader, the mailbox, the parent folder and the item, with
                // FolderType.Task.
                objTaskID = new TaskID(m_strReaderID, m_strMailBoxID, objTask.ParentId, objTask.ItemId, FolderType.Task);
                objTaskItem.Task_ID = objTaskID;
                objTaskItem.m_objIPMClassType = IPMClassType.Task;
                SysMapTaskProperties(ref objTaskItem, ref objTask);
                
                // Outside a scan, the mapping is not updated and only the event is raised.
                if (m_blScanningIsInProgress)
                {
                    // The first item for a parent creates that parent's inner dictionary, and
                    // later items are added to it.
                    if (!m_dicMappingFlderToMail.ContainsKey(objTask.ParentId))
                    {
                        Dictionary<object, string> objDicTaskAndFileLoc = new Dictionary<object, string>();
                        objDicTaskAndFileLoc.Add(objTaskID, objTask.TaskFilePath);
                        m_dicMappingFlderToMail.Add(objTask.ParentId, objDicTaskAndFileLoc);
                    }
                    else
                    {
                        m_dicMappingFlderToMail.TryGetValue(objTask.ParentId, out dicTaskFilesAndPath);
                        // Add throws if this parent already holds an equal ID. The catch then
                        // returns false, and the event is not raised.
                        dicTaskFilesAndPath.Add(objTaskID, objTask.TaskFilePath);
                    }

                }
                if (raiseTaskFoundEvent(ref objTaskItem, ref objTask, p_TaskCount))
                    blReturn = true;

            }
            catch (Exception Ex)
            {
                blReturn = false;
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                // Only the local references are cleared.
                objTaskItem = null;
                objTaskID = null;
            }
            return blReturn;
        }
        #endregion
        #endregion

        #endregion
    }
}
