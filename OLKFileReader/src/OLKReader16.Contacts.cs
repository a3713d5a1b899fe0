/*
 * Reads the .olk15Contact files found in the subdirectories of a given directory and reports each
 * one as a SysMessagingItems contact. It also holds helpers that fill a note from a data table,
 * pick note column names and count note files. readAllContact first counts the contact files to
 * size its progress. For each file it reads a DataTable, fills a ContactsItem and passes it to
 * ProcessSingleContact, which maps it with SysMapContactItemProp, records it in
 * m_dicMappingFlderToMail while a scan is in progress, and calls raiseContactFoundEvent. That
 * method ties the contact to a folder in m_objHshTable, or first creates a numbered recovered
 * folder, and then raises the contact event. Each method wraps its work in a try block that logs
 * exceptions instead of passing them up.
 */
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysReader2Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Data;
using SysMessagingItems = TORTEZA.SysMessagingItems;
using log4net;
using System.Linq;
using System.Text.RegularExpressions;

namespace OLKFileReader
{
    partial class OLKReader16 : IOLKReader
    {
        //*********************************************************
        private void readDataTableForNote(DataTable f_objDataTable, ref NotesItem ObjNote)
        {
            // Copies one data table row into ObjNote, matching columns by name. Because the note
            // is passed by ref and filled in place, properties with no matching non-empty column
            // keep whatever value they had before the call.
            try
            {
                // Only the last row is used, and any earlier rows are ignored. An empty table
                // makes the index -1, so Rows throws; the outer catch logs it and the note is left
                // unchanged.
                DataRow drow = f_objDataTable.Rows[(f_objDataTable.Rows.Count) - 1];
                foreach (DataColumn dc in drow.Table.Columns)
                {
                    try
                    {
                        // DBNull and empty values are skipped rather than written, so they never
                        // overwrite a value already on the note.
                        if (drow[dc.ColumnName] == DBNull.Value || drow[dc.ColumnName].ToString() == null || drow[dc.ColumnName].ToString() == string.Empty)
                        {
                            continue;
                        }
                        // A column whose name matches no case is ignored.
                        switch (dc.ColumnName)
                        {
                            case "ParentId":
                                ObjNote.ParentId = drow[dc.ColumnName].ToString();
                                break;
                            case "Subject":
                                ObjNote.Subject = drow[dc.ColumnName].ToString();
                                break;
                            case "ItemId":
                                ObjNote.ItemId = drow[dc.ColumnName].ToString();
                                break;
                            case "CreationTime":
                                // This cast needs the cell to hold a boxed DateTime. Any other
                                // stored type throws InvalidCastException, which the per-column
                                // catch logs before the loop moves on.
                                ObjNote.CreationTime = (DateTime)drow[dc.ColumnName];
                                break;
                            case "Categories":
                                ObjNote.Categories = drow[dc.ColumnName].ToString();
                                break;
                            case "LastModificationTime":
                                ObjNote.LastModificationTime = (DateTime)drow[dc.ColumnName];
                                break;
                            case "HtmlBody":
                                ObjNote.HtmlBody = drow[dc.ColumnName].ToString();
                                break;
                            case "RtfBody":
                                ObjNote.RtfBody = drow[dc.ColumnName].ToString();
                                break;
                            case "TextBody":
                                ObjNote.TextBody = drow[dc.ColumnName].ToString();
                                break;
                            case "NoteFilePath":
                                ObjNote.NoteFilePath = drow[dc.ColumnName].ToString();
                                break;
                            case "NumberOfCategories":
                                // Unboxing needs the exact stored type. A cell holding an Int32
                                // throws here even when its value fits in a short, and the note's
                                // NumberOfCategories stays unset.
                                ObjNote.NumberOfCategories = (Int16)drow[dc.ColumnName];
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Because this catch sits inside the loop, one bad column is logged and
                        // the remaining columns are still copied.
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
        private string getColumnNameForNote(RecordInfo p_record)
        {
            // Stays empty for any DataType and Indentifier pair that the switch does not list, and
            // that empty string is what the method returns.
            string strColName = string.Empty;
            try
            {
                // Both values must match to select a name. For example, DataType 0x001F with
                // Indentifier 0x0037 gives NotesProp.Subject, 0x0038 gives NotesProp.HtmlBody, and
                // any other identifier under that type leaves the result empty.
                switch (p_record.DataType)
                {
                    case 0x0003:
                        if (p_record.Indentifier == 0x0000)
                            strColName = NotesProp.ItemId;
                        else if (p_record.Indentifier == 0x0052)
                            strColName = NotesProp.ParentId;
                        break;
                    case 0x001F:
                        if (p_record.Indentifier == 0x0037)
                            strColName = NotesProp.Subject;
                        else if (p_record.Indentifier == 0x0038)
                            strColName = NotesProp.HtmlBody;
                        break;
                    case 0x000D:
                        if (p_record.Indentifier == 0x0080)
                            strColName = NotesProp.Categories;
                        break;
                    case 0x004D:
                        if (p_record.Indentifier == 0x0004)
                            strColName = NotesProp.LastModificationTime;
                        else if (p_record.Indentifier == 0x0031)
                            strColName = NotesProp.CreationTime;
                        break;

                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return strColName;
        }
        private int getAllNoteCount(DirectoryInfo[] p_Alldir)
        {
            // Counts the .olk15Note files in the same directories that the contact count uses. It
            // returns 0 when the lookup fails.
            int countFile = 0;
            FileInfo[] Allfiles = null;
            try
            {
                // Only the first entry of p_Alldir is used. An empty array throws here, the catch
                // logs it, and the count returned is 0.
                string dirName = p_Alldir[0].FullName;
                DirectoryInfo[] dir = getDirectoryInfo(dirName);
                // Adds up the matches in each directory that getDirectoryInfo returns for the
                // first entry.
                for (int i = 0; i < dir.Length; i++)
                {
                    string pattern = "*.olk15Note";
                    Allfiles = getAllFiles(dir[i].FullName, pattern);
                    countFile += Allfiles.Length;
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return countFile;
        }

        private void readAllContact(DirectoryInfo[] p_Alldir)
        {
            // Walks every contact file under the first entry of p_Alldir, turns each into a
            // ContactsItem, hands it on to be reported, and updates the reader's progress as it
            // goes.
            FileInfo[] Allfiles = null;
            DataTable objDataTable = null;
            uint ContactCount = 0;
            int TotalCount = 0;
            short curPercent = 0;
            try
            {
                // The total is counted up front, with the same pattern and directories as the loop
                // below, so that ContactCount * 90 / TotalCount reaches 90 after the last file.
                TotalCount = this.getAllContactCount(p_Alldir);
                string dirName = p_Alldir[0].FullName;
                // Stores the parent of the first directory. For example, C:\data\Contacts gives
                // C:\data. A root path gives null.
                this.m_CalFolderPath = Path.GetDirectoryName(dirName);
                DirectoryInfo[] dir = getDirectoryInfo(dirName);
                for (int index = 0; index < dir.Length; index++)
                {
                    // The stop flag is checked before each directory and again before each file. A
                    // stop inside the file loop only ends that directory, and this check then ends
                    // the outer loop.
                    if (this.m_blStopScanning == true)
                    {
                        break;
                    }
                    string pattern = "*.olk15Contact";
                    Allfiles = getAllFiles(dir[index].FullName, pattern);
                    foreach (FileInfo curFileInfo in Allfiles)
                    {
                        if (this.m_blStopScanning == true)
                        {
                            break;
                        }
                        objDataTable = readOlk15Contact(curFileInfo.FullName);
                        ContactsItem objContact = new ContactsItem();
                        // The file path is set on the item before it is processed.
                        // SysMapContactItemProp later uses it to read the file size, and
                        // ProcessSingleContact uses it as the value stored in
                        // m_dicMappingFlderToMail.
                        objContact.ContactFilePath = curFileInfo.FullName;
                        // The same objContact is passed by ref, so the fields filled from the
                        // table are the ones that ProcessSingleContact maps.
                        readDataTableForContact(objDataTable, ref objContact);
                        // ContactCount is passed before it is incremented, so the first contact is
                        // reported with index 0.
                        this.ProcessSingleContact(ref objContact, ContactCount, null);
                        ContactCount++;

                        // Progress runs from 10 to 100. For example, 45 of 90 files gives 45*90/90
                        // + 10 = 55. ContactCount is unsigned, so the division is integer division.
                        // A TotalCount of 0 cannot happen while files exist.
                        curPercent = (short)(((ContactCount * 90) / TotalCount) + 10);
                        // A percent is sent only when it is higher than m_PreviousPercent, so
                        // files that do not move the integer percent cause no update.
                        if (curPercent > this.m_PreviousPercent)
                            this.updateReaderPercent(curPercent);
                        objDataTable = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception that reaches this catch ends the scan for every remaining
                // directory and file. It is logged here and not rethrown.
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }

        private int getAllContactCount(DirectoryInfo[] p_Alldir)
        {
            // Counts the .olk15Contact files across the same directories that readAllContact
            // walks, giving the total for its progress formula.
            int countFile = 0;
            FileInfo[] Allfiles = null;
            try
            {
                // An empty p_Alldir throws here and the method returns 0.
                string dirName = p_Alldir[0].FullName;
                DirectoryInfo[] dir = getDirectoryInfo(dirName);
                for (int i = 0; i < dir.Length; i++)
                {
                    string pattern = "*.olk15Contact";
                    Allfiles = getAllFiles(dir[i].FullName, pattern);
                    countFile += Allfiles.Length;
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return countFile;
        }

        private bool ProcessSingleContact(ref ContactsItem objContact, UInt32 p_EventCount, GetParams p_objGetParams)
        {
            // Maps one contact, records it for its folder while scanning, applies an email filter
            // when one is given, and raises the found event. It returns true only when
            // raiseContactFoundEvent reports success.
            bool blRetValue = false;
            Dictionary<object, string> dicMailItems = null;
            SysMessagingItems::ContactItem sysContactsItem = null;
            SysMessagingItems.ContactID objContactID = null;
            Boolean blFiltersPassed = false;
            SysReader2CommanMethods objSysReader2CommanMethods = null;
            try
            {
                sysContactsItem = new SysMessagingItems::ContactItem();
                // The contact's identity is built from the reader ID, mailbox ID, the contact's
                // ParentId and ItemId, and the Contact folder type.
                objContactID = new SysMessagingItems.ContactID(m_strReaderID, m_strMailBoxID, objContact.ParentId, objContact.ItemId, SysMessagingItems::FolderType.Contact);
                sysContactsItem.Contact_ID = objContactID;
                sysContactsItem.m_objIPMClassType = SysMessagingItems::IPMClassType.Contact;
                // Mapping happens before the filter, so applyFilter sees the converted fields such
                // as FullName and the email addresses.
                this.SysMapContactItemProp(ref sysContactsItem, ref objContact);
                // The folder-to-item map is filled only while a scan is in progress.
                if (this.m_blScanningIsInProgress)
                {
                    // Entries are grouped by ParentId. The first contact of a folder creates that
                    // folder's inner dictionary, and later contacts are added to it.
                    if (!this.m_dicMappingFlderToMail.ContainsKey(objContact.ParentId))
                    {
                        Dictionary<object, string> dicItems = new Dictionary<object, string>();
                        dicItems.Add(objContactID, objContact.ContactFilePath);
                        this.m_dicMappingFlderToMail.Add(objContact.ParentId, dicItems);
                    }
                    else
                    {
                        this.m_dicMappingFlderToMail.TryGetValue(objContact.ParentId, out dicMailItems);
                        // Dictionary.Add throws if an equal ContactID is already stored. The catch
                        // then returns false and no event is raised for this contact.
                        dicMailItems.Add(objContactID, objContact.ContactFilePath);
                    }
                }

                // When an email filter is present, the event is raised only for a contact that
                // passes it.
                if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsEmailFilter)
                {
                    // applyFilter writes its verdict into blFiltersPassed by ref. readAllContact
                    // passes null for GetParams, so contacts read there always take the unfiltered
                    // branch.
                    objSysReader2CommanMethods = new SysReader2CommanMethods();
                    objSysReader2CommanMethods.applyFilter(ref blFiltersPassed, p_objGetParams, sysContactsItem, MailItemType.Contact);
                    if (blFiltersPassed)
                        if (this.raiseContactFoundEvent(ref sysContactsItem, ref objContact, p_EventCount))
                            blRetValue = true;
                }
                else
                    if (this.raiseContactFoundEvent(ref sysContactsItem, ref objContact, p_EventCount))
                        blRetValue = true;
            }
            catch (Exception ex)
            {
                // Any failure, including one in mapping or in the folder map, makes the result
                // false.
                blRetValue = false;
                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                sysContactsItem = null;
                objContactID = null;
                objSysReader2CommanMethods = null;
            }
            return blRetValue;
        }
        private bool raiseContactFoundEvent(ref SysMessagingItems::ContactItem sysContactsItem, ref ContactsItem objContact, UInt32 p_EventCount)
        {
            // Places the contact in a folder and raises eventContactFound. An unknown ParentId
            // first gets a recovered folder that is announced through eGetFolder, so listeners
            // always hear of a new folder before its first contact.
            bool blRetValue = false;
            try
            {
                // The folder type on the contact's folder ID is set to Contact again before the
                // contact is reported.
                sysContactsItem.Contact_ID.m_objFolderID.m_FolderType = SysMessagingItems::FolderType.Contact;
                if (m_objHshTable.ContainsKey(objContact.ParentId))
                {
                    // The path is the mailbox name wrapped in backslashes around getFolderPath's
                    // result. For example, mailbox Mail and a result of \Contacts give
                    // \Mail\Contacts\.
                    sysContactsItem.FolderPath = "\\" + this.m_strMailBoxName + this.getFolderPath(ref this.m_objHshTable, objContact.ParentId) + "\\";
                    if (this.m_blScanningIsInProgress)
                    {
                        try
                        {
                            // The folder is read, its count incremented and then written back
                            // under the same key. Any exception here, such as a missing or
                            // mistyped entry, is swallowed, so counting never stops the contact
                            // from being reported.
                            SysMessagingItems.Folder ObjIfolder = (SysMessagingItems.Folder)this.m_objOlkFolders[objContact.ParentId];
                            ObjIfolder.FolderItemCount++;
                            this.m_objOlkFolders[objContact.ParentId] = ObjIfolder;
                        }
                        catch
                        {

                        }
                    }
                }
                else
                {
                    // The counter is incremented before it is used, so the first recovered folder
                    // is named Recovered Folder(1). It keeps counting across all contacts this
                    // reader processes.
                    f_RecoveredFolderCnt++;
                    FolderObj objFolder = new FolderObj();
                    objFolder.FolderId = objContact.ParentId;
                    objFolder.ParentFolderId = m_strMailBoxID;
                    objFolder.strFolderName = "Recovered Folder(" + f_RecoveredFolderCnt + ")";
                    objFolder.FolderType = SysMessagingItems::FolderType.Contact.ToString();
                    // Registering the folder here means later contacts with the same ParentId take
                    // the known-folder branch and are counted there.
                    m_objHshTable[objFolder.FolderId] = objFolder;
                    var objContactFolder = new SysMessagingItems.Folder(new SysMessagingItems.FolderID(m_strReaderID, this.m_strMailBoxID, objFolder.FolderId), this.m_strMailBoxName, this.m_strMailBoxID, objFolder.strFolderName);
                    // This runs after the folder is stored in m_objHshTable, which is the table
                    // getFolderPath is given, so the new folder is already in that table when the
                    // path is built.
                    objContactFolder.m_folderPath = this.getFolderPath(ref this.m_objHshTable, objFolder.FolderId);
                    objContactFolder.m_FolderType = SysMessagingItems::FolderType.Contact;
                    objContactFolder.m_folderPath = "\\" + this.m_strMailBoxName + objContactFolder.m_folderPath + "\\";
                    // The count starts at 1 for the contact that caused the folder to be created.
                    objContactFolder.FolderItemCount = 1;
                    this.m_objOlkFolders[objContactFolder.m_objFolderID.m_strFolderID] = objContactFolder;
                    if (this.eGetFolder != null)
                        this.eGetFolder(objContactFolder);
                }

                // The result is true once this point is reached, whether or not anyone subscribes
                // to the event.
                if (this.eventContactFound != null)
                    this.eventContactFound(sysContactsItem);
                blRetValue = true;
            }
            catch (Exception ex)
            {
                blRetValue = false;

                m_objLogger.Error(ex.Message);
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            return blRetValue;
        }
        private void SysMapContactItemProp(ref SysMessagingItems::ContactItem sysContactsItem, ref ContactsItem objContact)
        {
            try
            {
                // Copies the read contact into the SysMessagingItems item. Each text field is
                // copied only when it is non-empty, so empty source fields leave the target's
                // value as it was. Several fields are renamed on the way, and FullName is built
                // from the name parts.
                sysContactsItem.m_objIPMClassType = SysMessagingItems::IPMClassType.Contact;
                // Date texts that do not parse as dates are left unset.
                DateTime dtDate;
                if (!string.IsNullOrEmpty(objContact.Birthday) && DateTime.TryParse(objContact.Birthday, out dtDate))
                    sysContactsItem.Birthday = dtDate;
                if (!string.IsNullOrEmpty(objContact.Anniversary) && DateTime.TryParse(objContact.Anniversary, out dtDate))
                    sysContactsItem.Anniversary = dtDate;
                if (!string.IsNullOrEmpty(objContact.Title))
                    sysContactsItem.Title = objContact.Title;
                if (!string.IsNullOrEmpty(objContact.FirstName))
                    sysContactsItem.FirstName = objContact.FirstName;
                if (!string.IsNullOrEmpty(objContact.LastName))
                    sysContactsItem.LastName = objContact.LastName;
                if (!string.IsNullOrEmpty(objContact.MiddleName))
                    sysContactsItem.MiddleName = objContact.MiddleName;
                if (!string.IsNullOrEmpty(objContact.Suffix))
                    sysContactsItem.Suffix = objContact.Suffix;
                if (!string.IsNullOrEmpty(objContact.AssistantTelephoneNumber))
                    sysContactsItem.AssistantTelephoneNumber = objContact.AssistantTelephoneNumber;
                if (!string.IsNullOrEmpty(objContact.CompanyName))
                    sysContactsItem.CompanyName = objContact.CompanyName;
                if (!string.IsNullOrEmpty(objContact.BusinessAddressStreet))
                    sysContactsItem.BusinessAddressStreet = objContact.BusinessAddressStreet;
                if (!string.IsNullOrEmpty(objContact.BusinessAddressCity))
                    sysContactsItem.BusinessAddressCity = objContact.BusinessAddressCity;
                if (!string.IsNullOrEmpty(objContact.BusinessAddressCountry))
                    sysContactsItem.BusinessAddressCountry = objContact.BusinessAddressCountry;
                if (!string.IsNullOrEmpty(objContact.BusinessAddressPostalCode))
                    sysContactsItem.BusinessAddressPostalCode = objContact.BusinessAddressPostalCode;
                if (!string.IsNullOrEmpty(objContact.BusinessAddressState))
                    sysContactsItem.BusinessAddressState = objContact.BusinessAddressState;
                if (!string.IsNullOrEmpty(objContact.HomeAddressStreet))
                    sysContactsItem.HomeAddressStreet = objContact.HomeAddressStreet;
                if (!string.IsNullOrEmpty(objContact.HomeAddressState))
                    sysContactsItem.HomeAddressState = objContact.HomeAddressState;
                if (!string.IsNullOrEmpty(objContact.HomeAddressPostalCode))
                    sysContactsItem.HomeAddressPostalCode = objContact.HomeAddressPostalCode;
                if (!string.IsNullOrEmpty(objContact.HomeAddressCountry))
                    sysContactsItem.HomeAddressCountry = objContact.HomeAddressCountry;
                if (!string.IsNullOrEmpty(objContact.HomeAddressCity))
                    sysContactsItem.HomeAddressCity = objContact.HomeAddressCity;
                if (!string.IsNullOrEmpty(objContact.Home2TelephoneNumber))
                    sysContactsItem.Home2TelephoneNumber = objContact.Home2TelephoneNumber;
                if (!string.IsNullOrEmpty(objContact.Business2TelephoneNumber))
                    sysContactsItem.Business2TelephoneNumber = objContact.Business2TelephoneNumber;
                if (!string.IsNullOrEmpty(objContact.BusinessFaxNumber))
                    sysContactsItem.BusinessFaxNumber = objContact.BusinessFaxNumber;
                if (!string.IsNullOrEmpty(objContact.BusinessTelephoneNumber))
                    sysContactsItem.BusinessTelephoneNumber = objContact.BusinessTelephoneNumber;
                if (!string.IsNullOrEmpty(objContact.Department))
                    sysContactsItem.Department = objContact.Department;
                if (!string.IsNullOrEmpty(objContact.JobTitle))
                    sysContactsItem.JobTitle = objContact.JobTitle;
                if (!string.IsNullOrEmpty(objContact.HomeFaxNumber))
                    sysContactsItem.HomeFaxNumber = objContact.HomeFaxNumber;
                if (!string.IsNullOrEmpty(objContact.NickName))
                    sysContactsItem.NickName = objContact.NickName;
                if (!string.IsNullOrEmpty(objContact.PagerNumber))
                    sysContactsItem.PagerNumber = objContact.PagerNumber;
                // The notes body is treated as HTML. The HTML is stored as is, and tag-stripped
                // text is stored in Notes.
                if (!string.IsNullOrEmpty(objContact.ContactNotesBody))
                {
                    sysContactsItem.HTMLBody = objContact.ContactNotesBody;
                    sysContactsItem.BodyFormat = SysMessagingItems::BodyFormat.HTML;
                    sysContactsItem.Notes = ConvertHTML_to_PlainText(objContact.ContactNotesBody);
                }
                if (!string.IsNullOrEmpty(objContact.Spouse))
                    sysContactsItem.Spouse = objContact.Spouse;
                if (!string.IsNullOrEmpty(objContact.Children))
                    sysContactsItem.Children = objContact.Children;
                if (!string.IsNullOrEmpty(objContact.PrimaryTelephoneNumber))
                    sysContactsItem.PrimaryTelephoneNumber = objContact.PrimaryTelephoneNumber;
                // Only trailing semicolons are removed. For example, Work;Home;; becomes
                // Work;Home.
                if (!string.IsNullOrEmpty(objContact.Categories))
                    sysContactsItem.Categories = objContact.Categories.TrimEnd(';');
                if (!string.IsNullOrEmpty(objContact.IMAddress))
                    sysContactsItem.IMAddress = objContact.IMAddress;
                // FullName is built only when the item has none. Each part after Title is joined
                // with a leading space, so Title Dr, FirstName Ann and LastName Lee give Dr Ann
                // Lee. Without a title the same parts give " Ann Lee". With no parts at all the
                // result is an empty string.
                if (string.IsNullOrEmpty(sysContactsItem.FullName))
                {
                    string fullname = "";
                    if (!string.IsNullOrEmpty(sysContactsItem.Title))
                        fullname += sysContactsItem.Title;
                    if (!string.IsNullOrEmpty(sysContactsItem.FirstName))
                        fullname = fullname + " " + sysContactsItem.FirstName;
                    if (!string.IsNullOrEmpty(sysContactsItem.MiddleName))
                        fullname = fullname + " " + sysContactsItem.MiddleName;
                    if (!string.IsNullOrEmpty(sysContactsItem.LastName))
                        fullname = fullname + " " + sysContactsItem.LastName;
                    if (!string.IsNullOrEmpty(sysContactsItem.Suffix))
                        fullname = fullname + " " + sysContactsItem.Suffix;
                    sysContactsItem.FullName = fullname;
                }
                if (!string.IsNullOrEmpty(objContact.OfficeLocation))
                    sysContactsItem.OfficeLocation = objContact.OfficeLocation;
                if (!string.IsNullOrEmpty(objContact.OfficeLocation))
                    sysContactsItem.OfficeLocation = objContact.OfficeLocation;
                if (!string.IsNullOrEmpty(objContact.HomeTelephoneNumber))
                    sysContactsItem.HomeTelephoneNumber = objContact.HomeTelephoneNumber;
                if (!string.IsNullOrEmpty(objContact.OtherPhone1))
                    sysContactsItem.OtherTelephoneNumber = objContact.OtherPhone1;
                if (!string.IsNullOrEmpty(objContact.MobileTelephoneNumber))
                    sysContactsItem.MobileTelephoneNumber = objContact.MobileTelephoneNumber;
                if (!string.IsNullOrEmpty(objContact.Custom1))
                    sysContactsItem.Custom1 = objContact.Custom1;
                if (!string.IsNullOrEmpty(objContact.Custom2))
                    sysContactsItem.Custom2 = objContact.Custom2;
                if (!string.IsNullOrEmpty(objContact.Custom3))
                    sysContactsItem.Custom3 = objContact.Custom3;
                if (!string.IsNullOrEmpty(objContact.Custom4))
                    sysContactsItem.Custom4 = objContact.Custom4;
                // Interests becomes Hobby, and the three emails go in a fixed order: home to
                // Email1, work to Email2 and other to Email3.
                if (!string.IsNullOrEmpty(objContact.Interests))
                    sysContactsItem.Hobby = objContact.Interests;
                if (!string.IsNullOrEmpty(objContact.HomeEmail))
                    sysContactsItem.Email1Address = objContact.HomeEmail;
                if (!string.IsNullOrEmpty(objContact.WorkEmail))
                    sysContactsItem.Email2Address = objContact.WorkEmail;
                if (!string.IsNullOrEmpty(objContact.OtherEmail))
                    sysContactsItem.Email3Address = objContact.OtherEmail;
                // Date1 becomes ReminderTime, and only when it parses as a date.
                if (!string.IsNullOrEmpty(objContact.Date1) && DateTime.TryParse(objContact.Date1, out dtDate))
                    sysContactsItem.ReminderTime = dtDate;
                if (!string.IsNullOrEmpty(objContact.WorkWebAddress))
                    sysContactsItem.WebPage = objContact.WorkWebAddress;
                // The size is the length of the contact file on disk. Convert.ToInt32 throws
                // OverflowException for a file larger than Int32.MaxValue bytes, and the catch
                // then skips the photo step below.
                if (!string.IsNullOrEmpty(objContact.ContactFilePath))
                    if (File.Exists(objContact.ContactFilePath))
                    {
                        FileInfo objContactFile = new FileInfo(objContact.ContactFilePath);
                        sysContactsItem.Size = Convert.ToInt32(objContactFile.Length);
                    }
                // The photo is attached only when its source file exists.
                if (!string.IsNullOrEmpty(objContact.UserPhotoSourceFilePath))
                {
                    if (File.Exists(objContact.UserPhotoSourceFilePath))
                    {
                        addUserProfilePhoto(objContact.UserPhotoSourceFilePath, ref sysContactsItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception skips every assignment after the failing one. Only the stack trace
                // is logged.
                m_objLogger.Error(ex.StackTrace.ToString());
            }
        }
        private void addUserProfilePhoto(string p_strProfilePhotoPath, ref SysMessagingItems::ContactItem p_sysContactsItem)
        {
            // Reads a contact's photo file and sets it as the item's only attachment, a visible
            // file named Image001 with a .jpeg extension, flagged as the contact photo.
            FileStream objFStream = null;
            BinaryReader objBinaryReader = null;
            byte[] Data = null;
            SysMessagingItems::Attachment objAttachment = null;
            int i = 0;
            string AttachmentName = "Image001";
            try
            {
                objFStream = new FileStream(p_strProfilePhotoPath, FileMode.Open, FileAccess.Read);
                objBinaryReader = new BinaryReader(objFStream);
                // The first 40 bytes of the file are skipped, and the attachment holds only what
                // follows them.
                objBinaryReader.BaseStream.Position = 40;
                // ReadBytes asks for the full stream length but returns only the bytes left before
                // the end. A file of 40 bytes or fewer gives an empty array and an attachment with
                // FileSize 0.
                Data = objBinaryReader.ReadBytes((int)objBinaryReader.BaseStream.Length);
                objAttachment = new SysMessagingItems::Attachment();
                // The attachment index is always 0, and it is used both in the ID constructor and
                // as m_strAttachmentID.
                objAttachment.Attachment_ID = new SysMessagingItems::AttachmentID(this.m_strReaderID, this.m_strMailBoxID, p_sysContactsItem.Contact_ID.m_objFolderID.m_strFolderID, p_sysContactsItem.Contact_ID.strContactID, i.ToString(), SysMessagingItems::IPMClassType.Contact);
                objAttachment.Attachment_ID.m_strAttachmentID = i.ToString();
                objAttachment.FileSize = Data.Length;
                objAttachment.Hidden = false;
                objAttachment.FileName = AttachmentName;
                objAttachment.DisplayName = AttachmentName;
                objAttachment.AsArray = Data;
                objAttachment.Extension = ".jpeg";
                objAttachment.AttachmentContactPhoto = true;
                if (objAttachment != null)
                {
                    // A new ArrayList replaces any attachments the item already had, so the photo
                    // becomes its only attachment.
                    p_sysContactsItem.Attachments = new ArrayList();
                    p_sysContactsItem.Attachments.Add(objAttachment);
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            finally
            {
                // Disposing the stream releases the file handle even when reading failed. The
                // BinaryReader is only dereferenced.
                if (objFStream != null)
                {
                    objFStream.Dispose();
                    objFStream = null;
                }
                if (objBinaryReader != null)
                {
                    objBinaryReader = null;
                }
            }
        }
        /// <summary>
        /// This functions will replace all html tags in given string to plain text
        /// </summary>
        /// <param name="p_strHTMLText">String which has HTML tags</param>
        /// <returns>Plain text without html tags</returns>
        string ConvertHTML_to_PlainText(string p_strHTMLText)
        {
            string strWithOutHTML = null;
            try
            {
                // The pattern removes everything from each < to the next >, so <p>Hi</p> becomes
                // Hi.
                Regex regex = new Regex("<[^>]+>", RegexOptions.IgnoreCase);
                strWithOutHTML = regex.Replace(p_strHTMLText, "");
                // Only &nbsp; is decoded. Other HTML entities stay as they are.
                if (strWithOutHTML.Contains("&nbsp;"))
                    strWithOutHTML = strWithOutHTML.Replace("&nbsp;", " ");
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.StackTrace.ToString());
            }
            // Returns null when the replace fails, for example on null input, because
            // strWithOutHTML keeps its initial null.
            return strWithOutHTML;
        }
    }
}
