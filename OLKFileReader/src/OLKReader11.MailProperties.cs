/*
 * Maps an email item parsed from olk14 store files into a unified Mail object, covering sender,
 * delegate, recipients, body format, flags, attachments and size. When a message source file
 * exists, it is written out as an EML and a Chilkat parse then overwrites the richer fields.
 * Attachment and message-source side files are found either by bucketing their numbers into
 * thousand-sized folders on disk or, when m_dicAllOlkFilePaths has entries, through the dictionary
 * helpers; Search locates the marker that separates each side file's header from its payload.
 * Separately, readAllFolders walks the store's directory tree into m_objHshTable and raises folder
 * events parent-first, sharing lstWaitingFolders and lstraisedFolders across its passes.
 * Exceptions are caught inside each method and are either logged through m_objLogger or ignored,
 * so a failure leaves the Mail partly filled instead of propagating.
 */
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using TimeZoneConverter;


namespace OLKFileReader
{
    public partial class OLKReader11 : IOLKReader
    {
        #region METHODS
        private string ExtractEmail(string p_strEmailAddress)
        {
            try
            {
                if (p_strEmailAddress.Contains('<') && p_strEmailAddress.Contains('>'))
                {
                    int start = p_strEmailAddress.IndexOf('<') + 1;
                    int end = p_strEmailAddress.IndexOf('>');
                    // When '>' comes before '<', as in "a>b<c", start is not below end and the
                    // input is returned as it is.
                    if (start < end)
                        p_strEmailAddress = p_strEmailAddress.Substring(start, end - start);
                }
            }
            catch (Exception e)
            { }
            return p_strEmailAddress;
        }
        /// <summary>
        /// Function to map EmailItem object from OlkFileReader to TORTEZA.SysMessagingItems.Mail object in unification.
        /// </summary>
        /// <param name="sysEmail">TORTEZA.SysMessagingItems.Mail object.</param>
        /// <param name="f_objEmailItem">Object of EmailItem class of OlkFileReader.</param>
        /// <remarks></remarks>
        private void SysMapEmailProperties(ref Mail sysEmail, ref EmailItem f_objEmailItem)
        {
            // Running total of the kept attachments' byte sizes; it is added to the body length to
            // give sysEmail.Size.
            int intEmailSize = 0;
            string strOlkUserEmailAddress = string.Empty;
            // Declared outside the attachment loop so that its final value, the attachment count,
            // can be reused to number the calendar invitation further down.
            int i = 0;

            try
            {
                sysEmail.m_objIPMClassType = IPMClassType.Email;
                sysEmail.Subject = f_objEmailItem.Subject;
                sysEmail.ConversationTopic = f_objEmailItem.ConversationTopic;
                string[] strFrom = null;
                if (!string.IsNullOrEmpty(f_objEmailItem.From))
                {
                    if (f_objEmailItem.From.Contains('<'))
                    {
                        strFrom = f_objEmailItem.From.Split('<');
                        if (!string.IsNullOrEmpty(strFrom[0]))
                            sysEmail.SenderName = strFrom[0];
                        // With more than one '<' the split yields over two parts, and no sender
                        // address is set from this branch.
                        if (strFrom.Length == 2 && !string.IsNullOrEmpty(strFrom[1]))
                        {
                            sysEmail.SenderEmailAddress = strFrom[1].Replace(">", "");
                            sysEmail.SenderEmailAddress = sysEmail.SenderEmailAddress.TrimEnd(';');
                        }
                    }
                    else if (!string.IsNullOrEmpty(f_objEmailItem.From))
                    {
                        // Without '<', the whole From value is taken as the address, with only
                        // trailing semicolons removed.
                        sysEmail.SenderEmailAddress = f_objEmailItem.From.TrimEnd(';');
                    }
                }
                // Delegate mapping has its own handler, so a failure here does not stop the
                // recipient, body and attachment mapping that follows.
                try
                {
                    // strOlkUserEmailAddress stays empty when there is no sent-on-behalf value,
                    // which sends control to the else branch and then skips it because of the
                    // emptiness check there.
                    if (!string.IsNullOrEmpty(f_objEmailItem.SentOnBehalfOfEmailAddress))
                        strOlkUserEmailAddress = ExtractEmail(f_objEmailItem.SentOnBehalfOfEmailAddress);
                    // When the delegate address is the sender's own address,
                    // SentOnBehalfOfEmailAddress is left unset and only a differing display name
                    // is copied.
                    if (!string.IsNullOrEmpty(sysEmail.SenderEmailAddress) && sysEmail.SenderEmailAddress.Equals(strOlkUserEmailAddress))
                    {
                        // Build version 5.3 changes. If SenderEmailAddress = SentOnBehalfOfEmailAddress then also allow user defined name to be updated for SentOnBehalfOfName and keep email id intact as it is in correct format.
                        string[] SentOnBehalfBy = null;
                        if (!string.IsNullOrEmpty(strOlkUserEmailAddress))
                        {
                            if (f_objEmailItem.SentOnBehalfOfEmailAddress.Contains('<'))
                            {
                                SentOnBehalfBy = f_objEmailItem.SentOnBehalfOfEmailAddress.Split('<');
                                if (!string.IsNullOrEmpty(SentOnBehalfBy[0]) && !SentOnBehalfBy[0].Equals(sysEmail.SenderName))
                                    sysEmail.SentOnBehalfOfName = SentOnBehalfBy[0];
                            }                            
                        }
                    }
                    else
                    {
                        string[] SentOnBehalfBy = null;
                        if (!string.IsNullOrEmpty(strOlkUserEmailAddress))
                        {
                            // When the value contains '<', the name and the address are split out
                            // the same way as From. Without '<', the raw value is stored as the
                            // address without trimming.
                            if (f_objEmailItem.SentOnBehalfOfEmailAddress.Contains('<'))
                            {
                                SentOnBehalfBy = f_objEmailItem.SentOnBehalfOfEmailAddress.Split('<');
                                if (!string.IsNullOrEmpty(SentOnBehalfBy[0]))
                                    sysEmail.SentOnBehalfOfName = SentOnBehalfBy[0];
                                if (SentOnBehalfBy.Length == 2 && !string.IsNullOrEmpty(SentOnBehalfBy[1]))
                                {
                                    sysEmail.SentOnBehalfOfEmailAddress = SentOnBehalfBy[1].Replace(">", "");
                                    sysEmail.SentOnBehalfOfEmailAddress = sysEmail.SentOnBehalfOfEmailAddress.TrimEnd(';');
                                }
                            }
                            else
                                sysEmail.SentOnBehalfOfEmailAddress = f_objEmailItem.SentOnBehalfOfEmailAddress;
                        }
                    }
                }
                catch (Exception ex)
                {
                }

                if (f_objEmailItem.To != null)
                {
                    sysEmail.To = f_objEmailItem.To.Replace("<", " <");
                    sysEmail.To = sysEmail.To.TrimEnd(';');

                }
                if (f_objEmailItem.CC != null)
                {
                    sysEmail.CC = f_objEmailItem.CC.Replace("<", " <");
                    sysEmail.CC = sysEmail.CC.TrimEnd(';');
                }
                if (f_objEmailItem.Bcc != null)
                {
                    sysEmail.BCC = f_objEmailItem.Bcc.Replace("<", " <");
                    sysEmail.BCC = sysEmail.BCC.TrimEnd(';');
                }
                sysEmail.UnRead = f_objEmailItem.Unread;
                if (!string.IsNullOrEmpty(f_objEmailItem.Categories))
                    sysEmail.Categories = f_objEmailItem.Categories.TrimEnd(';');

                // The format is guessed from content without regard to case. "{\rtf" means RTF.
                // Otherwise the word HTML or a closing font, div or span tag means HTML, and
                // anything else, including a null or empty body, is stored as plain text.
                if (!string.IsNullOrEmpty(f_objEmailItem.Body) && f_objEmailItem.Body.ToUpper().Contains("{\\RTF"))
                {
                    sysEmail.BodyFormat = BodyFormat.RTF;
                    sysEmail.RTFBody = f_objEmailItem.Body;
                }
                else if (!string.IsNullOrEmpty(f_objEmailItem.Body) && (f_objEmailItem.Body.ToUpper().Contains("HTML") || f_objEmailItem.Body.ToUpper().Contains("</FONT>") || f_objEmailItem.Body.ToUpper().Contains("</DIV>") || f_objEmailItem.Body.ToUpper().Contains("</SPAN>")))
                {
                    sysEmail.BodyFormat = BodyFormat.HTML;
                    sysEmail.HTMLBody = f_objEmailItem.Body;
                }
                else
                {
                    sysEmail.BodyFormat = BodyFormat.Plain;
                    sysEmail.Body = f_objEmailItem.Body;
                }

                // Only codes "4" (High) and "2" (Low) are mapped. Any other value leaves the
                // Mail's existing importance unchanged.
                if (!string.IsNullOrEmpty(f_objEmailItem.Importance))
                {
                    switch (f_objEmailItem.Importance)
                    {
                        case "4":
                            sysEmail.Importance = Importance.High; break;
                        case "2":
                            sysEmail.Importance = Importance.Low; break;
                    }
                }
                sysEmail.ReceivedDateTime = f_objEmailItem.ReceivedTime;
                sysEmail.SentOn = f_objEmailItem.SentTime;
                sysEmail.LastModificationTime = f_objEmailItem.LastModificationTime;
                // The reminder time is copied only when a reminder is set, while the flag dates
                // below are copied unconditionally.
                if (f_objEmailItem.ReminderSet)
                    sysEmail.ReminderTime = f_objEmailItem.ReminderTime;
                sysEmail.FlagCompleted = f_objEmailItem.CompletedTime;
                sysEmail.FlagStartBy = f_objEmailItem.FlagStartBy;
                sysEmail.FlagDueBy = f_objEmailItem.FlagDueBy;

                // Any non-minimum flag date or a set reminder marks the mail for follow-up. A
                // completion time makes the status complete; otherwise the mail is only marked.
                if (f_objEmailItem.FlagStartBy > DateTime.MinValue || f_objEmailItem.FlagDueBy > DateTime.MinValue || f_objEmailItem.CompletedTime > DateTime.MinValue || f_objEmailItem.ReminderSet)
                {
                    sysEmail.FlagRequest = "Follow up";
                    if (f_objEmailItem.CompletedTime > DateTime.MinValue)
                        sysEmail.FlagStatus = OlFlagStatus.olFlagComplete;
                    else
                        sysEmail.FlagStatus = OlFlagStatus.olFlagMarked;
                }
                sysEmail.ReminderSet = f_objEmailItem.ReminderSet;
                sysEmail.InternetMessageID = f_objEmailItem.MessageId;
                sysEmail.TransportMessageHeader = f_objEmailItem.HeaderInfo;

                // The count drives the loop, and names and side-file numbers are matched to it by
                // position. A count that does not parse as an integer throws to the outer handler,
                // which logs it and skips every later step.
                if (!string.IsNullOrEmpty(f_objEmailItem.AttachmentCount))
                {
                    string[] saAttachmentName = null, saAttachmentSourcePath = null;
                    int iAttachmentCount = Int32.Parse(f_objEmailItem.AttachmentCount);
                    if (!string.IsNullOrEmpty(f_objEmailItem.AttachmentName))
                        saAttachmentName = f_objEmailItem.AttachmentName.TrimStart(';').Split(';');
                    if (!string.IsNullOrEmpty(f_objEmailItem.AttachmentSourceFileNo))
                        saAttachmentSourcePath = f_objEmailItem.AttachmentSourceFileNo.TrimStart(';').Split(';');

                    // This replaces any existing list, and the capacity is only a size hint.
                    sysEmail.Attachments = new ArrayList(iAttachmentCount);
                    for (i = 0; i < iAttachmentCount; i++)
                    {
                        Attachment objAttachment = new Attachment();

                        try
                        {
                            if (saAttachmentName != null)
                            {
                                objAttachment.FileName = saAttachmentName[i];
                                objAttachment.DisplayName = saAttachmentName[i];
                                string strExtension = saAttachmentName[i];
                                // The extension keeps its dot and is taken from the last dot, so
                                // "report.v2.pdf" gives ".pdf". Names without a dot leave
                                // Extension unset.
                                if (strExtension.Contains('.'))
                                {
                                    strExtension = strExtension.Remove(0, strExtension.LastIndexOf('.'));
                                    objAttachment.Extension = strExtension;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        // The attachment id is the zero-based position of the attachment within
                        // this mail, combined with the reader, mailbox, folder and mail ids.
                        AttachmentID ID = new AttachmentID(m_strReaderID, m_strMailBoxID, sysEmail.m_objMailID.m_objFolderID.m_strFolderID, sysEmail.m_objMailID.m_strMailID, i.ToString());
                        ID.m_strAttachmentID = i.ToString();
                        objAttachment.Attachment_ID = ID;
                        // An attachment is added to the list only when its side file is found and
                        // exists on disk. Without side-file numbers, no attachment from this loop
                        // is kept.
                        if (saAttachmentSourcePath != null)
                        {
                            objAttachment.PathName = saAttachmentSourcePath[i];
                            objAttachment.SourceFileName = "";
                            // With no preloaded path dictionary, the file is found by scanning the
                            // numbered folders on disk. Otherwise the dictionary lookup is used.
                            if (m_dicAllOlkFilePaths.Count == 0)
                                objAttachment.SourceFileName = getAttachmentSourceFilePath(f_objEmailItem.olkFilePath, objAttachment.PathName);
                            else
                                objAttachment.SourceFileName = getAttachmentSourceFilePathFromDictionary(f_objEmailItem.olkFilePath, objAttachment.PathName);
                            if (!string.IsNullOrEmpty(objAttachment.SourceFileName) && File.Exists(objAttachment.SourceFileName))
                            {
                                byte[] data = null;
                                byte[] btSideFile = File.ReadAllBytes(objAttachment.SourceFileName);
                                // The marker position splits the side file into a text header and
                                // the payload. A result of -1 means the marker is absent.
                                int iPatternIndex = Search(btSideFile, btPattern);
                                // A marker at index 0 or a missing marker gives an empty header,
                                // so the base64 test fails and control falls through to the fixed
                                // 40-byte case.
                                byte[] btHeader = new byte[iPatternIndex > 0 ? iPatternIndex : 0];
                                Array.Copy(btSideFile, 0, btHeader, 0, btHeader.Length);
                                string strText = System.Text.Encoding.UTF8.GetString(btHeader, 0, btHeader.Length);

                                // For a base64 header, everything from two bytes past the marker
                                // start to the end of the file is decoded as UTF-8 text and then
                                // as base64. Invalid base64 throws to the outer handler.
                                if (strText.Contains("Content-transfer-encoding: base64"))
                                {
                                    strText = null;
                                    iPatternIndex = iPatternIndex + 2;
                                    strText = System.Text.Encoding.UTF8.GetString(btSideFile, iPatternIndex, btSideFile.Length - iPatternIndex);
                                    data = Convert.FromBase64String(strText);
                                    strText = null;
                                    objAttachment.AsArray = data;
                                    objAttachment.FileSize = data.Length;
                                }
                                else if (iPatternIndex >= 1)
                                {
                                    // The raw payload starts two bytes after the marker start. For
                                    // a 100-byte file with the marker at 30, the content is bytes
                                    // 32 to 99, which is 68 bytes.
                                    iPatternIndex += 2;
                                    byte[] btContent = new byte[btSideFile.Length - iPatternIndex];
                                    Array.Copy(btSideFile, iPatternIndex, btContent, 0, btSideFile.Length - iPatternIndex);
                                    objAttachment.AsArray = btContent;
                                    objAttachment.FileSize = btContent.Length;
                                    btContent = null;
                                }
                                else
                                {
                                    // When the pattern is not found, a fixed 40-byte header is
                                    // assumed and dropped. A file shorter than 40 bytes leaves no
                                    // content.
                                    byte[] btContent = new byte[Math.Max(btSideFile.Length - 40, 0)];
                                    Array.Copy(btSideFile, btSideFile.Length - btContent.Length, btContent, 0, btContent.Length);
                                    objAttachment.AsArray = btContent;
                                    objAttachment.FileSize = btContent.Length;
                                    btContent = null;

                                }

                                btSideFile = null;
                                data = null;
                                btHeader = null;

                                // Embedded messages are recognised by the ".eml" extension only,
                                // compared in lower case.
                                if (!string.IsNullOrEmpty(objAttachment.Extension))
                                    if (objAttachment.Extension.ToLower() == ".eml")
                                    {
                                        objAttachment.IsEmbeded = true;
                                        // A fresh GUID name keeps parallel or repeated embedded
                                        // messages from overwriting each other in the destination
                                        // folder.
                                        string strEmlPath = m_strDestFolderPath + Path.DirectorySeparatorChar +Guid.NewGuid().ToString()+".eml";
                                        // 52428800 bytes is 50 × 1024 × 1024. Larger embedded
                                        // messages are still marked embedded but are not parsed.
                                        if(objAttachment.FileSize < 52428800) //limiting attachment size to 50MB
                                        {
                                            File.WriteAllBytes(strEmlPath, objAttachment.AsArray);
                                            TORTEZA.MessagingHelper.MailManipulator manipulate = new TORTEZA.MessagingHelper.MailManipulator();
                                            // The temporary file exists only so the manipulator
                                            // can parse it from a path. It is deleted afterwards
                                            // whether or not a Mail was produced.
                                            manipulate.MailHeaderPropertiesMappingUsingChilkat(strEmlPath, m_strDestFolderPath, m_strDestFolderPath);
                                            if (manipulate.m_objMail != null)
                                                objAttachment.EmbeddedMessage = manipulate.m_objMail;

                                            if (File.Exists(strEmlPath))
                                                File.Delete(strEmlPath);
                                        }
                                    }
                                // Attachments of 50 MB or more are dropped from the list and not
                                // counted in the mail size.
                                if (objAttachment.FileSize < 52428800)
                                {
                                    intEmailSize += objAttachment.FileSize;
                                    sysEmail.Attachments.Add(objAttachment);
                                }
                            }
                        }
                    }
                }
                byte[] btBody = null;
                if (!string.IsNullOrEmpty(f_objEmailItem.Body))
                {
                    btBody = System.Text.Encoding.UTF8.GetBytes(f_objEmailItem.Body);
                    // Size is the UTF-8 byte length of the body plus the kept attachments. For
                    // example, "héllo" gives 6 bytes, and with a 1000-byte attachment the size is
                    // 1006.
                    sysEmail.Size = btBody.Length + intEmailSize;
                }
                else
                    sysEmail.Size = intEmailSize + 1;

                if (!string.IsNullOrEmpty(f_objEmailItem.MessageSourceFileName))
                {
                    string strMessageSourceFilePath = "";
                    // As with attachments, the source file is found on disk when no dictionary is
                    // loaded, and through the dictionary otherwise.
                    if (m_dicAllOlkFilePaths.Count == 0)
                        strMessageSourceFilePath = getMessageSourceFilePath(f_objEmailItem.MessageSourceFileName, f_objEmailItem.olkFilePath);
                    else
                        strMessageSourceFilePath = getMessageSourceFilePathFromDictionary(f_objEmailItem.MessageSourceFileName, f_objEmailItem.olkFilePath);
                    if (!string.IsNullOrEmpty(strMessageSourceFilePath) && File.Exists(strMessageSourceFilePath))
                    {
                        byte[] btSource = File.ReadAllBytes(strMessageSourceFilePath);
                        // The first 20 bytes of the source file are dropped as a header, and the
                        // rest is written out as the EML. A file shorter than 20 bytes throws to
                        // the outer handler.
                        byte[] btEml = new byte[btSource.Length - 20];
                        Array.Copy(btSource, 20, btEml, 0, btSource.Length - 20);
                        // ItemId must parse as an unsigned 32-bit number; it feeds the generic EML
                        // file name together with the mail id.
                        uint uiItemId = UInt32.Parse(f_objEmailItem.ItemId);
                        string strEMLName = getGenericEMLName(sysEmail.m_objMailID, uiItemId);
                        string strEMLPath = System.IO.Path.Combine(m_strDestFolderPath, strEMLName);

                        File.WriteAllBytes(strEMLPath, btEml);
                        sysEmail.m_strEMLFilePath = strEMLPath;
                        // The EML parse runs after the olk14 mapping, so any field it finds
                        // replaces the value set above, including the attachment list.
                        ConvertEmlToMailObj(ref sysEmail, strEMLPath);
                    }
                }
                btBody = null;
                try
                {
                    // The invitation is added after the EML conversion, so it survives even when
                    // that conversion replaces the attachment list.
                    if (!string.IsNullOrEmpty(f_objEmailItem.CalAttachment))
                    {
                        // After the attachment loop, i equals the attachment count, so with 3
                        // attachments the invitation gets id 4. With no attachment count it gets
                        // id 1.
                        i++;
                        string strAttachmentName = "Invitation.ics";
                        string strAttachmentPath = System.IO.Path.Combine(m_strDestFolderPath, strAttachmentName);
                        Attachment objAttachment = new Attachment();
                        AttachmentID ID = new AttachmentID(m_strReaderID, m_strMailBoxID, sysEmail.m_objMailID.m_objFolderID.m_strFolderID, sysEmail.m_objMailID.m_strMailID, i.ToString());
                        ID.m_strAttachmentID = i.ToString();
                        objAttachment.Attachment_ID = ID;
                        objAttachment.FileName = "Invitation.ics";
                        objAttachment.DisplayName = "Invitation.ics";

                        // ASCII encoding turns any non-ASCII character of the calendar text into
                        // '?'.
                        byte[] btInvitation = System.Text.Encoding.ASCII.GetBytes(f_objEmailItem.CalAttachment);
                        objAttachment.AsArray = btInvitation;
                        // The temporary .ics file is deleted right after it is written, while the
                        // bytes stay in AsArray. Failures in this block are ignored.
                        File.WriteAllBytes(strAttachmentPath, btInvitation);
                        sysEmail.Attachments.Add(objAttachment);
                        if (System.IO.File.Exists(strAttachmentPath))
                            System.IO.File.Delete(strAttachmentPath);
                    }
                }
                catch
                {
                }
            }
            catch (Exception e)
            {
                // Any exception from the mapping ends it at that point, so fields after the
                // failing step keep their previous values.
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Returns the first index where pattern occurs in src, or -1. For src {1,2,3,2,3} and
        /// pattern {2,3}, it returns 1.
        /// </summary>
        int Search(byte[] src, byte[] pattern)
        {
            // Last start index that still leaves room for the whole pattern. A pattern longer than
            // src makes this zero or negative, and the loop returns -1.
            int maxFirstCharSlot = src.Length - pattern.Length + 1;
            for (int i = 0; i < maxFirstCharSlot; i++)
            {
                if (src[i] != pattern[0]) // compare only first byte
                    continue;

                // found a match on first byte, now try to match rest of the pattern
                int j = pattern.Length - 1;
                // The remaining bytes are compared from the end of the pattern back to index 1.
                // Index 0 was checked above, so reaching j == 0 means a full match.
                while (j >= 1 && src[i + j] == pattern[j])
                    j--;
                // A one-byte pattern starts with j at 0, so any first-byte hit matches at once.
                if (j == 0) return i;
            }
            return -1;
        }
        /// <summary>
        /// Loads an EML with Chilkat and overwrites parts of the Mail with what it finds. Fields
        /// whose EML count or value is empty keep their old values.
        /// </summary>
        private void ConvertEmlToMailObj(ref Mail p_emailItem, string f_strEmlPath)
        {
            int i = 0;
            int count = 0;
            try
            {
                Chilkat.Email oChilkatEML = new Chilkat.Email();
                // If the EML cannot be loaded, the Mail is left exactly as it was.
                if (oChilkatEML.LoadEml(f_strEmlPath))
                {
                    //retrieving and mapping attachment items of mail.
                    count = oChilkatEML.NumAttachments;
                    // The attachment list is replaced only when the EML has attachments. Otherwise
                    // the olk14 list built earlier stays.
                    if (count > 0)
                    {
                        p_emailItem.Attachments = new System.Collections.ArrayList();
                        for (i = 0; i < count; i++)
                        {
                            Attachment objAttachment = new Attachment();
                            objAttachment.FileName = oChilkatEML.GetAttachmentFilename(i);
                            try
                            {
                                if (!string.IsNullOrEmpty(objAttachment.FileName))
                                    objAttachment.Extension = Path.GetExtension(objAttachment.FileName);
                            }
                            catch (Exception)
                            {
                            }
                            // AsArray can be null, in which case FileSize is left at its default.
                            objAttachment.AsArray = oChilkatEML.GetAttachmentData(i);// bug 30322
                            if (objAttachment.AsArray != null)
                                objAttachment.FileSize = objAttachment.AsArray.Length;
                            objAttachment.ContentID = oChilkatEML.GetAttachmentContentID(i);

                            if (objAttachment != null)
                            {
                                bool blSkip = false;
                                // An entry with no data, no name, no extension, zero size and no
                                // embedded mark is skipped. Its index is still used up, so kept
                                // attachment ids can have gaps.
                                if (objAttachment.AsArray == null && string.IsNullOrEmpty(objAttachment.FileName) && string.IsNullOrEmpty(objAttachment.Extension) && objAttachment.FileSize == 0 && !objAttachment.IsEmbeded)
                                    blSkip = true;
                                {
                                    if (!blSkip)
                                    {
                                        // The attachment id is the EML attachment index, which
                                        // restarts at 0 regardless of the olk14 numbering.
                                        objAttachment.Attachment_ID = new AttachmentID(m_strReaderID, m_strMailBoxID, p_emailItem.m_objMailID.m_objFolderID.m_strFolderID, p_emailItem.m_objMailID.m_strMailID, i.ToString());
                                        p_emailItem.Attachments.Add(objAttachment);
                                    }
                                }

                            }
                            else
                                m_objLogger.Info("Attachment object null");
                        }

                    }

                    //retrieving and mapping BCC of mail.
                    count = oChilkatEML.NumBcc;

                    if (count > 0)
                    {
                        p_emailItem.BCC = null;
                        for (i = 0; i < count; i++)
                        {
                            p_emailItem.BCC += oChilkatEML.GetBcc(i) + ";";
                        }
                        if (!string.IsNullOrEmpty(p_emailItem.BCC))
                            p_emailItem.BCC = p_emailItem.BCC.TrimEnd(';');
                    }

                    //retrieving and mapping CC of mail.
                    count = oChilkatEML.NumCC;

                    if (count > 0)
                    {
                        // Same joining as BCC: the old CC is discarded only when the EML has at
                        // least one CC.
                        p_emailItem.CC = null;
                        for (i = 0; i < count; i++)
                        {
                            p_emailItem.CC += oChilkatEML.GetCC(i) + ";";
                        }
                        if (!string.IsNullOrEmpty(p_emailItem.CC))
                            p_emailItem.CC = p_emailItem.CC.TrimEnd(';');
                    }

                    //retrieving and mapping "TO" of mail.
                    count = oChilkatEML.NumTo;

                    if (count > 0)
                    {
                        // Same joining for To; an EML without To recipients keeps the olk14 value.
                        p_emailItem.To = null;
                        for (i = 0; i < count; i++)
                        {
                            p_emailItem.To += oChilkatEML.GetTo(i) + ";";
                        }
                        if (!string.IsNullOrEmpty(p_emailItem.To))
                            p_emailItem.To = p_emailItem.To.TrimEnd(';');
                    }

                    //retrieving and mapping sender of mail.
                    if (!string.IsNullOrEmpty(oChilkatEML.From))
                    {
                        // Sender address and name are replaced together, and only when the EML has
                        // a From header.
                        p_emailItem.SenderEmailAddress = oChilkatEML.FromAddress;
                        p_emailItem.SenderName = oChilkatEML.FromName;
                    }

                    //retrieving and mapping Subject of mail.
                    if (!string.IsNullOrEmpty(oChilkatEML.Subject))
                        p_emailItem.Subject = oChilkatEML.Subject.Replace('\0', ' ');

                    // NUL characters in the subject are replaced by spaces above. A failing Size
                    // read is ignored, so the olk14-derived size stays.
                    try
                    {
                        p_emailItem.Size = oChilkatEML.Size;
                    }
                    catch (Exception ex)
                    {
                    }

                    // Plain text is set first. An HTML body found next overrides it and nulls
                    // Body, so HTML wins when both exist.
                    if (oChilkatEML.HasPlainTextBody())
                    {
                        p_emailItem.Body = oChilkatEML.GetPlainTextBody();
                        p_emailItem.BodyFormat = BodyFormat.Plain;
                    }
                    if (oChilkatEML.HasHtmlBody())
                    {
                        string strBody = oChilkatEML.GetHtmlBody();
                        if (!string.IsNullOrEmpty(strBody))
                        {
                            // The "<html>" tags are checked case-sensitively, so a body that has
                            // "<HTML>" still gets a lower-case wrapper added.
                            if (!strBody.Contains("<html>"))
                                strBody = "<html>" + strBody;
                            if (!strBody.Contains("</html>"))
                                strBody += "</html>";
                            p_emailItem.ByteArrHtmlBody = new System.Text.UTF8Encoding().GetBytes(strBody);
                            if (p_emailItem.ByteArrHtmlBody != null && p_emailItem.ByteArrHtmlBody.Length > 0)
                            {
                                p_emailItem.BodyFormat = BodyFormat.HTML;
                                p_emailItem.HTMLBody = strBody;
                                // Body is cleared so that only HTMLBody carries the text once the
                                // format is HTML.
                                p_emailItem.Body = null;
                            }
                        }
                    }

                    //retrieving and filling header information of email.
                    if (!string.IsNullOrEmpty(oChilkatEML.Header))
                        p_emailItem.TransportMessageHeader = oChilkatEML.Header;
                }

            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Finds the side file for an attachment number. Files are grouped in folders of 1000
        /// numbers named by thousands, e.g. 2345 lies in 2000..2999 and so in "2K", 12345 in "12K",
        /// and 0..999 in "0K". The folder sits next to the item's own folder, under a sibling whose
        /// name is swapped from Events, Contacts or Messages. Any failure is logged and returns an
        /// empty string.
        /// </summary>
        private string getAttachmentSourceFilePath(string p_strOlkFilePath, string p_strFileName)
        {
            // Finds the side file for an attachment number. Numbers are grouped in folders of 1000
            // named by thousands, e.g. 2345 lies in 2000 to 2999 and so in "2K", 12345 in "12K",
            // and 0 to 999 in "0K". The folder sits next to the item's own folder, under a sibling
            // whose name is swapped from Events, Contacts or Messages. Any failure is logged and
            // returns an empty string.
            string strFinalFilePath = string.Empty;
            bool isCompleted = true;
            try
            {
                int lowIncrement = 0;
                int newIncrement = 999;
                int fileNo = int.Parse(p_strFileName);
                // The loop steps the 1000-wide window upward until it holds fileNo. For 2345 it
                // stops at 2000 to 2999, leaving newIncrement at 2999.
                while (isCompleted)
                {
                    if (fileNo >= lowIncrement && fileNo <= newIncrement)
                    {
                        isCompleted = false;
                    }
                    else
                    {
                        lowIncrement = lowIncrement + 1000;
                        newIncrement = newIncrement + 1000;
                    }

                }
                string strFileName = string.Empty;
                // The folder name comes from the digits of the upper bound: 999 gives "0K", 2999
                // gives "2K", and 12999 gives "12K". Numbers of 99000 and above reach six digits
                // and give an empty folder name.
                if (newIncrement.ToString().Length == 3)
                    strFileName = "0" + "K";
                else if (newIncrement.ToString().Length == 4)
                {
                    strFileName = newIncrement.ToString();
                    char[] chData = strFileName.ToCharArray();
                    strFileName = chData[0] + "K";
                }
                else if (newIncrement.ToString().Length == 5)
                {
                    strFileName = newIncrement.ToString();
                    char[] chData = strFileName.ToCharArray();
                    strFileName = chData[0] + "" + chData[1] + "K";
                }
                // The item's own folder is cut back to its parent. This yields the folder above
                // the item's numbered folder.
                string strArchiveFilePath = Path.GetDirectoryName(p_strOlkFilePath);
                // GetDirectoryName drops the file name, and this step drops one more folder level,
                // so the thousand folder is placed beside the item's own folder.
                strArchiveFilePath = strArchiveFilePath.Substring(0, strArchiveFilePath.LastIndexOf(Path.DirectorySeparatorChar));
                strArchiveFilePath = (strArchiveFilePath + "\\" + strFileName);
                // Replace acts on every occurrence of "Events" in the whole path, not only on the
                // last folder name.
                if (strArchiveFilePath.Contains("Events"))
                {
                    strArchiveFilePath = strArchiveFilePath.Replace("Events", "Calendar Attachments");
                    FileInfo[] olkFiles = getAllFiles(strArchiveFilePath, "*.olk14CalAttach");
                    string fullFilePath = string.Empty;
                    foreach (var file in olkFiles)
                    {
                        string fileName = file.Name;
                        // The number is read from after the first '_' with a length of the dot
                        // position minus 4, which fits a three-character prefix. For example,
                        // "abc_1234.ext" has '_' at 3 and '.' at 8, which reads "1234". A name
                        // that does not parse throws and the result is empty.
                        fileName = fileName.Substring(fileName.IndexOf('_') + 1, (fileName.IndexOf('.') - 4));
                        int attFileNo = int.Parse(fileName);
                        if (attFileNo == fileNo)
                        {
                            fullFilePath = file.Name;
                            break;
                        }
                    }
                    // When no file matches, fullFilePath is empty and the result is the folder
                    // path with a trailing backslash, which then fails the caller's File.Exists
                    // check.
                    strArchiveFilePath = strArchiveFilePath + "\\" + fullFilePath;
                    strFinalFilePath = strArchiveFilePath;
                }
                else if (strArchiveFilePath.Contains("Contacts"))
                {
                    strArchiveFilePath = strArchiveFilePath.Replace("Contacts", "Images");
                    FileInfo[] olkFiles = getAllFiles(strArchiveFilePath, "*.olk14Image");
                    string fullFilePath = string.Empty;
                    foreach (var file in olkFiles)
                    {
                        string fileName = file.Name;
                        fileName = fileName.Substring(fileName.IndexOf('_') + 1, (fileName.IndexOf('.') - 4));
                        int attFileNo = int.Parse(fileName);
                        if (attFileNo == fileNo)
                        {
                            fullFilePath = file.Name;
                            break;
                        }
                    }
                    strArchiveFilePath = strArchiveFilePath + "\\" + fullFilePath;
                    strFinalFilePath = strArchiveFilePath;
                }
                else
                {
                    // Any path that contains neither Events nor Contacts is treated as a message
                    // path.
                    strArchiveFilePath = strArchiveFilePath.Replace("Messages", "Message Attachments");
                    FileInfo[] olkFiles = getAllFiles(strArchiveFilePath, "*.olk14MsgAttach");
                    string fullFilePath = string.Empty;
                    foreach (var file in olkFiles)
                    {
                        string fileName = file.Name;
                        fileName = fileName.Substring(fileName.IndexOf('_') + 1, (fileName.IndexOf('.') - 4));
                        int attFileNo = int.Parse(fileName);
                        if (attFileNo == fileNo)
                        {
                            fullFilePath = file.Name;
                            break;
                        }
                    }
                    strArchiveFilePath = strArchiveFilePath + "\\" + fullFilePath;
                    strFinalFilePath = strArchiveFilePath;
                }

            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            return strFinalFilePath;
        }
        /// <summary>
        /// Finds the message source file by the same thousand-folder bucketing as
        /// getAttachmentSourceFilePath, but takes the file number first and the item path second.
        /// Any failure is logged and returns an empty string.
        /// </summary>
        private string getMessageSourceFilePath(string p_strFileName, string p_strOlkFilePath)
        {
            string strFinalFilePath = string.Empty;
            bool isCompleted = true;
            try
            {
                int lowIncrement = 0;
                int newIncrement = 999;
                int fileNo = int.Parse(p_strFileName);
                while (isCompleted)
                {
                    if (fileNo >= lowIncrement && fileNo <= newIncrement)
                    {
                        isCompleted = false;
                    }
                    else
                    {
                        lowIncrement = lowIncrement + 1000;
                        newIncrement = newIncrement + 1000;
                    }
                }
                string strFileName = string.Empty;
                if (newIncrement.ToString().Length == 3)
                    strFileName = "0" + "K";
                else if (newIncrement.ToString().Length == 4)
                {
                    strFileName = newIncrement.ToString();
                    char[] chData = strFileName.ToCharArray();
                    strFileName = chData[0] + "K";
                }
                else if (newIncrement.ToString().Length == 5)
                {
                    strFileName = newIncrement.ToString();
                    char[] chData = strFileName.ToCharArray();
                    strFileName = chData[0] + "" + chData[1] + "K";
                }
                string strArchiveFilePath = Path.GetDirectoryName(p_strOlkFilePath);
                strArchiveFilePath = strArchiveFilePath.Substring(0, strArchiveFilePath.LastIndexOf(Path.DirectorySeparatorChar));
                strArchiveFilePath = (strArchiveFilePath + "\\" + strFileName);
                // Every "Message" in the path is replaced, so a "Messages" folder becomes "Message
                // Sources".
                strArchiveFilePath = strArchiveFilePath.Replace("Message", "Message Source");
                FileInfo[] olkFiles = getAllFiles(strArchiveFilePath, "*.olk14MsgSource");
                string fullFilePath = string.Empty;
                foreach (var file in olkFiles)
                {
                    string fileName = file.Name;
                    // Number parsing and matching work the same way as for attachments. If nothing
                    // matches, the result ends in a backslash with no file name.
                    fileName = fileName.Substring(fileName.IndexOf('_') + 1, (fileName.IndexOf('.') - 4));
                    int attFileNo = int.Parse(fileName);
                    if (attFileNo == fileNo)
                    {
                        fullFilePath = file.Name;
                        break;
                    }
                }
                strArchiveFilePath = strArchiveFilePath + "\\" + fullFilePath;
                strFinalFilePath = strArchiveFilePath;
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            return strFinalFilePath;
        }

        /// <summary>
        /// Reads every *.olk14Folder file found four directory levels below the first given
        /// directory into m_objHshTable. It then raises folder events so that each folder is
        /// announced only after its parent.
        /// </summary>
        private void readAllFolders(DirectoryInfo[] f_Alldir)
        {
            FileInfo[] smallFiles = null;
            DataTable dtable = null;
            try
            {
                // A new table is created on each call, so records from an earlier scan are
                // discarded.
                m_objHshTable = new Hashtable();
                // Only the first directory is scanned. An empty array throws here, and the error
                // is logged.
                string strMainFolder = f_Alldir[0].FullName;
                DirectoryInfo[] arrDir = getDirectoryInfo(strMainFolder);
                for (int iSubStores = 0; iSubStores < arrDir.Length; iSubStores++)
                {
                    // The stop flag is checked at the store level, at the folder level and per
                    // file. Each break leaves only the loop it is in, and the outer loops continue
                    // until their own check.
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    string strSubDir1 = arrDir[iSubStores].FullName;
                    DirectoryInfo[] arrSubDir1 = getDirectoryInfo(strSubDir1);
                    for (int iSubDir = 0; iSubDir < arrSubDir1.Length; iSubDir++)
                    {
                        string strSubDir2 = arrSubDir1[iSubDir].FullName;
                        DirectoryInfo[] arrSubDir2 = getDirectoryInfo(strSubDir2);
                        for (int iFolderDir = 0; iFolderDir < arrSubDir2.Length; iFolderDir++)
                        {
                            if (m_blStopScanning)
                            {
                                break;
                            }
                            string strFolderDir = arrSubDir2[iFolderDir].FullName;
                            DirectoryInfo[] arr_Dir = getDirectoryInfo(strFolderDir);
                            for (int iDir = 0; iDir < arr_Dir.Length; iDir++)
                            {
                                string strExtension = "*.olk14Folder";
                                smallFiles = getAllFiles(arr_Dir[iDir].FullName, strExtension);
                                foreach (var smallfile in smallFiles)
                                {
                                    if (m_blStopScanning)
                                    {
                                        break;
                                    }
                                    dtable = readOlk14File(smallfile.FullName);
                                    // Each folder file's rows are merged into the shared table,
                                    // keyed so that folder ids can be looked up later.
                                    getValueFromDataTableToHshTable(ref dtable, ref m_objHshTable);
                                }
                            }
                        }
                    }
                }
                // This raises the first set of folders and may queue others in lstWaitingFolders.
                raiseFolderFoundEvent(ref m_objHshTable);
                // The number of passes equals the waiting count at this moment. Each pass can
                // raise folders whose parent was raised earlier, so a chain of n waiting folders
                // nested one in another needs at most n passes.
                int iWaitingCount = lstWaitingFolders.Count;
                int iPass = 0;
                while (iWaitingCount != iPass)
                {

                    raiseWaitingFolderFoundEvent(ref m_objHshTable);
                    updateWaitinglistFolder();
                    iPass += 1;
                }
                // The raised list is cleared so that a later scan starts with no folder counted as
                // already raised.
                lstraisedFolders.Clear();
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Removes every already raised id from the waiting list. It runs after each pass, so the
        /// removal does not happen while raiseWaitingFolderFoundEvent is looping over that same
        /// list.
        /// </summary>
        private void updateWaitinglistFolder()
        {
            try
            {
                foreach (string strFolderId in lstraisedFolders)
                {
                    if (lstWaitingFolders.Contains(strFolderId))
                        lstWaitingFolders.Remove(strFolderId);
                }

            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Raises events for waiting folders whose parent has been raised. A child listed after its
        /// parent can be raised in the same pass, because the parent's id is added to
        /// lstraisedFolders as soon as it is raised.
        /// </summary>
        private void raiseWaitingFolderFoundEvent(ref Hashtable p_objHshTable)
        {
            try
            {
                foreach (string strFolderId in lstWaitingFolders)
                {
                    // The record is looked up by id in the table built by readAllFolders.
                    FolderObj objFolderObj = (FolderObj)p_objHshTable[strFolderId];
                    var folder = new TORTEZA.SysMessagingItems.Folder(null, m_strMailBoxName, objFolderObj.ParentFolderId, objFolderObj.strFolderName);
                    folder.m_folderPath = getFolderPath(ref p_objHshTable, objFolderObj.FolderId);
                    // The path is the mailbox name, then the path from getFolderPath, then a
                    // trailing backslash.
                    folder.m_folderPath = m_strMailBoxName + folder.m_folderPath + "\\";
                    folder.m_strMailboxName = m_strMailBoxName;
                    // Type codes map "2" to normal mail, "1" to special, "5" to search and "4" to
                    // task folders. Every other code, including an empty or unknown one, becomes a
                    // journal folder.
                    if (objFolderObj.FolderType == "2")
                    {
                        folder.m_objFolderID = new FolderID(m_strReaderID, m_strMailBoxID, objFolderObj.FolderId, FolderType.NormalMailFolder);
                        folder.m_FolderType = FolderType.NormalMailFolder;
                    }
                    else if (objFolderObj.FolderType == "1")
                    {
                        folder.m_objFolderID = new FolderID(m_strReaderID, m_strMailBoxID, objFolderObj.FolderId, FolderType.SpecialFolder);
                        folder.m_FolderType = FolderType.SpecialFolder;
                    }
                    else if (objFolderObj.FolderType == "5")
                    {
                        folder.m_objFolderID = new FolderID(m_strReaderID, m_strMailBoxID, objFolderObj.FolderId, FolderType.SearchFolder);
                        folder.m_FolderType = FolderType.SearchFolder;
                    }
                    else if (objFolderObj.FolderType == "4")
                    {
                        folder.m_objFolderID = new FolderID(m_strReaderID, m_strMailBoxID, objFolderObj.FolderId, FolderType.TaskFolder);
                        folder.m_FolderType = FolderType.TaskFolder;
                    }
                    else
                    {
                        folder.m_objFolderID = new FolderID(m_strReaderID, m_strMailBoxID, objFolderObj.FolderId, FolderType.JournalFolder);
                        folder.m_FolderType = FolderType.JournalFolder;
                    }
                    // A folder whose parent has not been raised yet is built but not announced,
                    // and it stays waiting for the next pass.
                    if (lstraisedFolders.Contains(objFolderObj.ParentFolderId))
                    {
                        lstraisedFolders.Add(objFolderObj.FolderId);
                        if (eGetFolder != null)
                            eGetFolder(folder);
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }
        #endregion
    }
}
