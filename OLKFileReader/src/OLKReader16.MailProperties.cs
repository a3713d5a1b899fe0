/*
 * Converts items read from OLK storage into SysMessaging mail and folder objects.
 * SysMapEmailProperties copies an EmailItem's sender, recipients, body format, flags and
 * attachments into a Mail, reading attachment and message-source files found through a path
 * dictionary or getMessageSourceFilePath. When a message source exists, it writes it out as an
 * .eml that ConvertEmlToMsgObj reloads with Chilkat to overwrite those fields. readAllFolders
 * loads the .olk15Folder files into m_objHshTable, then raiseFolderFoundEvent and
 * raiseWaitingFolderFoundEvent fire eGetFolder for a folder only once its parent ID is in
 * lstraisedFolders. lstraisedFolders and lstWaitingFolders carry that parent-first order between
 * those calls, and getFolderPath builds each folder's display path from the same table.
 */
#region "Namespace Imports"

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Text;

using Reader = TORTEZA.Reader;
using SysReader2 = TORTEZA.Reader.Reader2;
using SysMessaging = TORTEZA.SysMessagingItems;
using TORTEZA.MessagingHelper;

using System.Diagnostics;

#endregion

namespace OLKFileReader
{
    internal partial class OLKReader16 : IOLKReader, SysReader2.IReader2, Reader.IReader
    {
        #region "Methods"

        #region "ExtendMethodHandler"

