/*
 * Turns parsed contact and calendar records of a mailbox into the reader's shared contact and
 * appointment items and announces them to listeners. For each record, a Process method builds the
 * target item and its id and copies the fields across through a mapping method. While a scan is
 * running, it also records the item's id and source file path under its parent folder in
 * m_dicMappingFlderToMail. The item then passes an optional filter before a raise method resolves
 * its folder path from m_objHshTable, creates a numbered recovered folder when the parent is
 * unknown, updates item counts in m_objOlkFolders and fires the found event. readDataTableForEvent
 * fills a calendar record from the last row of a data table, and the Process methods log failures
 * and return false instead of throwing.
 */
namespace OLKFileReader
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text.RegularExpressions;
    using TORTEZA.MailExaminerCommon;
    using TORTEZA.Reader;
    using TORTEZA.Reader.Reader2;
    using TORTEZA.SysMessagingItems;
    using TORTEZA.SysReader2Helper;

    public partial class OLKReader11 : IOLKReader, IReader2, IReader
    {
        /// <summary>
        /// Returns the part of p_AttachmentData before the first "content-transfer-encoding", with
        /// trailing carriage returns removed; for example, "name=a.txt\rcontent-transfer-encoding:
        /// base64" gives "name=a.txt". The search is case-sensitive, so "Content-Transfer-Encoding"
        /// is not found. IndexOf then returns -1, Substring(0, -1) throws
        /// ArgumentOutOfRangeException, and the catch rethrows it to the caller. A null argument
        /// also throws.
        /// </summary>
        private string getFileNameData(string p_AttachmentData)
        {
            string attachmentData = null;
            try
            {
                int i = p_AttachmentData.IndexOf("content-transfer-encoding");
                attachmentData = p_AttachmentData.Substring(0, i);
                // TrimEnd removes only trailing '\r' characters, so a prefix ending in "\r\n"
                // keeps both characters because '\n' is last.
                if (attachmentData.Contains("\r"))
                {
                    attachmentData = attachmentData.TrimEnd(new char[] { '\r' });
                }
            }
            catch (Exception)
            {
                throw;
            }
            return attachmentData;
        }

        /// <summary>
        /// Builds a ContactItem for one parsed contact and reports it. The order matters: fields
        /// are mapped first so the filter can judge them, the scan mapping is recorded next, and
        /// the found event is raised last. Returns true only when the event was raised. A contact
        /// rejected by the filter, or any exception, gives false, and exceptions are logged here
        /// rather than passed on.
        /// </summary>
        private bool ProcessSingleContact(ref ContactsItem objContact, uint p_EventCount, GetParams p_objGetParams)
        {
            bool blnSuccess = false;
            ContactItem objSysContactsItem = null;
            ContactID objContactId = null;
            bool blnFilterResult = false;

            SysReader2CommanMethods objSysReader2CommanMethods = null;

            Dictionary<object, string> dictContactData = null;

            try
            {
                objSysContactsItem = new ContactItem();
                // The id ties the item to this reader, this mailbox and the contact's parent
                // folder, and it is also the key under which the scan mapping stores the contact's
                // file path.
                objContactId = new ContactID(this.m_strReaderID, this.m_strMailBoxID, objContact.ParentId, objContact.ItemId, FolderType.Contact);
                objSysContactsItem.Contact_ID = objContactId;
                objSysContactsItem.m_objIPMClassType = IPMClassType.Contact;

                // Mapping swallows and logs its own errors. A contact with a bad date still goes
                // on to the folder mapping and the found event, with every other field mapped.
                SysMapContactItemProp(ref objSysContactsItem, ref objContact);
                // While scanning, each contact's id and source file are recorded under its parent
                // folder id, and the inner dictionary is created with the folder's first contact.
                // Dictionary.Add throws when an equal id is already in that folder's dictionary.
                // The catch below then logs it and returns false, so the found event is not
                // raised.
                if (this.m_blScanningIsInProgress)
                {
                    if (!m_dicMappingFlderToMail.ContainsKey(objContact.ParentId))
                    {
                        Dictionary<object, string> objDicMapping = new Dictionary<object, string>();
                        objDicMapping.Add(objContactId, objContact.ContactFilePath);
                        m_dicMappingFlderToMail.Add(objContact.ParentId, objDicMapping);
                    }
                    else
                    {
                        // ContainsKey was checked just above, so this yields the folder's existing
                        // dictionary.
                        m_dicMappingFlderToMail.TryGetValue(objContact.ParentId, out dictContactData);
                        dictContactData.Add(objContactId, objContact.ContactFilePath);
                    }
                }
                // With an email filter, the contact is reported only when it passes the filter.
                if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsEmailFilter)
                {
                    objSysReader2CommanMethods = new SysReader2CommanMethods();
                    // applyFilter writes its verdict into blnFilterResult through the ref
                    // argument, and because that starts false, the event is raised only when the
                    // filter sets it true.
                    objSysReader2CommanMethods.applyFilter(ref blnFilterResult, p_objGetParams, objSysContactsItem, MailItemType.Contact);
                    if (blnFilterResult && this.raiseContactFoundEvent(ref objSysContactsItem, ref objContact, p_EventCount))
                        blnSuccess = true;
                }
                else
                {
                    if (this.raiseContactFoundEvent(ref objSysContactsItem, ref objContact, p_EventCount))
                        blnSuccess = true;
                }
            }
            catch (Exception exp)
            {
                blnSuccess = false;
                m_objLogger.Error(exp.Message);
                m_objLogger.Error(exp.StackTrace.ToString());
            }
            finally
            {
                objSysContactsItem = null;
                objContactId = null;
                objSysReader2CommanMethods = null;
            }
            return blnSuccess;

        }// END : private bool ProcessSingleContact(ref ContactsItem objContact, uint p_EventCount, GetParams p_objGetParams)

        /// <summary>
        /// Sets the contact's folder path, keeps per-folder item counts while scanning, and raises
        /// eventContactFound. A parent id already in m_objHshTable gives a path built from the
        /// mailbox name and getFolderPath. An unknown parent gets a new recovered folder,
        /// registered first so that later contacts of the same parent take the known-folder branch.
        /// Returns true once the event has been invoked; any exception, including one thrown by an
        /// event handler, is logged and gives false.
        /// </summary>
        private bool raiseContactFoundEvent(ref ContactItem sysContactsItem, ref ContactsItem objContact, uint p_EventCount)
        {
            bool _Success = false;
            try
            {

                // Marks the id's folder as a contact folder before listeners receive the item.
                sysContactsItem.Contact_ID.m_objFolderID.m_FolderType = FolderType.Contact;

                if (this.m_objHshTable.ContainsKey(objContact.ParentId))
                {
                    // The mailbox name goes in front and backslashes wrap the whole path: if
                    // getFolderPath returned "\Contacts" for mailbox "Box", the result would be
                    // "\Box\Contacts\".
                    sysContactsItem.FolderPath = "\\" + m_strMailBoxName +
                        getFolderPath(ref m_objHshTable, objContact.ParentId) + "\\";
                    if (this.m_blScanningIsInProgress)
                    {
                        try
                        {
                            // Counting is best-effort. When m_objOlkFolders holds no Folder under
                            // this parent id, the cast or the increment throws and the empty catch
                            // swallows it, so the contact is still reported with the count
                            // unchanged. After the increment the folder is written back under the
                            // same key.
                            Folder objFolder = (Folder)m_objOlkFolders[objContact.ParentId];
                            objFolder.FolderItemCount++;
                            m_objOlkFolders[objContact.ParentId] = objFolder;

                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // The counter is raised before use, so the first recovered folder is
                    // "Recovered Folder(1)" and the next "Recovered Folder(2)".
                    // raiseCalenderFoundEvent increments the same field, so contact and calendar
                    // recovered folders share one numbering series.
                    ++this.f_RecoveredFolderCnt;
                    FolderObj objFolderObj = new FolderObj();
                    objFolderObj.FolderId = objContact.ParentId;
                    objFolderObj.ParentFolderId = this.m_strMailBoxID;
                    objFolderObj.strFolderName = "Recovered Folder(" + f_RecoveredFolderCnt + ")";
                    objFolderObj.FolderType = Convert.ToString(FolderType.Contact);
                    // The folder goes into m_objHshTable, with the mailbox id as its parent,
                    // before getFolderPath is called, so the path lookup below can find it.
                    this.m_objHshTable[objFolderObj.FolderId] = objFolderObj;

                    Folder objFolder = new Folder(new FolderID(this.m_strReaderID, this.m_strMailBoxID, objFolderObj.FolderId), this.m_strMailBoxName, this.m_strMailBoxID, objFolderObj.strFolderName);
                    objFolder.m_folderPath = this.getFolderPath(ref this.m_objHshTable, objFolderObj.FolderId);
                    objFolder.m_FolderType = FolderType.Contact;
                    // The count starts at 1 for the contact being reported now, and later contacts
                    // of this parent increment it in the branch above while scanning.
                    objFolder.FolderItemCount = 1;
                    objFolder.m_folderPath = "\\" + this.m_strMailBoxName + objFolder.m_folderPath + "\\";
                    // The known-folder branch reads m_objOlkFolders by parent id, so counting
                    // later contacts relies on m_strFolderID holding that same id.
                    this.m_objOlkFolders[objFolder.m_objFolderID.m_strFolderID] = objFolder;
                    // eGetFolder fires before eventContactFound, so listeners learn of the
                    // recovered folder before its first item arrives.
                    eGetFolder?.Invoke(objFolder);
                }
                eventContactFound?.Invoke(sysContactsItem);

                _Success = true;
            }
            catch (Exception exp)
            {
                _Success = false;
                m_objLogger.Error(exp.Message);
                m_objLogger.Error(exp.StackTrace.ToString());
            }
            return _Success;
        }//END : private bool raiseContactFoundEvent(ref ContactItem sysContactsItem, ref ContactsItem objContact, uint p_EventCount)

        /// <summary>
        /// Copies parsed contact fields onto the target item. Each text field is copied only when
        /// non-empty, so an empty source leaves the target value as it was instead of overwriting
        /// it. After the name fields are copied it may compose FullName, and it ends by setting
        /// Size from the source file and attaching a profile photo. Any exception stops the mapping
        /// of the remaining fields and is logged with its stack trace only, while the caller
        /// carries on.
        /// </summary>
        private void SysMapContactItemProp(ref ContactItem sysContactsItem, ref ContactsItem objContact)
        {
            try
            {
                sysContactsItem.m_objIPMClassType = IPMClassType.Contact;

                // DateTime.TryParse uses the current culture. A value it cannot read leaves that
                // date unset, and the fields after it are still mapped.
                if (!String.IsNullOrEmpty(objContact.Birthday) && DateTime.TryParse(objContact.Birthday, out DateTime dtBirthday))
                    sysContactsItem.Birthday = dtBirthday;

                if (!String.IsNullOrEmpty(objContact.Anniversary) && DateTime.TryParse(objContact.Anniversary, out DateTime dtAnniversary))
                    sysContactsItem.Anniversary = dtAnniversary;

                if (!String.IsNullOrEmpty(objContact.Title))
                    sysContactsItem.Title = objContact.Title;

                if (!String.IsNullOrEmpty(objContact.FirstName))
                    sysContactsItem.FirstName = objContact.FirstName;

                if (!String.IsNullOrEmpty(objContact.LastName))
                    sysContactsItem.LastName = objContact.LastName;

                if (!String.IsNullOrEmpty(objContact.MiddleName))
                    sysContactsItem.MiddleName = objContact.MiddleName;

                if (!String.IsNullOrEmpty(objContact.Suffix))
                    sysContactsItem.Suffix = objContact.Suffix;

                if (!String.IsNullOrEmpty(objContact.AssistantTelephoneNumber))
                    sysContactsItem.AssistantTelephoneNumber = objContact.AssistantTelephoneNumber;

                if (!String.IsNullOrEmpty(objContact.CompanyName))
                    sysContactsItem.CompanyName = objContact.CompanyName;

                if (!String.IsNullOrEmpty(objContact.BusinessAddressStreet))
                    sysContactsItem.BusinessAddressStreet = objContact.BusinessAddressStreet;

                if (!String.IsNullOrEmpty(objContact.BusinessAddressCity))
                    sysContactsItem.BusinessAddressCity = objContact.BusinessAddressCity;

                if (!String.IsNullOrEmpty(objContact.BusinessAddressCountry))
                    sysContactsItem.BusinessAddressCountry = objContact.BusinessAddressCountry;

                if (!String.IsNullOrEmpty(objContact.BusinessAddressPostalCode))
                    sysContactsItem.BusinessAddressPostalCode = objContact.BusinessAddressPostalCode;

                if (!String.IsNullOrEmpty(objContact.BusinessAddressState))
                    sysContactsItem.BusinessAddressState = objContact.BusinessAddressState;

                if (!String.IsNullOrEmpty(objContact.HomeAddressStreet))
                    sysContactsItem.HomeAddressStreet = objContact.HomeAddressStreet;

                if (!String.IsNullOrEmpty(objContact.HomeAddressState))
                    sysContactsItem.HomeAddressState = objContact.HomeAddressState;

                if (!String.IsNullOrEmpty(objContact.HomeAddressPostalCode))
                    sysContactsItem.HomeAddressPostalCode = objContact.HomeAddressPostalCode;

                if (!String.IsNullOrEmpty(objContact.HomeAddressCountry))
                    sysContactsItem.HomeAddressCountry = objContact.HomeAddressCountry;

                if (!String.IsNullOrEmpty(objContact.HomeAddressCity))
                    sysContactsItem.HomeAddressCity = objContact.HomeAddressCity;

                if (!String.IsNullOrEmpty(objContact.Home2TelephoneNumber))
                    sysContactsItem.Home2TelephoneNumber = objContact.Home2TelephoneNumber;

                if (!String.IsNullOrEmpty(objContact.Business2TelephoneNumber))
                    sysContactsItem.Business2TelephoneNumber = objContact.Business2TelephoneNumber;

                if (!String.IsNullOrEmpty(objContact.BusinessFaxNumber))
                    sysContactsItem.BusinessFaxNumber = objContact.BusinessFaxNumber;

                if (!String.IsNullOrEmpty(objContact.BusinessTelephoneNumber))
                    sysContactsItem.BusinessTelephoneNumber = objContact.BusinessTelephoneNumber;

                if (!String.IsNullOrEmpty(objContact.Department))
                    sysContactsItem.Department = objContact.Department;

                if (!String.IsNullOrEmpty(objContact.JobTitle))
                    sysContactsItem.JobTitle = objContact.JobTitle;

                if (!String.IsNullOrEmpty(objContact.HomeFaxNumber))
                    sysContactsItem.HomeFaxNumber = objContact.HomeFaxNumber;

                if (!String.IsNullOrEmpty(objContact.NickName))
                    sysContactsItem.NickName = objContact.NickName;

                if (!String.IsNullOrEmpty(objContact.PagerNumber))
                    sysContactsItem.PagerNumber = objContact.PagerNumber;

                // The notes are kept as HTML in HTMLBody and, with tags stripped, in Notes. If
                // stripping fails, Notes gets null while HTMLBody is still set.
                if (!String.IsNullOrEmpty(objContact.ContactNotesBody))
                {
                    sysContactsItem.HTMLBody = objContact.ContactNotesBody;
                    sysContactsItem.BodyFormat = BodyFormat.HTML;
                    sysContactsItem.Notes = this.ConvertHTML_to_PlainText(objContact.ContactNotesBody);
                }

                if (!String.IsNullOrEmpty(objContact.Spouse))
                    sysContactsItem.Spouse = objContact.Spouse;

                if (!String.IsNullOrEmpty(objContact.Children))
                    sysContactsItem.Children = objContact.Children;

                if (!String.IsNullOrEmpty(objContact.PrimaryTelephoneNumber))
                    sysContactsItem.PrimaryTelephoneNumber = objContact.PrimaryTelephoneNumber;

                // Trailing separators are dropped, so "Work;Family;" becomes "Work;Family", and
                // separators inside the list are kept.
                if (!String.IsNullOrEmpty(objContact.Categories))
                    sysContactsItem.Categories = objContact.Categories.TrimEnd(new char[] { ';' });

                if (!String.IsNullOrEmpty(objContact.IMAddress))
                    sysContactsItem.IMAddress = objContact.IMAddress;

                // FullName is composed only when the target has none, from the already-mapped
                // Title, FirstName, MiddleName, LastName and Suffix in that order. Every part
                // after Title is prefixed with a space. Title "Dr", FirstName "Ann" and LastName
                // "Lee" give "Dr Ann Lee", while the same contact without a Title gives " Ann Lee"
                // with a leading space. With none of the parts set, FullName becomes the empty
                // string.
                if (String.IsNullOrEmpty(sysContactsItem.FullName))
                {
                    String fName = "";
                    if (!String.IsNullOrEmpty(sysContactsItem.Title))
                        fName += sysContactsItem.Title;

                    if (!String.IsNullOrEmpty(sysContactsItem.FirstName))
                        fName += " " + sysContactsItem.FirstName;

                    if (!String.IsNullOrEmpty(sysContactsItem.MiddleName))
                        fName += " " + sysContactsItem.MiddleName;

                    if (!String.IsNullOrEmpty(sysContactsItem.LastName))
                        fName += " " + sysContactsItem.LastName;

                    if (!String.IsNullOrEmpty(sysContactsItem.Suffix))
                        fName += " " + sysContactsItem.Suffix;

                    sysContactsItem.FullName = fName;
                }

                if (!String.IsNullOrEmpty(objContact.OfficeLocation))
                    sysContactsItem.OfficeLocation = objContact.OfficeLocation;

                if (!String.IsNullOrEmpty(objContact.HomeTelephoneNumber))
                    sysContactsItem.HomeTelephoneNumber = objContact.HomeTelephoneNumber;

                // Source and target names differ here: OtherPhone1 feeds OtherTelephoneNumber, and
                // further down Interests feeds Hobby.
                if (!String.IsNullOrEmpty(objContact.OtherPhone1))
                    sysContactsItem.OtherTelephoneNumber = objContact.OtherPhone1;

                if (!String.IsNullOrEmpty(objContact.MobileTelephoneNumber))
                    sysContactsItem.MobileTelephoneNumber = objContact.MobileTelephoneNumber;

                if (!String.IsNullOrEmpty(objContact.Custom1))
                    sysContactsItem.Custom1 = objContact.Custom1;

                if (!String.IsNullOrEmpty(objContact.Custom2))
                    sysContactsItem.Custom2 = objContact.Custom2;

                if (!String.IsNullOrEmpty(objContact.Custom3))
                    sysContactsItem.Custom3 = objContact.Custom3;

                if (!String.IsNullOrEmpty(objContact.Custom4))
                    sysContactsItem.Custom4 = objContact.Custom4;
                if (!String.IsNullOrEmpty(objContact.Interests))
                    sysContactsItem.Hobby = objContact.Interests;

                // The three addresses fill Email1 to Email3 in a fixed order: home, then work,
                // then other.
                if (!String.IsNullOrEmpty(objContact.HomeEmail))
                    sysContactsItem.Email1Address = objContact.HomeEmail;

                if (!String.IsNullOrEmpty(objContact.WorkEmail))
                    sysContactsItem.Email2Address = objContact.WorkEmail;

                if (!String.IsNullOrEmpty(objContact.OtherEmail))
                    sysContactsItem.Email3Address = objContact.OtherEmail;


                // Date1 is taken as the reminder time and parsed under the same culture rules as
                // the dates above.
                if (!String.IsNullOrEmpty(objContact.Date1) && DateTime.TryParse(objContact.Date1, out DateTime dtReminder))
                    sysContactsItem.ReminderTime = dtReminder;

                if (!String.IsNullOrEmpty(objContact.WorkWebAddress))
                    sysContactsItem.WebPage = objContact.WorkWebAddress;

                // Size is the length of the contact's source file on disk, not of the mapped data.
                // Convert.ToInt32 throws OverflowException for a file over 2,147,483,647 bytes,
                // which ends the mapping here, so the photo is then not attached.
                if (!String.IsNullOrEmpty(objContact.ContactFilePath) && File.Exists(objContact.ContactFilePath))
                {
                    FileInfo objFileInfo = new FileInfo(objContact.ContactFilePath);
                    sysContactsItem.Size = Convert.ToInt32(objFileInfo.Length);
                }

                // addUserProfilePhoto logs its own errors, so an unreadable photo file leaves the
                // contact without the attachment but still mapped.
                if (!String.IsNullOrEmpty(objContact.UserPhotoSourceFilePath) && File.Exists(objContact.UserPhotoSourceFilePath))
                {
                    addUserProfilePhoto(objContact.UserPhotoSourceFilePath, ref sysContactsItem);
                }
            }
            catch (Exception exp)
            {
                m_objLogger.Error(exp.StackTrace.ToString());
            }
        }// END : private void SysMapContactItemProp(ref ContactItem sysContactsItem, ref ContactsItem objContact)


        /// <summary>
        /// Reads the photo bytes out of a photo source file and sets them as the contact's only
        /// attachment. The file is read as a fixed layout: the four bytes at offset 4, passed
        /// through ReverseBytes, give the data length, and the data starts at offset 20. The
        /// attachment is flagged as the contact photo and always gets id "0", name "Image001" and
        /// extension ".jpeg". Errors before the attachment is added are logged with their stack
        /// trace and leave the contact's attachments as they were.
        /// </summary>
        private void addUserProfilePhoto(String p_strProfilePhotoPath, ref ContactItem p_sysContactsItem)
        {
            FileStream objFileStream = null;
            BinaryReader objBReader = null;
            byte[] b32PhotoData = null;
            Attachment objSysAttachment = null;
            int attachmentID = 0;
            String strFileName = "Image001";
            UInt32 ui32PhotoDataLen = 0;
            try
            {
                objFileStream = new FileStream(p_strProfilePhotoPath, FileMode.Open, FileAccess.Read);
                objBReader = new BinaryReader(objFileStream);
                // Reading starts at offset 4, so the first four bytes of the file are not used.
                objBReader.BaseStream.Position = 4;

                // BinaryReader.ReadUInt32 reads the four bytes little-endian, and the value goes
                // through ReverseBytes before it is used as the length.
                ui32PhotoDataLen = ReverseBytes(objBReader.ReadUInt32());

                // Skips 12 more bytes after the length field, so the data begins at offset 4 + 4 +
                // 12 = 20.
                objBReader.BaseStream.Position += 12;
                // ReadBytes returns fewer bytes than asked when the file ends early, and FileSize
                // below takes the actual count. A length above int.MaxValue turns negative in the
                // cast, so ReadBytes throws and the catch logs it.
                b32PhotoData = objBReader.ReadBytes((int)ui32PhotoDataLen);

                objSysAttachment = new Attachment();

                objSysAttachment.Attachment_ID = new AttachmentID
                    (this.m_strReaderID, this.m_strMailBoxID, p_sysContactsItem.Contact_ID.m_objFolderID.m_strFolderID, p_sysContactsItem.Contact_ID.strContactID, attachmentID.ToString(), IPMClassType.Contact);
                objSysAttachment.Attachment_ID.m_strAttachmentID = attachmentID.ToString();
                objSysAttachment.FileSize = b32PhotoData.Length;
                objSysAttachment.Hidden = false;
                objSysAttachment.FileName = strFileName;
                objSysAttachment.DisplayName = strFileName;
                objSysAttachment.AsArray = b32PhotoData;
                objSysAttachment.Extension = ".jpeg";
                objSysAttachment.AttachmentContactPhoto = true;
                if (objSysAttachment != null)
                {
                    // A new list replaces any existing Attachments, so the photo becomes the
                    // contact's only attachment.
                    p_sysContactsItem.Attachments = new ArrayList();
                    p_sysContactsItem.Attachments.Add(objSysAttachment);
                }
            }
            catch (Exception exp)
            {
                m_objLogger.Error(exp.StackTrace.ToString());
            }
            finally
            {
                // Disposing the stream closes the file, and the BinaryReader is only dropped.
                if (objFileStream != null)
                {
                    objFileStream.Dispose();
                    objFileStream = null;
                }
                if (objBReader != null)
                {
                    objBReader = null;
                }
            }

        } //END : private void addUserProfilePhoto(String p_strProfilePhotoPath, ref ContactItem p_sysContactsItem)


        private String ConvertHTML_to_PlainText(String p_strHTMLText)
        {
            String strPlainNotes = null;

            try
            {
                // Every <...> run is removed, and only &nbsp; is decoded. Other entities stay as
                // they are. On failure null is returned and logged, so Notes can end up null.
                Regex objHtmlRegex = new Regex("<[^>]+>", RegexOptions.IgnoreCase);
                // For example, "<p>Call&nbsp;<b>Ann</b></p>" becomes "Call Ann", because tags are
                // removed first and the entity is decoded next.
                strPlainNotes = objHtmlRegex.Replace(p_strHTMLText, "");

                if (strPlainNotes.Contains("&nbsp;"))
                    strPlainNotes = strPlainNotes.Replace("&nbsp;", " ");

            }
            catch (Exception exp)
            {
                m_objLogger.Error(exp.StackTrace.ToString());
            }

            return strPlainNotes;

        }//END : private String ConvertHTML_to_PlainText(String p_strHTMLText)

        /// <summary>
        /// Builds an AppointmentItem for one parsed calendar record and reports it in the same
        /// order as ProcessSingleContact: id, field mapping, scan mapping, optional filter, then
        /// the found event through raiseCalenderFoundEvent. Returns true only when that event was
        /// raised. A record rejected by the filter, or any exception, gives false, and the
        /// exception is logged.
        /// </summary>
        private bool ProcessSingleCalender(ref CalItem objEvent, uint p_EventCount, GetParams p_objGetParams)
        {
            bool blnSuccess = false;

            Dictionary<object, string> dictEventData = null;

            AppointmentItem objSysAppointmentItem = null;
            AppointmentID objAppID = null;
            bool blnFilterResult = false;


            SysReader2CommanMethods objSysReader2CommanMethods = null;
            try
            {
                objSysAppointmentItem = new AppointmentItem();
                // Items of a calendar or contact folder get an id marked as Calendar. Mail
                // folders use the constructor without a type. Any other folder type leaves
                // objAppID null.
                if (objEvent.FolderType == OLKFolderTypes.REGULAR_CALENDER_FOLDER || objEvent.FolderType == OLKFolderTypes.REGULAR_CONTACT_FOLDER)
                {
                    objAppID = new AppointmentID(this.m_strReaderID, this.m_strMailBoxID, objEvent.ParentId, objEvent.ItemId, FolderType.Calendar);
                }
                else if (objEvent.FolderType == OLKFolderTypes.REGULAR_MAIL_FOLDER)
                {
                    objAppID = new AppointmentID(this.m_strReaderID, this.m_strMailBoxID, objEvent.ParentId, objEvent.ItemId);
                }
                objSysAppointmentItem.m_objIPMClassType = IPMClassType.Appointment;
                objSysAppointmentItem.Appointment_ID = objAppID;

                // Fields are mapped before the filter runs, so the filter judges the mapped
                // appointment.
                SysMapAppointmentItemProp(ref objSysAppointmentItem, ref objEvent);

                // Same scan mapping as for contacts, keyed by objAppID under the parent folder id
                // with the record's CalFilePath as value; an equal id already present makes Add
                // throw, which the catch turns into false.
                if (this.m_blScanningIsInProgress)
                {
                    if (!m_dicMappingFlderToMail.ContainsKey(objEvent.ParentId))
                    {
                        Dictionary<object, string> objDicMapping = new Dictionary<object, string>();
                        objDicMapping.Add(objAppID, objEvent.CalFilePath);
                        m_dicMappingFlderToMail.Add(objEvent.ParentId, objDicMapping);
                    }
                    else
                    {
                        m_dicMappingFlderToMail.TryGetValue(objEvent.ParentId, out dictEventData);
                        dictEventData.Add(objAppID, objEvent.CalFilePath);
                    }
                }
                    
                // With a calendar filter, the event is reported only when it passes the filter.
                if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsCalFilter)
                {
                    objSysReader2CommanMethods = new SysReader2CommanMethods();
                    // blnFilterResult starts false and is set by applyFilter through the ref
                    // argument.
                    objSysReader2CommanMethods.applyFilter(ref blnFilterResult, p_objGetParams, objSysAppointmentItem, MailItemType.CALENDAR);
                    if (blnFilterResult && this.raiseCalenderFoundEvent(ref objSysAppointmentItem, ref objEvent, p_EventCount))
                        blnSuccess = true;
                }
                else
                {
                    if (this.raiseCalenderFoundEvent(ref objSysAppointmentItem, ref objEvent, p_EventCount))
                        blnSuccess = true;
                }


            }
            catch (Exception exp)
            {
                blnSuccess = false;
                m_objLogger.Error(exp.Message);
                m_objLogger.Error(exp.StackTrace.ToString());
            }
            finally
            {
                if (objSysAppointmentItem != null)
                    objSysAppointmentItem = null;
                if (objAppID != null)
                    objAppID = null;
            }
            return blnSuccess;
        }// END : private bool ProcessSingleCalender(ref CalItem objEvent, uint p_EventCount, GetParams p_objGetParams)

        /// <summary>
        /// Uses the same folder handling as raiseContactFoundEvent, with Calendar as the folder
        /// type. A known parent gives the item a mailbox-rooted FolderPath and, while scanning, a
        /// best-effort item count. An unknown parent becomes a numbered recovered folder, announced
        /// through eGetFolder before eventCalendarFound fires. The appointment id keeps the folder
        /// type it was built with.
        /// </summary>
        private bool raiseCalenderFoundEvent(ref AppointmentItem p_sysAppointmentItem, ref CalItem p_objEvent, uint p_EventCount)
        {
            bool Success = false;
            try
            {
                //if Event Found with Parent Folder ID exist in Folder Hash table  
                if (this.m_objHshTable.ContainsKey(p_objEvent.ParentId))
                {
                    p_sysAppointmentItem.FolderPath = "\\" + m_strMailBoxName +
                        getFolderPath(ref m_objHshTable, p_objEvent.ParentId) + "\\";
                    if (this.m_blScanningIsInProgress)
                    {
                        try
                        {
                            Folder objFolder = (Folder)m_objOlkFolders[p_objEvent.ParentId];
                            objFolder.FolderItemCount++;
                            m_objOlkFolders[p_objEvent.ParentId] = objFolder;

                        }
                        catch
                        {
                        }
                    }
                }
                else//Event Not Found with Same Parent Folder ID so adding Folder to Hash Table
                {
                    // The counter is shared with contacts, so a calendar folder recovered after a
                    // contact's "Recovered Folder(1)" becomes "Recovered Folder(2)".
                    ++this.f_RecoveredFolderCnt;
                    FolderObj objFolderObj = new FolderObj();
                    objFolderObj.FolderId = p_objEvent.ParentId;
                    objFolderObj.ParentFolderId = this.m_strMailBoxID;
                    objFolderObj.strFolderName = "Recovered Folder(" + f_RecoveredFolderCnt + ")";
                    objFolderObj.FolderType = Convert.ToString(FolderType.Calendar);
                    // Registered before getFolderPath so the path lookup can find it, and later
                    // events of this parent then take the known-folder branch.
                    this.m_objHshTable[objFolderObj.FolderId] = objFolderObj;

                    Folder objFolder = new Folder(new FolderID(this.m_strReaderID, this.m_strMailBoxID, objFolderObj.FolderId), this.m_strMailBoxName, this.m_strMailBoxID, objFolderObj.strFolderName);
                    objFolder.m_folderPath = this.getFolderPath(ref this.m_objHshTable, objFolderObj.FolderId);
                    objFolder.m_FolderType = FolderType.Calendar;
                    objFolder.FolderItemCount = 1;
                    objFolder.m_folderPath = "\\" + this.m_strMailBoxName + objFolder.m_folderPath + "\\";
                    this.m_objOlkFolders[objFolder.m_objFolderID.m_strFolderID] = objFolder;
                    eGetFolder?.Invoke(objFolder);
                }
                eventCalendarFound?.Invoke(p_sysAppointmentItem);

                Success = true;
            }
            catch (Exception exp)
            {
                Success = false;
                m_objLogger.Error(exp.Message);
                m_objLogger.Error(exp.StackTrace.ToString());
            }

            return Success;
        }//END : private bool raiseCalenderFoundEvent(ref AppointmentItem p_sysAppointmentItem, ref CalItem p_objEvent, uint p_EventCount)


        /// <summary>
        /// Fills a calendar record from the last row of f_objDataTable, matching columns by exact
        /// name. Columns whose value is DBNull or an empty string are skipped, so the record keeps
        /// what it had, and names not listed in the switch are ignored. Each column is read inside
        /// its own try, so one bad value skips only that field. An empty table makes Rows[Count -
        /// 1] throw, which the outer catch logs, leaving the record unchanged.
        /// </summary>
        private void readDataTableForEvent(DataTable f_objDataTable, ref CalItem objEvent)
        {
            try
            {
                // Only the last row is read, so earlier rows of a multi-row table have no effect.
                DataRow objRow = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];

                foreach (DataColumn obj in objRow.Table.Columns)
                {
                    try
                    {
                        // The emptiness test goes through ToString, so a non-string cell is
                        // skipped only when it formats as an empty string.
                        if (objRow[obj.ColumnName] == System.DBNull.Value ||
                            objRow[obj.ColumnName].ToString() == null || objRow[obj.ColumnName].ToString() == String.Empty)
                        {
                            continue;
                        }
                        String strMappingCol = obj.ColumnName;

                        switch (strMappingCol)
                        {
                            case "ResponseStatus":
                                objEvent.ResponseStatus = objRow[obj.ColumnName].ToString();
                                break;
                            case "Organizer":
                                objEvent.Organizer = objRow[obj.ColumnName].ToString();
                                break;
                            case "TimeZone":
                                objEvent.TimeZone = objRow[obj.ColumnName].ToString();
                                break;
                            case "ReminderTime":
                                objEvent.ReminderTime = objRow[obj.ColumnName].ToString();
                                break;
                            case "StartDateTime":
                                // The date columns are unboxed directly, so the cell must hold a
                                // DateTime. A date stored as text throws InvalidCastException,
                                // which the inner catch logs, and the field stays as it was.
                                objEvent.StartDateTime = (DateTime)objRow[obj.ColumnName];
                                break;
                            case "EndDateTime":
                                objEvent.EndDateTime = (DateTime)objRow[obj.ColumnName];
                                break;
                            case "LastModificationTime":
                                objEvent.LastModificationTime = (DateTime)objRow[obj.ColumnName];
                                break;
                            case "CreationTime":
                                objEvent.CreationTime = (DateTime)objRow[obj.ColumnName];
                                break;
                            case "RecurrenceObject":
                                // The recurrence value is kept as the raw cell object, with no
                                // conversion.
                                objEvent.RecurrenceObject = objRow[obj.ColumnName];
                                break;
                            case "Status":
                                objEvent.Status = objRow[obj.ColumnName].ToString();
                                break;
                            case "Categories":
                                objEvent.Categories = objRow[obj.ColumnName].ToString();
                                break;
                            case "Duration":
                                objEvent.Duration = objRow[obj.ColumnName].ToString();
                                break;
                            case "IsRecurring":
                                objEvent.IsRecurring = objRow[obj.ColumnName].ToString();
                                break;
                            case "IsPrivate":
                                // IsPrivate and ReminderSet also need a stored bool, so the text
                                // "True" fails the cast. IsRecurring and AllDayEvent, by contrast,
                                // are taken as text.
                                objEvent.IsPrivate = (bool)objRow[obj.ColumnName];
                                break;
                            case "ReminderSet":
                                objEvent.ReminderSet = (bool)objRow[obj.ColumnName];
                                break;
                            case "Subject":
                                objEvent.Subject = objRow[obj.ColumnName].ToString();
                                break;
                            case "AttachmentFilePath":
                                objEvent.AttachmentFilePath = objRow[obj.ColumnName].ToString();
                                break;
                            case "Location":
                                objEvent.Location = objRow[obj.ColumnName].ToString();
                                break;
                            case "To":
                                objEvent.To = objRow[obj.ColumnName].ToString();
                                break;
                            case "From":
                                objEvent.From = objRow[obj.ColumnName].ToString();
                                break;
                            case "Body":
                                objEvent.Body = objRow[obj.ColumnName].ToString();
                                break;
                            // ProcessSingleCalender builds the AppointmentID and the folder
                            // lookups from ItemId and ParentId, so a row without these columns
                            // leaves the record's earlier values in place.
                            case "ItemId":
                                objEvent.ItemId = objRow[obj.ColumnName].ToString();
                                break;
                            case "AllDayEvent":
                                objEvent.AllDayEvent = objRow[obj.ColumnName].ToString();
                                break;
                            case "ParentId":
                                objEvent.ParentId = objRow[obj.ColumnName].ToString();
                                break;
                        }
                    }
                    catch (Exception exe)
                    {
                        m_objLogger.Error(exe.Message);
                        m_objLogger.Error(exe.StackTrace.ToString());
                    }

                }
            }
            catch (Exception exp)
            {
                m_objLogger.Error(exp.Message);
                m_objLogger.Error(exp.StackTrace.ToString());
            }
        }//END : private void readDataTableForEvent(DataTable f_objDataTable, ref CalItem objEvent)

    }
}
