/*
 * Scans an OLK15 mail store on disk and raises its folders and items: mail, events, contacts,
 * notes and tasks. The advance path indexes every .olk15* file under the store root by file name.
 * It then raises folders first, followed by messages, events, contacts, notes and tasks, in that
 * order. Each type has a batch reader that decodes a file into a DataTable, fills an item object
 * and hands it to a ProcessSingle method. AdvanceParentScan climbs from an item file to the store
 * root and then calls AdvanceScan, while AdvanceScanForSingleFile reads one item file and
 * QuickScan finds type folders by directory-name patterns instead of the index. The methods share
 * m_strSrcFilePath as their input path, m_blStopScanning as the stop request checked in every
 * loop, and the file index, which must be built before getAllOlkFiles is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Data;
using System.Windows;
using TORTEZA.MailExaminerCommon;
namespace OLKFileReader
{
    /// <summary>
    /// This class help to read Olk2016 mail items from OLK15 files
    /// </summary>
    partial class OLKReader16 : IOLKReader
    {
        #region Methods    
        //--------------------------------------------------------------------------------------------
        // Function Name : public bool AdvanceParentScan(ScanParams p_objScanParams)
        // Parameter: 1) p_objScanParams Scan Parameter, the source path is taken from m_strSrcFilePath
        // Return: If the file read success full it will return true
        // This fucntion will find the root folder from the given path and call Advance scan.
        //--------------------------------------------------------------------------------------------     
        public Boolean AdvanceParentScan(ScanParams p_objScanParams)
        {
            String strParentFolderName, strParentFolderPath, strCurFolderName;
            int iFolderId;

            // On entry m_strSrcFilePath holds an item file's path; the method rewrites it to the
            // folder that AdvanceScan will then treat as the store root.
            strParentFolderPath = m_strSrcFilePath;
            strParentFolderName = strParentFolderPath;

            try
            {
                strCurFolderName = "";
                strParentFolderPath = Path.GetDirectoryName(strParentFolderName);
                strCurFolderName = Path.GetFileName(strParentFolderPath);
                // A folder name that is not a number makes Convert.ToInt32 throw; the catch logs
                // it and strParentFolderName stays the file path, so the root becomes the file's
                // own folder, for example root/Inbox for root/Inbox/x.olk15Message.
                iFolderId = Convert.ToInt32(strCurFolderName);

                // Item files sit in numbered subfolders below a known category folder. For
                // example, for root/Messages/5/x.olk15Message, "5" lies within 1 to 255 and
                // "Messages" matches. strParentFolderName then becomes root/Messages, and the
                // GetDirectoryName call after the catch turns it into root.
                if (iFolderId > 0 && iFolderId < 256)
                {
                    strParentFolderPath = Path.GetDirectoryName(strParentFolderPath);
                    strCurFolderName = Path.GetFileName(strParentFolderPath);

                    // Only these exact, case-sensitive names move the root up a level; a numbered
                    // folder under any other name, or a number of 0 or above 255, leaves the root
                    // at the file's folder.
                    switch (strCurFolderName)
                    {
                        case "Mail Accounts":
                        case "Fold":
                        case "Message Sources":
                        case "Folders":
                        case "Message Attachments":
                        case "Contacts":
                        case "Calendar Attachments":
                        case "Events":
                        case "Categories":
                        case "Imap Sync":
                        case "Images":
                        case "Main":
                        case "Messages":
                        case "Notes":
                        case "Tasks":
                            strParentFolderName = strParentFolderPath;
                            break;

                    }

                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            // This runs after the try whether or not it failed, so AdvanceScan always starts with
            // whichever root was settled.
            m_strSrcFilePath = Path.GetDirectoryName(strParentFolderName);
            return AdvanceScan(p_objScanParams);
        }
        /// <summary>
        /// Advance scan for single mail item
        /// </summary>
        /// <param name="p_objScanParams"></param>
        /// <returns></returns>
        public Boolean AdvanceScanForSingleFile(ScanParams p_objScanParams)
        {
            // Folder path
            string strFolderPath;

            Boolean blReturn = false;

            // Here m_strSrcFilePath is an item file rather than a folder; it is kept in strPath
            // because the store branch below rewrites the field for a while.
            string strPath = m_strSrcFilePath;
            m_StrFileName = strPath;
            try
            {
                m_objLogger.Error("Advance Scan");
                // Start the Scanning
                m_blScanningIsInProgress = true;

                /// Assign the srocefolder path
                strFolderPath = m_strSrcFilePath;
                // objDir is built from the file path, so its Name is the item file's name, and
                // that name labels the root node raised next.
                DirectoryInfo objDir = new DirectoryInfo(strFolderPath);
                // A one-slot array lets the single file go through the same batch readers that
                // AdvanceScan uses for whole types.
                FileInfo[] f_AllOlk15Files = new FileInfo[1];


                // To get the Folder Name
                m_StrFileName = objDir.Name;

                // Raise ScanningstartedFunction to add root node
                raiseMailboxFoundEvent();

                //Extract all the file names, folders and categories of the store, <root>/<kind>/<n>/file;
                //a file outside a store (no <root>/Folders) is read alone
                DirectoryInfo objRoot = new FileInfo(strPath).Directory.Parent?.Parent;
                // For root/Tasks/3/x.olk15Task the grandparent is root, and the index and
                // categories are built only when root holds a Folders directory. Otherwise the
                // path dictionary is left as it was, so the folder pass below sees whatever an
                // earlier scan put there, or nothing.
                if (objRoot != null && Directory.Exists(Path.Combine(objRoot.FullName, "Folders")))
                {
                    m_strSrcFilePath = objRoot.FullName;
                    getDictAllOlkPaths();
                    readAllCategories();
                    // The field is restored so the rest of the method, and later calls, see the
                    // file path again.
                    m_strSrcFilePath = strPath;
                }
                // Read and raise the all folders
                if (!m_blStopScanning)
                    readAllOlkFolders(getAllOlkFiles(".olk15Folder"));
                // The extension match is exact and case-sensitive. A file with any other extension
                // raises only the root and the folders, and the method still returns true.
                String strExt = Path.GetExtension(strPath);
                if (strExt.Equals(".olk15Message"))
                {
                    f_AllOlk15Files[0] = new FileInfo(strPath);
                    readAllOlkMessages(f_AllOlk15Files);
                    f_AllOlk15Files = null;
                }
                if (strExt.Equals(".olk15Event"))
                {
                    f_AllOlk15Files[0] = new FileInfo(strPath);
                    readAllOlkEvents(f_AllOlk15Files);
                    f_AllOlk15Files = null;
                }
                if (strExt.Equals(".olk15Contact"))
                {
                    f_AllOlk15Files[0] = new FileInfo(strPath);
                    readAllOlkContact(f_AllOlk15Files);
                    f_AllOlk15Files = null;
                }
                if (strExt.Equals(".olk15Task"))
                {
                    f_AllOlk15Files[0] = new FileInfo(strPath);
                    readAllOlkTasks(f_AllOlk15Files);
                    f_AllOlk15Files = null;
                }
                if (strExt.Equals(".olk15Note"))
                {
                    f_AllOlk15Files[0] = new FileInfo(strPath);
                    readAllOlkNotes(f_AllOlk15Files);
                    f_AllOlk15Files = null;
                }
                // This is reached only when no exception escaped; most reader failures are caught
                // and logged inside the readers, so a bad item does not make the result false.
                blReturn = true;
                m_blScanningIsInProgress = false;
            }
            catch (Exception ex)
            {
                blReturn = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return blReturn;
        }
        //--------------------------------------------------------------------------------------------
        // Function Name : public Boolean AdvanceScan(ScanParams p_objScanParams)
        // Parameter: 1)  p_objScanParams Scan Parameter defined for Olk 140 Scan
        // Return: If the file read success full it will return true
        // This fucntion will called by sepcific implementation of scan for olk for advance scan type.
        //--------------------------------------------------------------------------------------------     
        public Boolean AdvanceScan(ScanParams p_objScanParams)
        {
            //Return Value
            Boolean blReturn = false;
            short ilProgress = 0;
            try
            {
                m_objLogger.Error("AdvanceScan Scan");
                // Start the Scanning
                m_blScanningIsInProgress = true;
                /// Assign the srocefolder path
                string strRootFolderPath = m_strSrcFilePath;
                // strRootFolderPath must already be the store root, as AdvanceParentScan arranges;
                // the index below is built from every .olk15* file beneath it.
                DirectoryInfo rootDir = new DirectoryInfo(strRootFolderPath);
                // To get the Folder Name
                m_StrFileName = rootDir.Name;

                // Raise ScanningstartedFunction to add root node
                raiseMailboxFoundEvent();

                //Extract all the file names and its path
                getDictAllOlkPaths();
                // Categories are loaded only when the map is empty, so a map filled by an earlier
                // call is reused as it is.
                if (m_dicCategories.Count == 0)
                    readAllCategories();
                //Get all folder files with olk15Folder  pattern
                FileInfo[] f_AllOlk15Files = getAllOlkFiles(".olk15Folder");

                // Read and raise the all folders
                if (!m_blStopScanning)
                    readAllOlkFolders(f_AllOlk15Files);

                f_AllOlk15Files = null;
                // Folders account for the first 10 percent; each item reader then maps its own
                // count onto 10 to 100.
                ilProgress = 10;
                updateReaderPercent(ilProgress);
                // This is set before any message is read so the message pass runs in EML mode.
                if (p_objScanParams.m_objMode.Equals(Mode.GenerateEml))
                    blIscreateEml = true;


                //Get all message files with olk15Message  pattern
                f_AllOlk15Files = getAllOlkFiles(".olk15Message");
                // Each type is skipped when it has no files. The contact, note and task readers
                // read element 0 for a folder path before looping, so they rely on this check.
                if (f_AllOlk15Files.Length != 0)
                {
                    //read and raise all messages
                    readAllOlkMessages(f_AllOlk15Files);
                    f_AllOlk15Files = null;
                }
                //Get all Event files with olk15Event  pattern
                f_AllOlk15Files = getAllOlkFiles(".olk15Event");
                if (f_AllOlk15Files.Length != 0)
                {
                    //read and raise all Event
                    readAllOlkEvents(f_AllOlk15Files);
                    f_AllOlk15Files = null;
                }

                //Get all Contact files with olk15Contact  pattern
                f_AllOlk15Files = getAllOlkFiles(".olk15Contact");
                if (f_AllOlk15Files.Length != 0)
                {
                    //read and raise all contact
                    readAllOlkContact(f_AllOlk15Files);
                    f_AllOlk15Files = null;
                }
                //Get all Note files with olk15Note  pattern
                f_AllOlk15Files = getAllOlkFiles(".olk15Note");
                if (f_AllOlk15Files.Length != 0)
                {
                    //read and raise all note
                    readAllOlkNotes(f_AllOlk15Files);
                    f_AllOlk15Files = null;
                }
                //Get all Task files with olk15Task  pattern
                f_AllOlk15Files = getAllOlkFiles(".olk15Task");
                if (f_AllOlk15Files.Length != 0)
                {
                    //read and raise all task
                    readAllOlkTasks(f_AllOlk15Files);
                    f_AllOlk15Files = null;
                }

                // A stop request makes each remaining reader break out at once, so a stopped scan
                // still returns true here.
                blReturn = true;
                m_blScanningIsInProgress = false;
            }
            catch (Exception ex)
            {
                blReturn = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            // This sits after the try, so it is set to 1 whether the scan succeeded or failed.
            m_orphanCount = 1;
            return blReturn;
        }
        /// <summary>
        /// Read and raise folders
        /// </summary>
        /// <param name="f_AllOlk15Files"></param>
        private void readAllOlkFolders(FileInfo[] f_AllOlk15Files)
        {
            DataTable objOlk15Table = null;

            try
            {
                // A fresh table is made on each call, so folders from an earlier scan are not
                // raised again; every folder file is merged into it before any folder is raised.
                m_objHshTable = new Hashtable();
                foreach (FileInfo file in f_AllOlk15Files)
                {
                    // A stop request ends the reading, but the folders merged so far are still
                    // raised below.
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    // readOlk15File decodes each folder file, and getValueFromDataTableToHshTable
                    // merges its values into the shared table passed by reference.
                    objOlk15Table = readOlk15File(file.FullName);
                    //Get value from datatable to hastable
                    getValueFromDataTableToHshTable(ref objOlk15Table, ref m_objHshTable);
                }
                //Rasise  folders 
                raiseFolderFoundEvent(ref m_objHshTable);

                // The number of rounds is fixed from the waiting list's size before the loop; each
                // round raises from the waiting list and then updates it.
                int _lstWaitingCount = lstWaitingFolders.Count;
                for (int i = 0; i != _lstWaitingCount; i++)
                {
                    //Rasise waiting folder 
                    raiseWaitingFolderFoundEvent(ref m_objHshTable);
                    //Update waitglisfolder
                    updateWaitinglistFolder();
                }
                // The list is emptied at the end so the next folder pass starts with no raised
                // folders recorded.
                lstraisedFolders.Clear();
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Read and raise messages
        /// </summary>
        /// <param name="f_AllOlk15Files"></param>
        private void readAllOlkMessages(FileInfo[] f_AllOlk15Files)
        {
            DataTable objOlk15Table = null;
            uint iLoop = 0;
            int total = 0;
            short ilProgress = 0;
            // The try covers the whole loop, so one failing file ends this type's pass; the scan
            // then goes on with the next type.
            try
            {
                // total counts this type's files only, so progress restarts for each type.
                total = f_AllOlk15Files.Length;
                foreach (FileInfo file in f_AllOlk15Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    // Each file becomes one DataTable, then one EmailItem carrying its source
                    // path, and is then handed to ProcessSingleMail together with its zero-based
                    // position.
                    objOlk15Table = readOlk15File(file.FullName);
                    EmailItem objMail = new EmailItem();
                    objMail.olkFilePath = file.FullName;
                    //Parse data table
                    readDataTable(objOlk15Table, ref objMail);
                    //raise mail items
                    ProcessSingleMail(ref objMail, iLoop, null);
                    iLoop++;
                    // This maps the count onto 10 to 100 with integer division. With 4 files, the
                    // first gives 1*90/4 = 22, plus 10 = 32, and the last gives 100.
                    ilProgress = (short)((((iLoop * 90) / total) + 10));
                    // Only a value above m_PreviousPercent is passed to updateReaderPercent.
                    if (ilProgress > this.m_PreviousPercent)
                        updateReaderPercent(ilProgress);

                    objOlk15Table = null;
                }
            }
            catch (Exception ex)
            {
                if (total == 0)
                    m_objLogger.Error("Message Count :" + iLoop);
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Read and raise Events
        /// </summary>
        /// <param name="p_AllOlk15Files"></param>
        private void readAllOlkEvents(FileInfo[] p_AllOlk15Files)
        {
            DataTable objOlk15Table = null;
            uint iLoop = 0;
            int total = 0;
            short ilProgress = 0;
            try
            {
                // The try covers the loop here too, so a failing event file ends the event pass
                // and the scan continues with contacts.
                total = p_AllOlk15Files.Length;
                foreach (FileInfo file in p_AllOlk15Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    // Events use their own decoder, readOlk15Calender, and fill a CalItem through
                    // readDataTableForEvent before ProcessSingleCalender is called.
                    objOlk15Table = readOlk15Calender(file.FullName);
                    CalItem objCal = new CalItem();
                    objCal.CalFilePath = file.FullName;
                    readDataTableForEvent(objOlk15Table, ref objCal);
                    //raise mail items
                    ProcessSingleCalender(ref objCal, iLoop, null);
                    iLoop++;
                    // This is the same 10 to 100 mapping, counted over event files only: with 3
                    // events, the second gives 2*90/3 + 10 = 70.
                    ilProgress = (short)((((iLoop * 90) / total) + 10));
                    if (ilProgress > this.m_PreviousPercent)
                        updateReaderPercent(ilProgress);
                    objOlk15Table = null;

                }
            }
            catch (Exception ex)
            {
                if (total == 0)
                    m_objLogger.Error("Message Count :" + total);
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Raed all contacts
        /// </summary>
        /// <param name="f_AllOlk15Files"></param>
        private void readAllOlkContact(FileInfo[] f_AllOlk15Files)
        {
            DataTable objOlk15Table = null;
            uint iLoop = 0;
            int total = 0;
            short ilProgress = 0;
            try
            {
                total = f_AllOlk15Files.Length;
                // Element 0 is read before the loop, so an empty array throws here, is logged, and
                // no contact is read.
                m_CalFolderPath = f_AllOlk15Files[0].DirectoryName;
                foreach (FileInfo file in f_AllOlk15Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    // Each file is decoded by readOlk15Contact and filled through
                    // readDataTableForContact, then passed on with its position.
                    objOlk15Table = readOlk15Contact(file.FullName);
                    ContactsItem objContact = new ContactsItem();
                    objContact.ContactFilePath = file.FullName;
                    readDataTableForContact(objOlk15Table, ref objContact);
                    //raise mail items
                    ProcessSingleContact(ref objContact, iLoop, null);
                    iLoop++;
                    ilProgress = (short)((((iLoop * 90) / total) + 10));
                    if (ilProgress > this.m_PreviousPercent)
                        updateReaderPercent(ilProgress);
                    objOlk15Table = null;
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Read and rase all notes
        /// </summary>
        /// <param name="f_AllOlk15Files"></param>
        private void readAllOlkNotes(FileInfo[] f_AllOlk15Files)
        {
            DataTable objOlk15Table = null;
            uint iLoop = 0;
            int total = 0;
            short ilProgress = 0;
            // Categories load here if still empty, because a single-file scan outside a store
            // reaches this reader without them. This call sits outside the try, so its exceptions
            // go to the caller.
            if (m_dicCategories.Count == 0)
                readAllCategories();
            try
            {
                total = f_AllOlk15Files.Length;
                // m_NoteFolderPath is taken from the first file, so the array must hold at least
                // one entry; an empty one is caught and logged.
                m_NoteFolderPath = f_AllOlk15Files[0].DirectoryName;
                foreach (FileInfo file in f_AllOlk15Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    // Each note file is decoded by readOlk15Note and filled into a NotesItem
                    // through readDataTableForNote.
                    objOlk15Table = readOlk15Note(file.FullName);

                    NotesItem objNote = new NotesItem();
                    objNote.NoteFilePath = file.FullName;
                    readDataTableForNote(objOlk15Table, ref objNote);
                    //raise mail items
                    ProcessSingleNote(ref objNote, iLoop, null);
                    iLoop++;
                    ilProgress = (short)((((iLoop * 90) / total) + 10));
                    if (ilProgress > this.m_PreviousPercent)
                        updateReaderPercent(ilProgress);
                    objOlk15Table = null;
                }

            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Read and raise all tass
        /// </summary>
        /// <param name="f_AllOlk15Files"></param>
        private void readAllOlkTasks(FileInfo[] f_AllOlk15Files)
        {
            DataTable objOlk15Table = null;
            uint iLoop = 0;
            int total = 0;
            short ilProgress = 0;
            // As with notes, categories are loaded outside the try when the map is still empty.
            if (m_dicCategories.Count == 0)
                readAllCategories();
            try
            {
                total = f_AllOlk15Files.Length;
                // m_TaskFolderPath is taken from the first file's folder, so an empty array throws
                // here and is logged.
                m_TaskFolderPath = f_AllOlk15Files[0].DirectoryName;
                foreach (FileInfo file in f_AllOlk15Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    // readOlk15Task normally returns a one-row table, which readDataTableForTask
                    // copies into the TasksItem.
                    objOlk15Table = readOlk15Task(file.FullName);
                    TasksItem objTask = new TasksItem();
                    objTask.TaskFilePath = file.FullName;
                    readDataTableForTask(objOlk15Table, ref objTask);
                    //raise mail items
                    ProcessSingleTask(ref objTask, iLoop, null);
                    iLoop++;
                    ilProgress = (short)((((iLoop * 90) / total) + 10));
                    if (ilProgress > this.m_PreviousPercent)
                        updateReaderPercent(ilProgress);
                    objOlk15Table = null;
                }

            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Get all olk files using predicate
        /// </summary>
        /// <param name="p_strpattern"></param>
        /// <returns></returns>
        private FileInfo[] getAllOlkFiles(string p_strpattern)
        {
            // The result stays null if anything in the try throws, since the catch leaves it
            // unchanged.
            FileInfo[] _result = null;
            try
            {
                int i = 0;
                //Get all olk files using linq and dictionary
                var allFiles = (from item in m_dicAllOlkFilePaths
                                where item.Key.EndsWith(p_strpattern)
                                select item.Value);
                // Count() runs the query once to size the array and the loop runs it again; when
                // nothing matches, the result is an empty array rather than null.
                _result = new FileInfo[allFiles.Count()];
                foreach (var file in allFiles)
                {
                    _result[i] = new FileInfo(file);
                    i++;
                }
            }
            catch (Exception ex)
            {

            }
            return _result;
        }

        /// <summary>
        /// Extract all olkfile name and their full path 
        /// </summary>
        private void getDictAllOlkPaths()
        {
            // The dictionary is cleared first so the index reflects only the current
            // m_strSrcFilePath.
            try
            {
                //Clear the dictinary if anythig exist
                if (m_dicAllOlkFilePaths.Count != 0)
                    m_dicAllOlkFilePaths.Clear();
                //Get file name and their path
                string[] _Files = (Directory.EnumerateFiles(m_strSrcFilePath, "*.olk15*",
                    SearchOption.AllDirectories).Distinct()).ToArray();
                // The search covers every depth below m_strSrcFilePath, and the *.olk15* pattern
                // also admits other extensions, which the switch filters out.
                foreach (string file in _Files)
                {
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    // GetExtension returns the text from the last dot, and the switch compares it
                    // with exact case.
                    string extn = Path.GetExtension(file);
                    switch (extn)
                    {
                        case ".olk15Folder":
                        case ".olk15Message":
                        case ".olk15MsgAttachment":
                        case ".olk15MsgSource":
                        case ".olk15Event":
                        case ".olk15CalAttachment":
                        case ".olk15Contact":
                        case ".olk15Image":
                        case ".olk15Note":
                        case ".olk15Task":
                            // Files are keyed by file name alone, so of two same-named files in
                            // different folders only the one enumerated last is kept; a stop
                            // request leaves the index partial.
                            m_dicAllOlkFilePaths[Path.GetFileName(file)] = file;
                            break;
                    }

                }
                _Files = null;
            }
            catch (Exception ex)
            {
                // A tree that cannot be listed fails the scan; its catch logs the error.
                throw;
            }
        }

        /// <summary>
        /// Extract message path using display name from dictinary
        /// </summary>
        /// <param name="p_strFileName"></param>
        /// <param name="p_strOlkFilePath"></param>
        /// <param name="p_blIsAtt"></param>
        /// <returns></returns>
        private String getMessageSourceFilePathFromDictionary(String p_strFileName, String p_strOlkFilePath, Boolean p_blIsAtt)
        {
            String FullFileName = string.Empty;
            try
            {
                // p_strFileName is a comma-separated value whose second field is the key stem;
                // with fewer than two fields the indexing throws, and the result stays empty.
                String[] fName = p_strFileName.Split(new char[] { ',' });
                string strHexValue = fName[1];
                // Dashes go after 8, 12, 16 and 20 characters of the stem, because each Insert
                // shifts later offsets by one, so a 32-character run becomes 8-4-4-4-12 groups.
                strHexValue = strHexValue.Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");
                // p_blIsAtt picks the attachment entry over the message-source entry. A missing
                // key throws KeyNotFoundException, which is logged, and an empty string is
                // returned.
                if (!p_blIsAtt)
                {
                    FullFileName = m_dicAllOlkFilePaths[strHexValue + ".olk15MsgSource"];
                }
                else
                {
                    FullFileName = m_dicAllOlkFilePaths[strHexValue + ".olk15MsgAttachment"];
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return FullFileName;
        }

        #region Quick scan method
        /// <summary>
        /// This scan works without the file index. It finds type folders by directory-name patterns
        /// anywhere below the root and hands each set to a directory-based reader, in the order
        /// folders, messages, events, contacts, notes, tasks.
        /// </summary>
        public Boolean QuickScan(ScanParams p_objScanParams)
        {
            //Return Value
            Boolean blReturn = false;
            short ilProgress = 0;
            try
            {
                // Start the Scanning
                m_blScanningIsInProgress = true;
                /// Assign the srocefolder path
                string strRootFolderPath = m_strSrcFilePath;
                // rootDir is m_strSrcFilePath as given, so the field must already be the store
                // root; the folder's name labels the root node.
                DirectoryInfo rootDir = new DirectoryInfo(strRootFolderPath);
                // To get the Folder Name
                m_StrFileName = rootDir.Name;

                // Raise ScanningstartedFunction to add root node
                raiseMailboxFoundEvent();


                // Get the all folders Name
                DirectoryInfo[] DirList = rootDir.GetDirectories("Folder*", SearchOption.AllDirectories);
                // Read and raise the all folders
                if (!m_blStopScanning)
                    readAllFolders(DirList);

                // Categories load after the folders here, but still before any item reader runs.
                DirList = null;
                //To fetch categories
                if (m_dicCategories.Count == 0)
                    readAllCategories();

                // Folders take the first 10 percent, as in AdvanceScan.
                ilProgress = 10;
                updateReaderPercent(ilProgress);
                if (p_objScanParams.m_objMode.Equals(Mode.GenerateEml))
                    blIscreateEml = true;


                // The pattern is a prefix match at every depth, so any directory whose name starts
                // with Messages is included, not only the top-level one.
                var objAllMessages = rootDir.GetDirectories("Messages*", SearchOption.AllDirectories);
                if (objAllMessages.Length != 0)
                {
                    readAllMessages(objAllMessages);
                    objAllMessages = null;
                }

                // The later patterns work the same way, and a type with no matching directory is
                // skipped.
                var objAllEvents = rootDir.GetDirectories("Events*", SearchOption.AllDirectories);
                if (objAllEvents.Length != 0)
                {
                    readAllEvent(objAllEvents);
                    objAllEvents = null;
                }

                var objAllCont = rootDir.GetDirectories("Contacts*", SearchOption.AllDirectories);
                if (objAllCont.Length != 0)
                {
                    readAllContact(objAllCont);
                    objAllCont = null;
                }

                var objAllnotes = rootDir.GetDirectories("Notes*", SearchOption.AllDirectories);
                if (objAllnotes.Length != 0)
                {
                    readAllNote(objAllnotes);
                    objAllnotes = null;
                }

                var objAllTask = rootDir.GetDirectories("Tasks*", SearchOption.AllDirectories);
                if (objAllTask.Length != 0)
                {
                    readAllTask(objAllTask);
                    objAllTask = null;
                }


                blReturn = true;
                m_blScanningIsInProgress = false;
            }
            catch (Exception ex)
            {
                blReturn = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return blReturn;
        }


        /// <summary>
        /// Reads task files from the directories QuickScan found; p_Alldir must hold at least one
        /// entry, since element 0 is read.
        /// </summary>
        private void readAllTask(DirectoryInfo[] p_Alldir)
        {
            FileInfo[] allTaskFiles = null;
            DataTable objOlk15Table = null;
            uint iLoop = 0;
            int total = 0;
            short ilProgress = 0;
            if (m_dicCategories.Count == 0)
                readAllCategories();
            try
            {
                // total counts task files across all the given directories through
                // getAllTaskCount, and it drives the progress mapping below.
                total = getAllTaskCount(p_Alldir);

                // Only the first directory's subdirectories are walked, each one searched for
                // *.olk15Task files. m_TaskFolderPath is that directory's parent, so for
                // root/Tasks it is root.
                String strTaskFolderName = p_Alldir[0].FullName;
                this.m_TaskFolderPath = Path.GetDirectoryName(strTaskFolderName);
                DirectoryInfo[] objDirList;
                objDirList = getDirectoryInfo(strTaskFolderName);
                String strFileName;
                for (int j = 0; j < objDirList.Length; j++)
                {

                    if (m_blStopScanning)
                    {
                        break;
                    }
                    strFileName = "*.olk15Task";
                    allTaskFiles = getAllFiles(objDirList[j].FullName, strFileName);
                    foreach (FileInfo file in allTaskFiles)
                    {
                        // This break only leaves the file loop; the check at the top of the outer
                        // loop then ends the walk.
                        if (m_blStopScanning)
                        {
                            break;
                        }
                        objOlk15Table = readOlk15Task(file.FullName);
                        // Each task goes through the same decode and fill steps as
                        // readAllOlkTasks, so both scans produce the same item shape.
                        TasksItem objTask = new TasksItem();
                        objTask.TaskFilePath = file.FullName;
                        readDataTableForTask(objOlk15Table, ref objTask);
                        //raise mail items
                        ProcessSingleTask(ref objTask, iLoop, null);
                        iLoop++;

                        // Uses the same 10 to 100 mapping as the other readers.
                        ilProgress = (short)((((iLoop * 90) / total) + 10));
                        if (ilProgress > this.m_PreviousPercent)
                            updateReaderPercent(ilProgress);


                        objOlk15Table = null;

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
        /// Decodes one task file into a DataTable with a single row whose columns are created as
        /// records are met; a value that fails to decode is left out of the row.
        /// </summary>
        private DataTable readOlk15Task(String p_StringFilePath)
        {
            FileStream objFileStream = null;
            BinaryReader objBinaryReader = null;
            DataTable objDataTable = null;
            System.Collections.ArrayList lstRecordPositions = null;
            try
            {
                //Open the file and the binary file to read bytes.
                objFileStream = new FileStream(p_StringFilePath, FileMode.Open,
                    FileAccess.Read); objBinaryReader = new BinaryReader(objFileStream);
                //Add a DataTable
                objDataTable = new DataTable();
                //Add a Datatable Row
                DataRow dtRow = objDataTable.NewRow(); //Byte pointer
                // The record table starts at byte 40 with a 4-byte record count and another 4-byte
                // value; 4 more bytes are then skipped, and one 8-byte header follows per record.
                objBinaryReader.BaseStream.Position = 40;
                //List index pointer – used for inserting items into the record list
                int iLstRecordCount = 0;
                lstRecordPositions = new System.Collections.ArrayList();
                //Start to read the each Record 32bit chunk from the file
                UInt32 iRecordLength = (UInt32)objBinaryReader.ReadInt32();
                UInt32 iRecordTable_ItemCount = (UInt32)objBinaryReader.ReadInt32();
                //record footer is 4 bytes long - add to position
                objBinaryReader.BaseStream.Position += 4;
                // Each header holds a 1-byte identifier, 2 skipped bytes, a 1-byte type and a
                // 4-byte size. With 3 records the headers fill bytes 52 to 75 and the values start
                // at byte 76.
                for (int i = 0; i < iRecordLength; i++)
                {
                    RecordInfo objRecord = new RecordInfo();
                    objRecord.Indentifier = objBinaryReader.ReadByte();
                    objBinaryReader.BaseStream.Position += 2;
                    objRecord.DataType = objBinaryReader.ReadByte();
                    objRecord.Size = objBinaryReader.ReadInt32();
                    //Add the record to the record list array
                    lstRecordPositions.Insert(iLstRecordCount++, objRecord); //++ after adding the rec
                }
                // Values follow the headers in the same order, so every branch must leave the
                // stream at the start of the next value; a record with no column name is skipped
                // by its size.
                for (int i = 0; i < lstRecordPositions.Count; i++)
                {
                    string strValue = string.Empty;
                    byte[] FreadByte = null;
                    RecordInfo objRecord = (RecordInfo)lstRecordPositions[i];
                    string strColumnName = string.Empty;
                    // Column names come from getColumnNameForTask only for paths containing
                    // .olk15Task; for any other path every record is skipped.
                    if (p_StringFilePath.Contains(".olk15Task"))
                        strColumnName = getColumnNameForTask(objRecord);
                    if (!string.IsNullOrEmpty(strColumnName))
                    {
                        switch (objRecord.DataType)
                        {
                            //Int
                            case 0x3:
                                try
                                {
                                    // Four bytes are read here, and only identifiers 0 and 82 are
                                    // stored, as decimal text.
                                    int number = objBinaryReader.ReadInt32();
                                    if (objRecord.Indentifier == 0 || objRecord.Indentifier == 82)
                                    {
                                        if (!objDataTable.Columns.Contains(strColumnName))
                                        {
                                            objDataTable.Columns.Add(strColumnName);
                                        }
                                        dtRow[strColumnName] = number.ToString();
                                    }
                                }
                                catch (Exception e)
                                {
                                }
                                break;
                            // String 
                            case 0x1f:
                                try
                                {
                                    // Size bytes are read and decoded as UTF-16 little-endian
                                    // text.
                                    FreadByte = objBinaryReader.ReadBytes(objRecord.Size);
                                    strValue = Encoding.Unicode.GetString(FreadByte, 0, FreadByte.Length);
                                    if (objRecord.Indentifier == 1 || objRecord.Indentifier == 11)
                                    {
                                        if (!objDataTable.Columns.Contains(strColumnName)) objDataTable.Columns.Add(strColumnName);
                                    }
                                    dtRow[strColumnName] = strValue;

                                }
                                catch (Exception ex)
                                {
                                    m_objLogger.Error(ex.StackTrace);
                                }
                                break;
                            //Multiple category indexes stored in this format (separate color category code)
                            // Categories
                            case 0xD:
                                // The bytes are read before the identifier test, so a record with
                                // another identifier still advances the stream.
                                FreadByte = objBinaryReader.ReadBytes(objRecord.Size);
                                try
                                {
                                    if (objRecord.Indentifier == 128)
                                    {
                                        // Size counts 4-byte indexes: a size of 12 gives 3
                                        // indexes, read from offsets 0, 4 and 8, which go to
                                        // readCategoriesForDataTable along with the row and table.
                                        byte NoofCategories = (byte)(objRecord.Size / 4);
                                        int[] CategoriesIndex = new int[NoofCategories];
                                        for (int CatCount = 0; CatCount < NoofCategories; CatCount++)
                                        {
                                            CategoriesIndex[CatCount] = BitConverter.ToInt32(FreadByte, CatCount * 4);
                                        }
                                        if (!objDataTable.Columns.Contains(strColumnName)) objDataTable.Columns.Add(strColumnName);
                                        readCategoriesForDataTable(NoofCategories, CategoriesIndex, ref dtRow, strColumnName, ref objDataTable);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_objLogger.Error(ex.StackTrace);
                                }
                                break;
                            // DateTimeOffSet
                            case 0x4D:
                                try
                                {
                                    FreadByte = objBinaryReader.ReadBytes(objRecord.Size);
                                    // The first 8 bytes are read as a double and converted by
                                    // FromUnixTime; the column is created typed as DateTime.
                                    DateTime dtDate = FromUnixTime(BitConverter.ToDouble(FreadByte, 0));
                                    if (!objDataTable.Columns.Contains(strColumnName))
                                    {
                                        DataColumn dc = new DataColumn(strColumnName, typeof(DateTime));
                                        objDataTable.Columns.Add(dc);
                                    }
                                    dtRow[strColumnName] = dtDate;
                                }
                                catch (Exception r)
                                {

                                }
                                break;
                            // Boolean
                            case 0xB:
                                try
                                {
                                    short value = objBinaryReader.ReadByte();
                                    if (!objDataTable.Columns.Contains(strColumnName)) objDataTable.Columns.Add(strColumnName, typeof(Boolean));

                                    if (value == 0)
                                    {
                                        dtRow[strColumnName] = true;
                                    }
                                    else
                                    {
                                        dtRow[strColumnName] = false;
                                    }
                                }
                                catch (Exception er)
                                {

                                }

                                break;
                            //Int16
                            case 0x2:
                                try
                                {
                                    // A 2-byte value is stored as 1 for 2, -1 for 4 and 0 for
                                    // anything else.
                                    Int16 value = objBinaryReader.ReadInt16();
                                    if (!objDataTable.Columns.Contains(strColumnName)) objDataTable.Columns.Add(strColumnName);
                                    if (value == 0x02)
                                        dtRow[strColumnName] = 1;
                                    else if (value == 0x04)
                                        dtRow[strColumnName] = -1;
                                    else
                                        dtRow[strColumnName] = 0;
                                }
                                catch (Exception f)
                                {
                                }
                                break;
                            default:
                                // Named records of any other type are skipped by their size.
                                objBinaryReader.BaseStream.Position += objRecord.Size;
                                break;
                        }
                    }
                    else //incrpos
                    {
                        objBinaryReader.BaseStream.Position += objRecord.Size;

                    }
                }
                //Add DataRow to DataTable
                objDataTable.Rows.Add(dtRow);


            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                // Closing the BinaryReader also closes the FileStream under it; the stream is
                // closed directly only when the reader was never created.
                if (objBinaryReader != null)
                    objBinaryReader.Close();
                else if (objFileStream != null)
                    objFileStream.Close();
            }
            // After a failure the table is returned as it stands, possibly with no row, or null if
            // the file could not be opened.
            return objDataTable;
        }


        /// <summary>
        /// Maps a record's type and identifier to a column name, where an empty string means the
        /// record is skipped. One identifier can name different columns by type: 11 is HtmlBody for
        /// a string and DueDate for a date.
        /// </summary>
        private String getColumnNameForTask(RecordInfo p_record)
        {
            String strName = string.Empty;
            try
            {
                switch (p_record.DataType)
                {
                    case 0x3:
                        if (p_record.Indentifier == 0)
                            strName = TasksProp.ItemId;
                        else if (p_record.Indentifier == 82)
                            strName = TasksProp.ParentId;
                        break;
                    //String 
                    case 0x1f:
                        if (p_record.Indentifier == 1)
                            strName = TasksProp.Subject;
                        else if (p_record.Indentifier == 11)
                            strName = TasksProp.HtmlBody;
                        break;
                    case 0xD:
                        if (p_record.Indentifier == 128)
                            strName = TasksProp.Categories;
                        break;
                    // DateTimeOffSet
                    case 0x4D:
                        // Every date record gets a name, so unknown identifiers are still read and
                        // stored: 15 gives TypeNewdateTime:15, while 0x0D and 0x0E keep their hex
                        // spelling.
                        if (p_record.Indentifier == 4)
                            strName = TasksProp.CreationTime;
                        else if (p_record.Indentifier == 9)
                            strName = TasksProp.StartDate;
                        else if (p_record.Indentifier == 10)
                            strName = TasksProp.CompletedTime;
                        else if (p_record.Indentifier == 11)
                            strName = TasksProp.DueDate;
                        else if (p_record.Indentifier == 0x0C)
                            strName = TasksProp.RemainderTime;
                        else if (p_record.Indentifier == 0x0D)
                            strName = "TypeNewdateTime:" + "0x0D";
                        else if (p_record.Indentifier == 0x0E)
                            strName = "TypeNewdateTime:" + "0x0E";
                        else
                            strName = "TypeNewdateTime:" + p_record.Indentifier;
                        break;
                    // Boolean
                    case 0xB:
                        // Boolean records are likewise always named, so identifier 7 gives Bool :
                        // -7.
                        if (p_record.Indentifier == 8)
                            strName = TasksProp.IsCompleted;
                        else if (p_record.Indentifier == 6)
                            strName = TasksProp.IsReccuring;
                        else
                            strName = "Bool : -" + p_record.Indentifier;
                        break;
                    case 0x2:
                        // Only identifier 0x81 is named for 2-byte values, so any other one is
                        // skipped by its size.
                        if (p_record.Indentifier == 0x81)
                            strName = TasksProp.Priority;
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return strName;
        }
     
        #endregion // Quick scan
        #endregion //Methods
    }
}