        /// <summary>
        /// Map Sys properties to its corresponding Email Item
        /// </summary>
        /// <param name="sysEmail">SysEmail Message Item</param>
        /// <param name="f_objEmailItem"> EmlEmailMessageItem Item</param>
        /// 
        private void SysMapEmailProperties(ref SysMessaging.Mail sysEmail, ref EmailItem f_objEmailItem)
        {
            // AttachmentLength totals the sizes of the attachments kept in the list and later
            // feeds the mail's Size.
            int AttachmentLength = 0;
            byte[] messageSrcFileContent = null;

            // AttachmentNo is declared outside the loop so that its end value is still available
            // when the calendar invitation is numbered after the attachments.
            int AttachmentNo = 0;
            try
            {
                // Only the codes "4" (Low) and "2" (High) change Importance; any other value, or
                // none, leaves the Mail's existing importance in place.
                if (!string.IsNullOrEmpty(f_objEmailItem.Importance))
                {
                    switch (f_objEmailItem.Importance)
                    {
                        case "4":
                            sysEmail.Importance = SysMessaging.Importance.Low;
                            break;
                        case "2":
                            sysEmail.Importance = SysMessaging.Importance.High;
                            break;
                    }
                }

                // The IPM class is set to Email for every item mapped here, whatever its source
                // fields hold.
                sysEmail.m_objIPMClassType = SysMessaging.IPMClassType.Email;

                // EML items
                sysEmail.Subject = f_objEmailItem.Subject;
                sysEmail.ConversationTopic = f_objEmailItem.ConversationTopic;

                string[] strSender = null;

                // From is split on '<': "Name <addr>;" gives the name "Name " with its trailing
                // space kept, and the address "addr" once '>' is removed and the trailing ';'
                // trimmed. With two or more '<' the split has more than two parts and no address
                // is set; a From with no '<' becomes the address as a whole.
                if (!string.IsNullOrEmpty(f_objEmailItem.From))
                {
                    if (f_objEmailItem.From.Contains<char>('<'))
                    {
                        strSender = f_objEmailItem.From.Split('<');
                        if (!string.IsNullOrEmpty(strSender[0]))
                        {
                            sysEmail.SenderName = strSender[0];
                        }

                        if (strSender.Length == 2 && !string.IsNullOrEmpty(strSender[1]))
                        {
                            sysEmail.SenderEmailAddress = strSender[1].Replace(">", "");
                            sysEmail.SenderEmailAddress = sysEmail.SenderEmailAddress.TrimEnd(';');
                        }
                    }
                    else if (!string.IsNullOrEmpty(f_objEmailItem.From))
                    {
                        sysEmail.SenderEmailAddress = f_objEmailItem.From.TrimEnd(';');
                    }
                }

                #region "SentonBehalfMapping"
                //Sentonbehalfmapping
                try
                {
                    string str = "";
                    // ExtractEmail takes the address out of the on-behalf-of value; str stays
                    // empty when there is none, and both branches below then do nothing.
                    // Exceptions in this block are swallowed so the rest of the mapping still
                    // runs.
                    if (!string.IsNullOrEmpty(f_objEmailItem.SentOnBehalfOfEmailAddress)) { str = ExtractEmail(f_objEmailItem.SentOnBehalfOfEmailAddress); }

                    // When the on-behalf address equals the sender address, only a display name is
                    // taken, and only if it differs from SenderName; SentOnBehalfOfEmailAddress is
                    // not set in this case.
                    if (!string.IsNullOrEmpty(sysEmail.SenderEmailAddress) && sysEmail.SenderEmailAddress.Equals(str))
                    {
                        string[] strSentonBehalfName = null;
                        if (!String.IsNullOrEmpty(str))
                        {
                            if (f_objEmailItem.SentOnBehalfOfEmailAddress.Contains<char>('<'))
                            {
                                strSentonBehalfName = f_objEmailItem.SentOnBehalfOfEmailAddress.Split('<');
                                if (!string.IsNullOrEmpty(strSentonBehalfName[0]) && !strSentonBehalfName[0].Equals(sysEmail.SenderName)) { sysEmail.SentOnBehalfOfName = strSentonBehalfName[0]; }
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the on-behalf value is split like From: the name before '<',
                        // and the address after it with '>' and trailing ';' removed. A value
                        // without '<' is copied unchanged as the address.
                        string[] strSentonBehalfName = null;
                        if (!String.IsNullOrEmpty(str))
                        {
                            if (f_objEmailItem.SentOnBehalfOfEmailAddress.Contains<char>('<'))
                            {
                                strSentonBehalfName = f_objEmailItem.SentOnBehalfOfEmailAddress.Split('<');
                                if (!string.IsNullOrEmpty(strSentonBehalfName[0])) sysEmail.SentOnBehalfOfName = strSentonBehalfName[0];

                                if (strSentonBehalfName.Length == 2 && !string.IsNullOrEmpty(strSentonBehalfName[1]))
                                {
                                    sysEmail.SentOnBehalfOfEmailAddress = strSentonBehalfName[1].Replace(">", "");
                                    sysEmail.SentOnBehalfOfEmailAddress = sysEmail.SentOnBehalfOfEmailAddress.TrimEnd(';');
                                }

                            }
                            else
                                sysEmail.SentOnBehalfOfEmailAddress = f_objEmailItem.SentOnBehalfOfEmailAddress;
                        }

                    }
                }
                catch (System.Exception ex)
                {

                }
                #endregion

                //To
                if (f_objEmailItem.To != null)
                {
                    // A space is inserted before every '<' and trailing ';' is trimmed, so
                    // "A<a>;B<b>;" becomes "A <a>;B <b>". CC and BCC below follow the same rule,
                    // and a null source leaves the target untouched.
                    sysEmail.To = f_objEmailItem.To.Replace("<", " <");
                    sysEmail.To = sysEmail.To.TrimEnd(';');
                }

                //CC 
                if (f_objEmailItem.CC != null)
                {

                    sysEmail.CC = f_objEmailItem.CC.Replace("<", " <");
                    sysEmail.CC = sysEmail.CC.TrimEnd(';');
                }

                //BCC 
                if (f_objEmailItem.Bcc != null)
                {
                    sysEmail.BCC = f_objEmailItem.Bcc.Replace("<", " <");
                    sysEmail.BCC = sysEmail.BCC.TrimEnd(';');
                }

                sysEmail.UnRead = f_objEmailItem.Unread;

                // the email Body and Content Type
                if (!string.IsNullOrEmpty(f_objEmailItem.Categories))
                    sysEmail.Categories = f_objEmailItem.Categories.TrimEnd(';');

                // The format is sniffed from the upper-cased body. "{\RTF" anywhere makes it RTF;
                // otherwise "HTML", "</FONT>", "</DIV>" or "</SPAN>" makes it HTML; anything else,
                // including a null or empty body, is Plain. RTF is tested first, so an RTF body
                // that mentions HTML stays RTF.
                if (!string.IsNullOrEmpty(f_objEmailItem.Body) && f_objEmailItem.Body.ToUpper().Contains("{\\RTF"))
                {
                    sysEmail.BodyFormat = SysMessaging.BodyFormat.RTF;
                    sysEmail.RTFBody = f_objEmailItem.Body;
                }
                else if (!string.IsNullOrEmpty(f_objEmailItem.Body) && ((f_objEmailItem.Body.ToUpper().Contains("HTML")) || (f_objEmailItem.Body.ToUpper().Contains("</FONT>")) || (f_objEmailItem.Body.ToUpper().Contains("</DIV>")) || (f_objEmailItem.Body.ToUpper().Contains("</SPAN>"))))
                {
                    sysEmail.BodyFormat = SysMessaging.BodyFormat.HTML;

                    sysEmail.HTMLBody = f_objEmailItem.Body;
                }

                else
                {
                    sysEmail.BodyFormat = SysMessaging.BodyFormat.Plain;

                    sysEmail.Body = f_objEmailItem.Body;
                }

                // EML Item Dates
                sysEmail.ReminderSet = f_objEmailItem.ReminderSet;
                sysEmail.SentOn = f_objEmailItem.SentTime;
                sysEmail.ReceivedDateTime = f_objEmailItem.ReceivedTime;
                sysEmail.LastModificationTime = f_objEmailItem.LastModificationTime;

                sysEmail.FlagStartBy = f_objEmailItem.FlagStartBy;
                sysEmail.FlagDueBy = f_objEmailItem.FlagDueBy;

                // ReminderTime is copied only when a reminder is set; otherwise the Mail keeps its
                // existing value.
                if (f_objEmailItem.ReminderSet)
                    sysEmail.ReminderTime = f_objEmailItem.ReminderTime;

                sysEmail.FlagCompleted = f_objEmailItem.CompletedTime;
                // Any of a start date, due date or completion time later than DateTime.MinValue,
                // or a set reminder, marks the mail for follow-up. A completion time makes the
                // status complete; otherwise it is marked. With none of these, FlagRequest and
                // FlagStatus are not touched.
                if (f_objEmailItem.FlagStartBy > System.DateTime.MinValue || f_objEmailItem.FlagDueBy > System.DateTime.MinValue || f_objEmailItem.CompletedTime > System.DateTime.MinValue || f_objEmailItem.ReminderSet)
                {
                    sysEmail.FlagRequest = "Follow up";
                    if (f_objEmailItem.CompletedTime > System.DateTime.MinValue)
                    {
                        sysEmail.FlagStatus = SysMessaging.OlFlagStatus.olFlagComplete;
                    }
                    else
                    {
                        sysEmail.FlagStatus = SysMessaging.OlFlagStatus.olFlagMarked;
                    }
                }

                // Other Email properties
                sysEmail.InternetMessageID = f_objEmailItem.MessageId;
                sysEmail.TransportMessageHeader = f_objEmailItem.HeaderInfo;

                // Get Attachments
                if (!string.IsNullOrEmpty(f_objEmailItem.AttachmentCount))
                {
                    String[] fileNames = null;
                    String[] pathNames = null;

                    // Int32.Parse throws on a non-numeric count. That exception reaches the outer
                    // catch, which logs it and skips every later step, including the message
                    // source and the invitation.
                    int numAttachments = Int32.Parse(f_objEmailItem.AttachmentCount);
                    // Names and source-file references are ';'-separated lists matched to
                    // attachments by position. A leading ';' is stripped first, so ";a.pdf;b.txt"
                    // yields index 0 "a.pdf" and index 1 "b.txt".
                    if (!String.IsNullOrEmpty(f_objEmailItem.AttachmentName))
                        fileNames = f_objEmailItem.AttachmentName.TrimStart(';').Split(';');
                    if (!String.IsNullOrEmpty(f_objEmailItem.AttachmentSourceFileNo))
                        pathNames = f_objEmailItem.AttachmentSourceFileNo.TrimStart(';').Split(';');

                    sysEmail.Attachments = new ArrayList(numAttachments);

                    for (AttachmentNo = 0; AttachmentNo < numAttachments; AttachmentNo++)
                    {
                        SysMessaging.Attachment s_attachment = new SysMessaging.Attachment();

                        try
                        {
                            if (fileNames != null)
                            {
                                // If there are fewer names than the count, this lookup throws and
                                // the inner catch leaves the attachment unnamed but still
                                // processed.
                                s_attachment.FileName = fileNames[AttachmentNo];
                                s_attachment.DisplayName = fileNames[AttachmentNo];

                                // Extension keeps the dot and only the last suffix:
                                // "report.v2.pdf" gives ".pdf". A name without '.' gets no
                                // extension.
                                string s_strExt = fileNames[AttachmentNo];
                                if (s_strExt.Contains("."))
                                {
                                    s_strExt = s_strExt.Remove(0, s_strExt.LastIndexOf('.'));
                                    s_attachment.Extension = s_strExt;
                                }
                            }
                        }
                        catch (Exception ex) { }

                        // The ID combines the reader, mailbox, folder and mail IDs with the
                        // zero-based position, so IDs follow the order of AttachmentName.
                        SysMessaging.AttachmentID s_fAttchmntID = new SysMessaging.AttachmentID(this.m_strReaderID, this.m_strMailBoxID, sysEmail.m_objMailID.m_objFolderID.m_strFolderID, sysEmail.m_objMailID.m_strMailID, AttachmentNo.ToString());
                        s_fAttchmntID.m_strAttachmentID = AttachmentNo.ToString();
                        s_attachment.Attachment_ID = s_fAttchmntID;

                        // An attachment stored without a file reference (fewer paths than the
                        // count) is left out, as one whose file is missing is.
                        if (pathNames != null && AttachmentNo < pathNames.Length)
                        {
                            s_attachment.PathName = pathNames[AttachmentNo];
                            // A non-empty m_dicAllOlkFilePaths switches to the dictionary lookup;
                            // otherwise the path is built from the olk file location. The final
                            // true selects the attachment folder and file extension.
                            if (m_dicAllOlkFilePaths.Count != 0)
                                s_attachment.SourceFileName = getMessageSourceFilePathFromDictionary(s_attachment.PathName, f_objEmailItem.olkFilePath, true);
                            else
                                s_attachment.SourceFileName = getMessageSourceFilePath(s_attachment.PathName, f_objEmailItem.olkFilePath, true);

                            if (!String.IsNullOrEmpty(s_attachment.SourceFileName) && File.Exists(s_attachment.SourceFileName))
                            {
                                byte[] s_AttachmentByte = null;

                                byte[] s_bytAttachment = File.ReadAllBytes(s_attachment.SourceFileName);
                                // The whole file is read and split at the first occurrence of
                                // btPattern. The bytes before it are read as UTF-8 text and
                                // checked for a base64 transfer-encoding line.
                                int s_intPatternIndex = Search(s_bytAttachment, btPattern);

                                // A match at 0, or no match (-1), gives an empty header, so
                                // neither of the first two branches below applies and the third
                                // one drops a fixed 40 bytes instead.
                                byte[] headerBytes = new byte[s_intPatternIndex > 0 ? s_intPatternIndex : 0];
                                Array.Copy(s_bytAttachment, 0, headerBytes, 0, headerBytes.Length);

                                String strHeader = Encoding.UTF8.GetString(headerBytes, 0, headerBytes.Length);

                                // The check is case-sensitive and needs this exact spelling. If it
                                // matches, everything from two bytes past the match is decoded as
                                // base64. Invalid text throws a FormatException into the outer
                                // catch, which ends the mapping for this mail.
                                if (strHeader.Contains("Content-transfer-encoding: base64"))
                                {
                                    strHeader = null;
                                    s_intPatternIndex += 2;
                                    strHeader = Encoding.UTF8.GetString(s_bytAttachment, s_intPatternIndex, s_bytAttachment.Length - s_intPatternIndex);

                                    s_AttachmentByte = Convert.FromBase64String(strHeader);
                                    strHeader = null;
                                    s_attachment.AsArray = s_AttachmentByte;
                                    s_attachment.FileSize = s_AttachmentByte.Length;
                                }
                                else if (s_intPatternIndex >= 1)
                                {
                                    // Without base64, the raw bytes from two past the match to the
                                    // end are the content. For example, a 500-byte file with the
                                    // match at 98 yields 400 bytes, taken from offsets 100 to 499.
                                    s_intPatternIndex += 2;

                                    byte[] AttachmentBytes = new byte[s_bytAttachment.Length - s_intPatternIndex];
                                    Array.Copy(s_bytAttachment, s_intPatternIndex, AttachmentBytes, 0, s_bytAttachment.Length - s_intPatternIndex);
                                    s_attachment.AsArray = AttachmentBytes;
                                    s_attachment.FileSize = AttachmentBytes.Length;
                                    AttachmentBytes = null;
                                }
                                else
                                {
                                    // With no usable match the first 40 bytes are dropped, so a
                                    // 1040-byte file gives 1000 bytes of content.
                                    byte[] s_asAttArr = new byte[s_bytAttachment.Length - 40];
                                    Array.Copy(s_bytAttachment, 40, s_asAttArr, 0, s_bytAttachment.Length - 40);
                                    s_attachment.AsArray = s_asAttArr;
                                    s_attachment.FileSize = s_asAttArr.Length;
                                    s_asAttArr = null;
                                }
                                s_bytAttachment = null;
                                s_AttachmentByte = null;
                                headerBytes = null;

                                if (string.IsNullOrEmpty(s_attachment.Extension))
                                {

                                }
                                else if (s_attachment.Extension.ToLower() == ".eml")
                                {
                                    //eml item
                                    s_attachment.IsEmbeded = true;
                                    // The extension test is case-insensitive, and an .eml is
                                    // flagged embedded even when too large to parse. Only below
                                    // 52428800 bytes is it written to a GUID-named temp file in
                                    // m_strDestFolderPath, parsed by MailManipulator into
                                    // EmbeddedMessage, and the temp file then deleted.
                                    string emlTempPath = m_strDestFolderPath + Path.DirectorySeparatorChar + Guid.NewGuid().ToString() + ".eml";
                                    if (s_attachment.FileSize < 52428800)
                                    {
                                        File.WriteAllBytes(emlTempPath, s_attachment.AsArray);

                                        MailManipulator mailManipulator = new MailManipulator();

                                        mailManipulator.MailHeaderPropertiesMappingUsingChilkat(emlTempPath, m_strDestFolderPath, m_strDestFolderPath);
                                        if (mailManipulator.m_objMail != null)
                                            s_attachment.EmbeddedMessage = mailManipulator.m_objMail;

                                        if (File.Exists(emlTempPath))
                                            File.Delete(emlTempPath);
                                    }
                                }
                                // The same 52428800-byte limit decides whether any attachment is
                                // kept at all; larger ones are left out of both the list and
                                // AttachmentLength.
                                if (s_attachment.FileSize < 52428800)
                                {
                                    AttachmentLength += s_attachment.FileSize;
                                    //Add Attachment ArrayList
                                    sysEmail.Attachments.Add(s_attachment);
                                }

                            }
                        }
                    }

                }

                // Size here is the body's UTF-8 byte count plus AttachmentLength, or
                // AttachmentLength + 1 without a body. For example, a 100-byte body with kept
                // attachments of 2000 and 500 bytes gives 2600. ConvertEmlToMsgObj below can
                // replace this with the loaded .eml's size.
                byte[] emlBody = null;
                if (messageSrcFileContent != null)
                    sysEmail.Size = messageSrcFileContent.Length;
                else if (!string.IsNullOrEmpty(f_objEmailItem.Body) && f_objEmailItem.Body.Length > 0)
                {
                    emlBody = Encoding.UTF8.GetBytes(f_objEmailItem.Body);
                    sysEmail.Size = emlBody.Length + AttachmentLength;
                }
                else
                    sysEmail.Size = AttachmentLength + 1;

                //Opening Source File
                if (!string.IsNullOrEmpty(f_objEmailItem.MessageSourceFileName))
                {
                    // The message-source path uses the same two lookups with false, which selects
                    // the Message Sources folder. An empty result or an absent file leaves the
                    // fields mapped above as they are.
                    String strMsgSourceFilePath = null;
                    if (m_dicAllOlkFilePaths.Count != 0)
                        strMsgSourceFilePath = getMessageSourceFilePathFromDictionary(f_objEmailItem.MessageSourceFileName, f_objEmailItem.olkFilePath, false);
                    else
                        strMsgSourceFilePath = getMessageSourceFilePath(f_objEmailItem.MessageSourceFileName, f_objEmailItem.olkFilePath, false);

                    if (!String.IsNullOrEmpty(strMsgSourceFilePath) && File.Exists(strMsgSourceFilePath))
                    {
                        //File is Present
                        messageSrcFileContent = File.ReadAllBytes(strMsgSourceFilePath);

                        // The first 40 bytes of the source file are dropped before the .eml is
                        // written, as with attachments that have no pattern match.
                        byte[] messageSrcFile = new byte[messageSrcFileContent.Length - 40];
                        Array.Copy(messageSrcFileContent, 40, messageSrcFile, 0, messageSrcFileContent.Length - 40);

                        // ItemId must parse as an unsigned integer. It and the mail ID give the
                        // .eml name through getGenericEMLName; the file stays in
                        // m_strDestFolderPath and its path is stored on the mail.
                        uint emailDbId = uint.Parse(f_objEmailItem.ItemId);
                        String emlFileName = getGenericEMLName(sysEmail.m_objMailID, emailDbId);

                        String emlFilePath = Path.Combine(m_strDestFolderPath, emlFileName);

                        File.WriteAllBytes(emlFilePath, messageSrcFile);
                        // In the conversion call that follows, an .eml reporting one or more
                        // attachments replaces the Attachments list built above, including its
                        // IDs; otherwise that list stays.
                        sysEmail.m_strEMLFilePath = emlFilePath;

                        // Converting eml to outlook email objects
                        ConvertEmlToMsgObj(ref sysEmail, emlFilePath);
                    }
                }

                emlBody = null;

                try
                {
                    if (!string.IsNullOrEmpty(f_objEmailItem.CalAttachment))
                    {
                        // AttachmentNo still holds the loop's end value. After three attachments
                        // with IDs 0 to 2 the invitation gets ID 4; with no attachment count it
                        // gets 1.
                        ++AttachmentNo;
                        string s_calAttchNameIcs = "Invitation.ics";
                        string emlCalFilePath = Path.Combine(this.m_strDestFolderPath, s_calAttchNameIcs);
                        SysMessaging.Attachment s_icsAttchment = new SysMessaging.Attachment();
                        SysMessaging.AttachmentID s_fAttchmntID = new SysMessaging.AttachmentID(this.m_strReaderID, this.m_strMailBoxID, sysEmail.m_objMailID.m_objFolderID.m_strFolderID, sysEmail.m_objMailID.m_strMailID, AttachmentNo.ToString());
                        s_fAttchmntID.m_strAttachmentID = AttachmentNo.ToString();
                        s_icsAttchment.Attachment_ID = s_fAttchmntID;
                        s_icsAttchment.FileName = "Invitation.ics";
                        s_icsAttchment.DisplayName = "Invitation.ics";
                        // The calendar text is ASCII-encoded, so any non-ASCII character becomes
                        // '?'.
                        byte[] s_asICSArray = Encoding.ASCII.GetBytes(f_objEmailItem.CalAttachment);
                        s_icsAttchment.AsArray = s_asICSArray;
                        // The .ics is written under a fixed name in m_strDestFolderPath and
                        // deleted right away; the attachment keeps its bytes in AsArray. Any
                        // failure in this block is swallowed and never reaches the outer logger.
                        File.WriteAllBytes(emlCalFilePath, s_asICSArray);
                        sysEmail.Attachments.Add(s_icsAttchment);
                        if (File.Exists(emlCalFilePath))
                            File.Delete(emlCalFilePath);
                    }
                }
                catch { }

            }
            catch (System.Exception sysEx)
            {
                // An exception stops the mapping where it occurred; fields already set stay on
                // sysEmail, and only the message and stack trace are logged.
                m_objLogger.Error(sysEx.Message);
                m_objLogger.Error(sysEx.StackTrace.ToString());
            }

        }

        /// <summary>
        /// Returns the first index in src at which the whole pattern occurs, or -1. Each candidate
        /// position must match pattern[0]; the remaining bytes are compared from the last one down
        /// to index 1. For src {1,2,3,2,3} and pattern {2,3} the result is 1. An empty pattern
        /// throws on its first comparison.
        /// </summary>
        private int Search(byte[] src, byte[] pattern)
        {
            // maxFirstCharSlot counts the start positions at which the pattern still fits. If
            // pattern is longer than src it is zero or less, and -1 is returned at once.
            int maxFirstCharSlot = src.Length - pattern.Length + 1;
            int srcIndex;
            for (int i = 0; i < maxFirstCharSlot; i++)
            {
                if (src[i] != pattern[0])
                    continue;

                // srcIndex reaches 0 only when every byte from the end down to index 1 matched. A
                // one-byte pattern skips this loop and matches on pattern[0] alone.
                for (srcIndex = pattern.Length - 1; srcIndex >= 1; srcIndex--)
                {
                    if (src[i + srcIndex] != pattern[srcIndex])
                        break;
                }
                if (srcIndex == 0)
                    return i;
            }
            return -1;
        }

        #region "EmailExtractor"
        /// <summary>
        /// Add Attachments from eml to Mail Object
        /// </summary>
        /// <param name="p_emailItem">Parent Mail Object</param>
        /// <param name="f_strEmlPath">File Path of eml</param>

        private void ConvertEmlToMsgObj(ref SysMessaging.Mail p_emailItem, string f_strEmlPath)
        {
            // Reads an .eml from disk with Chilkat and overwrites the attachment, recipient,
            // sender, subject, size, body and header fields of the mail. The .eml file stays, as
            // the mail's m_strEMLFilePath names it.
            int iIndex = 0;
            int Count = 0;

            try
            {
                // Create Email Object
                Chilkat.Email mailItem = new Chilkat.Email();
                // If Chilkat cannot load the file, nothing on the mail is changed.
                if (mailItem.LoadEml(f_strEmlPath))
                {
                    // get the Attachments
                    Count = mailItem.NumAttachments;

                    // A new list is created only when the .eml has attachments, so a mail whose
                    // .eml has none keeps its earlier list.
                    if (Count > 0)
                    {
                        p_emailItem.Attachments = new ArrayList();

                        for (iIndex = 0; iIndex < Count; iIndex++)
                        {
                            SysMessaging.Attachment l_objAttachment = new SysMessaging.Attachment();

                            // EML Item Properties
                            l_objAttachment.FileName = mailItem.GetAttachmentFilename(iIndex);

                            try
                            {
                                if (!string.IsNullOrEmpty(l_objAttachment.FileName))
                                    l_objAttachment.Extension = Path.GetExtension(l_objAttachment.FileName);
                            }
                            catch { }


                            // GetAttachmentData can return null; FileSize is set only when data is
                            // present.
                            l_objAttachment.AsArray = mailItem.GetAttachmentData(iIndex);
                            if (l_objAttachment.AsArray != null)
                                l_objAttachment.FileSize = l_objAttachment.AsArray.Length;

                            l_objAttachment.ContentID = mailItem.GetAttachmentContentID(iIndex);

                            // embeded eml file
                            if (l_objAttachment != null)
                            {
                                bool l_blFalseAttchment = false;
                                // An entry with no data, no name, no extension, zero size and not
                                // embedded counts as empty and is left out; an entry with any one
                                // of these is kept.
                                if (l_objAttachment.AsArray == null && string.IsNullOrEmpty(l_objAttachment.FileName) && string.IsNullOrEmpty(l_objAttachment.Extension)
                                    && l_objAttachment.FileSize == 0 && !l_objAttachment.IsEmbeded)
                                    l_blFalseAttchment = true;

                                if (!l_blFalseAttchment)
                                {
                                    // IDs use the Chilkat index, so a left-out entry leaves its
                                    // number unused.
                                    l_objAttachment.Attachment_ID = new SysMessaging.AttachmentID(this.m_strReaderID, this.m_strMailBoxID, p_emailItem.m_objMailID.m_objFolderID.m_strFolderID, p_emailItem.m_objMailID.m_strMailID, iIndex.ToString());
                                    p_emailItem.Attachments.Add(l_objAttachment);
                                }
                            }
                            else
                                m_objLogger.Info("Attachment object null");


                        }
                    }

                    //BCC property
                    Count = mailItem.NumBcc;
                    // Each recipient list (BCC, CC, then To) is rebuilt only when Chilkat reports
                    // at least one entry. The values are joined with ';' and the last ';' trimmed,
                    // so two To addresses give "a;b". A count of zero keeps the value mapped from
                    // the EmailItem.
                    if (Count > 0)
                    {
                        p_emailItem.BCC = null;
                        for (iIndex = 0; iIndex < Count; iIndex++)
                        {
                            p_emailItem.BCC += mailItem.GetBcc(iIndex) + ";";
                        }
                        // Trim the last ';'
                        if (!string.IsNullOrEmpty(p_emailItem.BCC))
                            p_emailItem.BCC = p_emailItem.BCC.TrimEnd(';');
                    }

                    //CC Property
                    Count = mailItem.NumCC;
                    if (Count > 0)
                    {
                        p_emailItem.CC = null;
                        for (iIndex = 0; iIndex < Count; iIndex++)
                        {
                            p_emailItem.CC += mailItem.GetCC(iIndex) + ";";
                        }
                        // Trim the last ';'
                        if (!string.IsNullOrEmpty(p_emailItem.CC))
                            p_emailItem.CC = p_emailItem.CC.TrimEnd(';');
                    }

                    //To
                    Count = mailItem.NumTo;

                    if (Count > 0)
                    {
                        p_emailItem.To = null;
                        for (iIndex = 0; iIndex < Count; iIndex++)
                        {
                            p_emailItem.To += mailItem.GetTo(iIndex) + ";";
                        }
                        // Trim the last ';'
                        if (!string.IsNullOrEmpty(p_emailItem.To))
                            p_emailItem.To = p_emailItem.To.TrimEnd(';');
                    }

                    // Sender address and name are replaced only when From is non-empty. A
                    // non-empty subject then has each NUL character turned into a space.
                    if (!string.IsNullOrEmpty(mailItem.From))
                    {
                        p_emailItem.SenderEmailAddress = mailItem.FromAddress;
                        p_emailItem.SenderName = mailItem.FromName;
                    }

                    //Subject
                    if (!string.IsNullOrEmpty(mailItem.Subject))
                        p_emailItem.Subject = mailItem.Subject.Replace('\0', ' ');

                    // Size
                    try
                    {
                        // Size is taken from the loaded .eml; an exception while reading it is
                        // swallowed and the earlier value stays.
                        p_emailItem.Size = mailItem.Size;
                    }
                    catch (Exception ex) { }

                    // EML Item Body
                    if (mailItem.HasPlainTextBody())
                    {
                        // The plain-text body is set first. A non-empty HTML body, checked next,
                        // wins: it clears Body and switches BodyFormat, so plain text survives
                        // only for messages without usable HTML.
                        p_emailItem.Body = mailItem.GetPlainTextBody();

                        p_emailItem.BodyFormat = SysMessaging.BodyFormat.Plain;
                    }
                    if (mailItem.HasHtmlBody())
                    {
                        string htmlBody = null;
                        htmlBody = mailItem.GetHtmlBody();
                        if (!String.IsNullOrEmpty(htmlBody))
                        {
                            // These checks are case-sensitive: a body with "<HTML>" but not
                            // "<html>" still gets "<html>" prepended, and the same holds for the
                            // closing tag.
                            if (!htmlBody.Contains("<html>"))
                                htmlBody = "<html>" + htmlBody;

                            if (!htmlBody.Contains("</html>"))
                                htmlBody += "</html>";

                            // ByteArrHtmlBody holds the same HTML encoded as UTF-8 bytes.
                            p_emailItem.ByteArrHtmlBody = new UTF8Encoding().GetBytes(htmlBody);
                            p_emailItem.HTMLBody = htmlBody;
                            p_emailItem.BodyFormat = SysMessaging.BodyFormat.HTML;
                            p_emailItem.Body = null;
                        }
                    }

                    //TransportMessageHeader
                    if (!string.IsNullOrEmpty(mailItem.Header))
                        p_emailItem.TransportMessageHeader = mailItem.Header;
                }
            }
            catch (System.Exception sysEx)
            {
                m_objLogger.Error(sysEx.Message);
                m_objLogger.Error(sysEx.StackTrace.ToString());
            }
        }


        #endregion

        #region "GetFilePathMethod"

        //Get the message source file path
        private string getMessageSourceFilePath(string p_strFileName, string p_strOlkFilePath, bool p_blIsAtt)
        {
            // Returns the built path only when it lies inside the expected folder. Any other
            // outcome, including any exception, returns the empty string, which callers check
            // before File.Exists.
            string strFilePath = string.Empty;
            try
            {
                // p_strFileName holds "location,fileNo". Fewer than two comma-separated parts
                // throws, and the empty string is returned.
                String[] str = p_strFileName.Split(',');
                String strLocation = str[0];
                String strFileNo = str[1];

                // Hyphens are inserted at 8, 13, 18 and 23, each index counting the hyphens
                // already added. A 32-character "0123456789abcdef0123456789abcdef" becomes
                // "01234567-89ab-cdef-0123-456789abcdef". A value of fewer than 20 characters
                // throws.
                strFileNo = strFileNo.Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");

                string strDirectoryPath = string.Empty;
                // The root is everything before the separator that precedes the first "Messages":
                // for "X\Messages\Y" it is "X". A path without "Messages" makes IndexOf return -1,
                // and Substring throws.
                string RootDirectoryPath = p_strOlkFilePath.Substring(0, p_strOlkFilePath.IndexOf("Messages") - 1);

                // p_blIsAtt picks the folder and extension under the location folder: "Message
                // Sources" with ".olk15MsgSource" for a message, or "Message Attachments" with
                // ".olk15MsgAttachment" for an attachment.
                if (!p_blIsAtt)
                {
                    RootDirectoryPath += "\\Message Sources";
                    strDirectoryPath = RootDirectoryPath;

                    RootDirectoryPath = RootDirectoryPath + "\\" + strLocation + "\\" + strFileNo + ".olk15MsgSource";
                }
                else
                {
                    RootDirectoryPath += "\\Message Attachments";
                    strDirectoryPath = RootDirectoryPath;
                    RootDirectoryPath = RootDirectoryPath + "\\" + strLocation + "\\" + strFileNo + ".olk15MsgAttachment";
                }

                // Both paths are normalised with GetFullPath and compared without regard to case.
                // The base ends in exactly one separator, so a sibling such as "Message Sources2"
                // fails the prefix test, and a location containing ".." that leaves the base
                // folder yields the empty string.
                string strFullBase = Path.GetFullPath(strDirectoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string strFullPath = Path.GetFullPath(RootDirectoryPath);
                if (strFullPath.StartsWith(strFullBase, StringComparison.OrdinalIgnoreCase))
                    strFilePath = RootDirectoryPath;
            }
            catch (System.Exception sysEx)
            {
                m_objLogger.Error(sysEx.Message);
                m_objLogger.Error(sysEx.StackTrace.ToString());
            }
            return strFilePath;
        }

        #endregion

        #endregion

        #endregion

        #region "Reading Methods"
        /// <summary>
        /// Reads folder records only from the subdirectories of the first entry of f_Alldir, as
        /// listed by getDirectoryInfo. An empty array throws on f_Alldir[0], which is only logged,
        /// and no folder is raised.
        /// </summary>
        private void readAllFolders(DirectoryInfo[] f_Alldir)
        {
            FileInfo[] s_Allfile = null;
            DataTable f_datatbl = null;
            try
            {
                // A fresh table is made on each call, so folder records from an earlier scan are
                // not mixed in.
                m_objHshTable = new Hashtable();

                string firstFolderPath = f_Alldir[0].FullName;
                DirectoryInfo[] alldirs = getDirectoryInfo(firstFolderPath);
                for (int j = 0; j < alldirs.Length; j++)
                {
                    // m_blStopScanning is checked before each directory and each file, so a stop
                    // request ends reading early; folders already loaded are still raised below.
                    if (m_blStopScanning)
                    {
                        break;
                    }
                    string szExt = "*.olk15Folder";
                    s_Allfile = getAllFiles(alldirs[j].FullName, szExt);
                    foreach (FileInfo file in s_Allfile)
                    {
                        if (m_blStopScanning)
                        {
                            break;
                        }
                        // Each .olk15Folder file is read into a DataTable and its rows are merged
                        // into m_objHshTable, which the later steps index by folder ID.
                        f_datatbl = readOlk15File(file.FullName);
                        getValueFromDataTableToHshTable(ref f_datatbl, ref m_objHshTable);
                    }
                }

                // In the first pass, folders whose parents are already raised fire at once, and
                // the rest go to lstWaitingFolders.
                raiseFolderFoundEvent(ref m_objHshTable);

                // waitCount is taken once, so one retry pass is run for each initially waiting
                // folder. A chain of k waiting folders, each needing the one before, needs at most
                // k passes and has k members, so the count is enough. Folders whose parent is
                // never raised stay waiting and never fire.
                int waitCount = lstWaitingFolders.Count;
                int count = 0;

                while (waitCount != count)
                {
                    raiseWaitingFolderFoundEvent(ref m_objHshTable);
                    updateWaitinglistFolder();
                    count++;
                }

                // Clearing lstraisedFolders means the next scan starts with no parent treated as
                // raised.
                lstraisedFolders.Clear();

            }
            catch (System.Exception sysEx)
            {
                m_objLogger.Error(sysEx.Message);
                m_objLogger.Error(sysEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Raise waiting list folder if the folder is raised already
        /// </summary>
        private void updateWaitinglistFolder()
        {
            try
            {
                // This runs separately after raiseWaitingFolderFoundEvent, because that method
                // enumerates lstWaitingFolders and removing entries during the enumeration would
                // throw. Every waiting ID that is now raised is dropped here.
                foreach (string folderid in lstraisedFolders)
                {
                    if (lstWaitingFolders.Contains(folderid))
                        lstWaitingFolders.Remove(folderid);

                }
            }
            catch (System.Exception sysEx)
            {
                m_objLogger.Error(sysEx.Message);
                m_objLogger.Error(sysEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Raises Folders if the parent folder is already raised
        /// </summary>
        /// <param name="p_objHshTable"></param>
        private void raiseWaitingFolderFoundEvent(ref Hashtable p_objHshTable)
        {
            try
            {
                // Every waiting folder is rebuilt and its path computed, but the event fires only
                // when its parent ID is already in lstraisedFolders. A folder whose parent fired
                // earlier in this same loop also fires now.
                foreach (string folderid in lstWaitingFolders)
                {
                    //If the parent is already raised; raise this
                    FolderObj folder = (FolderObj)p_objHshTable[folderid];

                    // The parent ID is used as stored: folders with a -2 or -4 parent never wait,
                    // because the first pass marks those parents as raised before it checks.
                    SysMessaging.Folder sfolder = new SysMessaging.Folder(null, m_strMailBoxName, folder.ParentFolderId, folder.strFolderName);
                    sfolder.m_strMailboxName = m_strMailBoxName;
                    sfolder.m_folderPath = getFolderPath(ref p_objHshTable, ref folder);
                    // The path is wrapped with the mailbox name and a trailing backslash:
                    // "\Inbox\Sub" under mailbox "Box" becomes "\Box\Inbox\Sub\".
                    sfolder.m_folderPath = @"\" + m_strMailBoxName + sfolder.m_folderPath + @"\";

                    // Type codes map as in the first pass: "2" Mail, "1" Calendar, "5" Contacts,
                    // "4" Journal, and anything else Unknown.
                    if (folder.FolderType == "2")
                    {
                        sfolder.m_objFolderID = new SysMessaging.FolderID(this.m_strReaderID, m_strMailBoxID, folder.FolderId, SysMessaging.FolderType.Mail);
                        sfolder.m_FolderType = SysMessaging.FolderType.Mail;
                    }
                    else if (folder.FolderType == "1")
                    {
                        sfolder.m_objFolderID = new SysMessaging.FolderID(this.m_strReaderID, m_strMailBoxID, folder.FolderId, SysMessaging.FolderType.Calendar);
                        sfolder.m_FolderType = SysMessaging.FolderType.Calendar;
                    }
                    else if (folder.FolderType == "5")
                    {
                        sfolder.m_objFolderID = new SysMessaging.FolderID(this.m_strReaderID, m_strMailBoxID, folder.FolderId, SysMessaging.FolderType.Contacts);
                        sfolder.m_FolderType = SysMessaging.FolderType.Contacts;
                    }
                    else if (folder.FolderType == "4")
                    {
                        sfolder.m_objFolderID = new SysMessaging.FolderID(this.m_strReaderID, m_strMailBoxID, folder.FolderId, SysMessaging.FolderType.Journal);
                        sfolder.m_FolderType = SysMessaging.FolderType.Journal;
                    }
                    else
                    {
                        sfolder.m_objFolderID = new SysMessaging.FolderID(this.m_strReaderID, m_strMailBoxID, folder.FolderId, SysMessaging.FolderType.Unknown);
                        sfolder.m_FolderType = SysMessaging.FolderType.Unknown;

                    }

                    if (lstraisedFolders.Contains(folder.ParentFolderId))
                    {
                        lstraisedFolders.Add(folder.FolderId);
                        if (eGetFolder != null)
                            eGetFolder(sfolder);
                    }



                }



            }
            catch (System.Exception sysEx)
            {
                m_objLogger.Error(sysEx.Message);
                m_objLogger.Error(sysEx.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Raise folders if parent folders are raised
        /// </summary>
        /// <param name="f_objHshTable"></param>
        private void raiseFolderFoundEvent(ref Hashtable f_objHshTable)
        {
            try
            {
                int i = 0;

                // Hashtable order is not defined, so a child can be visited before its parent.
                // Such a child is queued in lstWaitingFolders and raised later by the retry
                // passes.
                foreach (FolderObj sFolder in f_objHshTable.Values)
                {
                    String strFolderName = "";
                    string s_strFolderId = sFolder.FolderId;
                    string s_strParentFolderId = sFolder.ParentFolderId;
                    string s_strFolderType = sFolder.FolderType;
                    // A parent ID of -2 or -4 puts the folder directly under the mailbox ID. The
                    // raw parent ID is recorded as raised, so the check below fires this folder
                    // and any sibling with the same parent at once.
                    if (s_strParentFolderId == "-2" || s_strParentFolderId == "-4")
                    {
                        s_strParentFolderId = m_strMailBoxID;
                        lstraisedFolders.Add(sFolder.ParentFolderId);
                    }



                    // Empty or null names get a running number that only unnamed folders advance:
                    // the first is "Unnamed Folder (0)" and the next "Unnamed Folder (1)".
                    if (sFolder.strFolderName == "" || sFolder.strFolderName == null)
                        strFolderName = "Unnamed Folder (" + (i++) + ")";
                    else
                        strFolderName = sFolder.strFolderName;


                    // Folder Type

                    SysMessaging.Folder f_SysFolder = new SysMessaging.Folder(null, m_strMailBoxName, s_strParentFolderId, strFolderName);
                    f_SysFolder.m_strMailboxName = m_strMailBoxName;

                    //strFolderType:1=>Calendar,2=>Mail,5=>Contact
                    //Convert application specific folder types to the SysMessaging folder Types
                    if (s_strFolderType == "2")
                    {
                        f_SysFolder.m_objFolderID = new SysMessaging.FolderID(this.m_strReaderID, m_strMailBoxID, s_strFolderId, SysMessaging.FolderType.Mail);
                        f_SysFolder.m_FolderType = SysMessaging.FolderType.Mail;
                        f_SysFolder.FolderItemCount = 0;
                    }
                    else if (s_strFolderType == "1")
                    {
                        f_SysFolder.m_objFolderID = new SysMessaging.FolderID(this.m_strReaderID, m_strMailBoxID, s_strFolderId, SysMessaging.FolderType.Calendar);
                        f_SysFolder.m_FolderType = SysMessaging.FolderType.Calendar;
                        f_SysFolder.FolderItemCount = 0;
                    }
                    else if (s_strFolderType == "5")
                    {
                        f_SysFolder.m_objFolderID = new SysMessaging.FolderID(this.m_strReaderID, m_strMailBoxID, s_strFolderId, SysMessaging.FolderType.Contacts);
                        f_SysFolder.m_FolderType = SysMessaging.FolderType.Contacts;
                        f_SysFolder.FolderItemCount = 0;
                    }
                    else if (s_strFolderType == "4")
                    {
                        f_SysFolder.m_objFolderID = new SysMessaging.FolderID(this.m_strReaderID, m_strMailBoxID, s_strFolderId, SysMessaging.FolderType.Journal);
                        f_SysFolder.m_FolderType = SysMessaging.FolderType.Journal;
                        f_SysFolder.FolderItemCount = 0;
                    }
                    else
                    {
                        f_SysFolder.m_objFolderID = new SysMessaging.FolderID(this.m_strReaderID, m_strMailBoxID, s_strFolderId, SysMessaging.FolderType.Unknown);
                        f_SysFolder.m_FolderType = SysMessaging.FolderType.Unknown;
                        f_SysFolder.FolderItemCount = 0;
                    }

                    // This uses the overload that takes the folder ID; the mailbox name and
                    // backslashes are then added as for waiting folders.
                    f_SysFolder.m_folderPath = getFolderPath(ref f_objHshTable, s_strFolderId);
                    f_SysFolder.m_folderPath = @"\" + m_strMailBoxName + f_SysFolder.m_folderPath + @"\";


                    // Every folder is stored in m_objOlkFolders under its ID, whether it is raised
                    // now or queued. Only the raised ones fire eGetFolder and join
                    // lstraisedFolders.
                    if (lstraisedFolders.Contains(sFolder.ParentFolderId))
                    {
                        m_objOlkFolders[sFolder.FolderId] = f_SysFolder;
                        lstraisedFolders.Add(sFolder.FolderId);
                        if (eGetFolder != null)
                        {
                            eGetFolder.Invoke(f_SysFolder);
                        }
                    }
                    else
                    {
                        m_objOlkFolders[sFolder.FolderId] = f_SysFolder;
                        lstWaitingFolders.Add(sFolder.FolderId);
                    }


                }



            }
            catch (System.Exception sysEx)
            {
                m_objLogger.Error(sysEx.Message);
                m_objLogger.Error(sysEx.StackTrace.ToString());
            }
        }

        #endregion
        //-----------------------------------------------------------------------------
        #region Private Methods

        #region "Get Complete Folder Path Method"

        /// <summary>
        /// Get Folder Path from Hash Table
        /// </summary>
        /// <param name="f_objHshTable"></param>
        /// <param name="p_strFolder"></param>
        /// <returns></returns>
        private string getFolderPath(ref Hashtable f_objHshTable, ref FolderObj p_strFolder)
        {
            // Builds "\A\B\C" by walking parent links upward and prepending each name. It stops at
            // ID -2, at parent -4, at the first ID missing from the table, or at an ID already
            // walked (a folder that is its own ancestor).
            string strPath = string.Empty;
            // The starting ID is marked as visited in advance, so a chain that leads back to it
            // ends the walk.
            HashSet<string> hsVisitedIds = new HashSet<string> { p_strFolder.FolderId };

            try
            {
                FolderObj sFolder = p_strFolder;
                // Example: for folder 12 "Sub" with parent 10, and folder 10 "Inbox" with parent
                // -4, the first step gives "\Sub" and moves to 10. The second gives "\Inbox\Sub"
                // and moves to -4, which ends the loop.
                do
                {
                    // FolderId must be numeric. A non-numeric ID throws, and the catch returns
                    // whatever path was built so far.
                    int n_folderId = int.Parse(sFolder.FolderId);
                    if (n_folderId == -2)
                    {
                        break;//Stop if folder id is not upto norm
                    }

                    FolderObj sTemp;
                    if (f_objHshTable.ContainsKey(sFolder.FolderId))
                    {
                        sTemp = (FolderObj)f_objHshTable[sFolder.FolderId];
                        // The walk advances by overwriting sFolder.FolderId with the parent ID
                        // after the current name is prepended.
                        sFolder.FolderId = sTemp.ParentFolderId;
                        strPath = @"\" + sTemp.strFolderName + strPath;
                    }
                    else
                    {
                        // An ID missing from the table ends the walk differently: the starting
                        // folder's entry is reparented to m_parentFolderId and written back, and
                        // that parent's name is prepended before stopping.
                        FolderObj sTempobj = (FolderObj)f_objHshTable[p_strFolder.FolderId];
                        sTempobj.ParentFolderId = m_parentFolderId;
                        f_objHshTable[p_strFolder.FolderId] = sTempobj;
                        sTemp = (FolderObj)f_objHshTable[m_parentFolderId];
                        strPath = @"\" + sTemp.strFolderName + strPath;
                        break;
                    }


                }
                while (sFolder.FolderId != "-4" && hsVisitedIds.Add(sFolder.FolderId));



            }
            catch (System.Exception sysEx)
            {
                m_objLogger.Error(sysEx.Message);
                m_objLogger.Error(sysEx.StackTrace.ToString());
            }
            // A walk that starts at ID -2 returns the empty string.
            return strPath;
        }

        #endregion

        #endregion
    }
}
