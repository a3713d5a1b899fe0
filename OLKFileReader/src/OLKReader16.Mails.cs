/*
 * Reads Outlook message files from disk and turns each one into a mail item that is reported to
 * listeners. A counting pass first totals the "*.olk15Message" files in every subfolder of the
 * first directory given, so that progress can be scaled. A reading pass then loads each file into
 * a DataTable and copies the last row into an EmailItem. That item is wrapped in a Mail, linked to
 * its folder or to a newly made recovered folder, optionally written out as an EML file, and
 * raised through eGetMail. The methods share the stop flag, the folder-to-mail map, the folder
 * hash tables and the recovered-folder counter, so they must run on the reader instance that holds
 * them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Net.Mail;
using System.Data;
using System.IO;
using System.Linq;
using System;
using TORTEZA.MailExaminerCommon;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using log4net;
using TORTEZA.SysReader2Helper;
 
namespace OLKFileReader
{
  internal partial class OLKReader16: IOLKReader, TORTEZA.Reader.Reader2.IReader2, TORTEZA.Reader.IReader
  {

        #region Implementation Of Reader API
          /// <summary>
          /// Only f_Alldir[0] is scanned: its subfolders are listed and each is searched for
          /// message files. The stop flag is checked before each subfolder and before each file, so
          /// a stop takes effect after the current message.
          /// </summary>
          private void readAllMessages(DirectoryInfo[] f_Alldir)
          {

              FileInfo[] arrFiles = null;
              DataTable dt = null;
              uint f_MsgCount = 0;
              Int16 f_PercentCompleted = 0;

              int f_TotalMessageCount = 0;

              try
              {
                  // The total is counted before any file is read because the percent formula below
                  // needs it as its divisor. If the count pass fails and returns 0, the first
                  // division throws.
                  f_TotalMessageCount = getAllMessageCount(f_Alldir);
                  // An empty array throws here; the outer catch logs the error and nothing is
                  // read.
                  string f_MessagesPath = f_Alldir[0].FullName;
                  DirectoryInfo[] f_AllMessagesdir = getDirectoryInfo(f_MessagesPath);
                  for (int y = 0; y < f_AllMessagesdir.Length; y++)
                  {
                      if (m_blStopScanning)
                          break;
                      // This pattern must match the one used in getAllMessageCount, or the percent
                      // will not end near 100.
                      string filetype = "*.olk15Message";

                      // Each subfolder is listed once, before any of its files are read.
                      arrFiles = getAllFiles(f_AllMessagesdir[y].FullName, filetype);

                      foreach (FileInfo f in arrFiles)
                      {
                          if (m_blStopScanning)
                              break;
                          // olkFilePath is set before readDataTable and ProcessSingleMail run, so
                          // the folder-to-mail map can record where each mail came from.
                          dt = readOlk15File(f.FullName);
                          EmailItem objEmailItem = new EmailItem();
                          objEmailItem.olkFilePath = f.FullName;
                          readDataTable(dt, ref objEmailItem);
                          // The count passed here is the value before it is incremented, so the
                          // first message gets index 0 in its EML name. The return value is
                          // ignored, so a mail that fails still advances the count and the
                          // progress.
                          ProcessSingleMail(ref objEmailItem, f_MsgCount, null);
                              f_MsgCount++;
                              // Progress runs from 10 to 100: the first 10 percent is left for
                              // earlier work and the scan fills the other 90. For example, 50 of
                              // 200 messages gives 50*90/200+10 = 32. The unsigned product divided
                              // by the int total is computed as long; a total of zero throws
                              // DivideByZeroException, which the outer catch logs.
                              f_PercentCompleted = (Int16)((f_MsgCount * 90) / f_TotalMessageCount + 10);
                              // Progress is reported only when the new percent is above the last
                              // one stored, which avoids repeated updates for the same value.
                              if (f_PercentCompleted > m_PreviousPercent)
                                  updateReaderPercent(f_PercentCompleted);

                          dt = null;
                      }

                  }
              }
              catch (Exception ex)
              {
                  // The message count is added to the log only in the zero-total case, which is
                  // the case where the percent division throws.
                  if (f_TotalMessageCount == 0)
                      m_objLogger.Error("Message Count :" + f_MsgCount);
                  m_objLogger.Error(ex.Message);
                  m_objLogger.Error(ex.StackTrace.ToString());
              }
          }
          /// <summary>
          /// Sums the file counts over the same subfolders that readAllMessages walks. For example,
          /// subfolders holding 3 and 5 files give 8. If an error occurs part way through, it is
          /// logged and the sum reached so far is returned.
          /// </summary>
          private int getAllMessageCount(DirectoryInfo[] f_Alldir)
          {
              int f_TotalMessageCount = 0;
              FileInfo[] arrFiles = null;
              try
              {
                  string f_MessagesPath = f_Alldir[0].FullName;
                  DirectoryInfo[] f_AllMessagesdir = getDirectoryInfo(f_MessagesPath);
                  for (int y = 0; y < f_AllMessagesdir.Length; y++)
                  {
                      string filetype = "*.olk15Message";
                      arrFiles = getAllFiles(f_AllMessagesdir[y].FullName, filetype);
                      f_TotalMessageCount += arrFiles.Length;
                  }

              }
              catch (Exception ex)
              {
                  m_objLogger.Error(ex.Message);
                  m_objLogger.Error(ex.StackTrace.ToString());
              }
              return f_TotalMessageCount;
          }
          /// <summary>
          /// Only the last row of the table is read, and each column is copied into the EmailItem
          /// field of the same name. Each column has its own try/catch, so a value that cannot be
          /// cast loses only that one field. An empty table makes the Rows index -1, which throws;
          /// the outer catch logs it, and the item keeps only its olkFilePath.
          /// </summary>
          private void readDataTable(DataTable f_objDataTable, ref EmailItem objEmail)
          {
              try
              {
                  DataRow drDataItem = f_objDataTable.Rows[f_objDataTable.Rows.Count - 1];
                  foreach (DataColumn column in drDataItem.Table.Columns)
                  {
                      try
                      {
                          // DBNull and empty values are skipped, so the matching EmailItem fields
                          // keep their default values rather than being overwritten.
                          if (drDataItem[column.ColumnName] != System.DBNull.Value && drDataItem[column.ColumnName].ToString() != null
                              && drDataItem[column.ColumnName].ToString() != string.Empty)
                          {
                              // Columns whose names are not listed below are ignored.
                              switch (column.ColumnName)
                              {
                                  case "Importance":
                                      objEmail.Importance = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "Subject":
                                      objEmail.Subject = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "ConversationTopic":
                                      objEmail.ConversationTopic = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "To":
                                      objEmail.To = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "SentOnBehalfOfEmailAddress":
                                      objEmail.SentOnBehalfOfEmailAddress = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "CC":
                                      objEmail.CC = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "Bcc":
                                      objEmail.Bcc = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "From":
                                      objEmail.From = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "HeaderInfo":
                                      objEmail.HeaderInfo = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "Body":
                                      objEmail.Body = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "MessageId":
                                      objEmail.MessageId = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "LastModificationTime":
                                      // These date and flag columns are unboxed with direct casts.
                                      // A cell holding any other type throws InvalidCastException,
                                      // which the inner catch logs.
                                      objEmail.LastModificationTime =(DateTime) drDataItem[column.ColumnName];
                                      break;
                                  case "SentTime":
                                      objEmail.SentTime = (DateTime)drDataItem[column.ColumnName];
                                      break;
                                  case "ReceivedTime":
                                      objEmail.ReceivedTime =(DateTime) drDataItem[column.ColumnName];
                                      break;
                                  case "FlagStartBy":
                                      objEmail.FlagStartBy = (DateTime)drDataItem[column.ColumnName];
                                      break;
                                  case "FlagDueBy":
                                      objEmail.FlagDueBy = (DateTime)drDataItem[column.ColumnName];
                                      break;
                                  case "ReminderTime":
                                      objEmail.ReminderTime = (DateTime)drDataItem[column.ColumnName];
                                      break;
                                  case "CompletedTime":
                                      objEmail.CompletedTime = (DateTime)drDataItem[column.ColumnName];
                                      break;
                                  case "ReminderSet":
                                      objEmail.ReminderSet = (bool)drDataItem[column.ColumnName];
                                      break;
                                  case "ItemId":
                                      objEmail.ItemId = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "ParentId":
                                      objEmail.ParentId = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "MessageSourceFileName":
                                      objEmail.MessageSourceFileName = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "AttachmentName":
                                      objEmail.AttachmentName = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "AttachmentFileName":
                                      objEmail.AttachmentSourceFileNo = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "AttachmentCount":
                                      objEmail.AttachmentCount = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "Unread":
                                      objEmail.Unread = (bool)drDataItem[column.ColumnName];
                                      break;
                                  case "Categories":
                                      objEmail.Categories = drDataItem[column.ColumnName].ToString();
                                      break;
                                  case "CalAttachment":
                                      objEmail.CalAttachment = drDataItem[column.ColumnName].ToString();
                                      break;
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
          /// Builds a Mail whose MailID is made from the reader id, the mailbox id, ParentId and
          /// ItemId, and maps the EmailItem onto it. It returns true only when raiseEmailFoundEvent
          /// succeeds. readAllMessages passes null GetParams, so on that path the filter branch is
          /// never taken.
          /// </summary>
          private bool ProcessSingleMail(ref EmailItem f_objEmailItem, uint p_msgCount, GetParams p_objGetParams)
          {
              bool f_blnReturn = false;

              Dictionary<object, string> f_objFolder = null;
              Mail sysEmail = null;
              MailID newEmailID = null;
              bool f_blnFiterFound = false;
              SysReader2CommanMethods objReader2Helper = null;
              try
              {
                  sysEmail = new Mail();

                  newEmailID = new MailID(m_strReaderID, m_strMailBoxID, f_objEmailItem.ParentId, f_objEmailItem.ItemId);
                  sysEmail.m_objMailID = newEmailID;
                  sysEmail.m_objIPMClassType= IPMClassType.Email;
                  //Map all info to mail item
                  SysMapEmailProperties(ref sysEmail, ref f_objEmailItem);


                  // The map from folder id to mail (MailID to source file path) is kept only while
                  // scanning is in progress. An exception from Add is caught below, so that mail
                  // is not raised and the method returns false.
                  if (m_blScanningIsInProgress)
                  {
                      // maintain the link between Mail and folder
                      if (!m_dicMappingFlderToMail.ContainsKey(f_objEmailItem.ParentId))
                      {
                          Dictionary<object, string> f_objMailDict = new Dictionary<object, string>();
                          f_objMailDict.Add(newEmailID, f_objEmailItem.olkFilePath);
                          m_dicMappingFlderToMail.Add(f_objEmailItem.ParentId, f_objMailDict);
                      }
                      else
                      {
                          m_dicMappingFlderToMail.TryGetValue(f_objEmailItem.ParentId, out f_objFolder);
                          f_objFolder.Add(newEmailID, f_objEmailItem.olkFilePath);
                      }
                  }

                  // When an email filter is supplied, applyFilter sets f_blnFiterFound by
                  // reference, and the mail is raised only when it matches. Any other params, or
                  // none, raise every mail.
                  if (p_objGetParams != null && p_objGetParams.ObjectFilter != null && p_objGetParams.ObjectFilter.bIsEmailFilter)
                  {
                          objReader2Helper = new SysReader2CommanMethods();
                          objReader2Helper.applyFilter(ref f_blnFiterFound, p_objGetParams, sysEmail, MailItemType.MAIL);
                          if (f_blnFiterFound)
                              if (raiseEmailFoundEvent(ref sysEmail, ref f_objEmailItem, p_msgCount))
                                  f_blnReturn = true;
                  }
                  else
                  {
                      if (raiseEmailFoundEvent(ref sysEmail, ref f_objEmailItem, p_msgCount))
                          f_blnReturn = true;
                  }
              }
              catch (Exception ex)
              {
                  f_blnReturn = false;
                  m_objLogger.Error(ex.Message);
                  m_objLogger.Error(ex.StackTrace.ToString());
              }
              finally
              {
                  // Clearing these locals has no effect on the caller's EmailItem.
                  if (sysEmail != null) sysEmail = null;
                  if (newEmailID != null) newEmailID = null;
              }

              return f_blnReturn;
          }
          /// <summary>
          /// Sets the folder path of the mail and keeps the folder item counts up to date before
          /// raising the mail. It returns true once eGetMail has been raised, or would have been
          /// raised with no subscriber, and false if an exception occurs.
          /// </summary>
          private bool raiseEmailFoundEvent(ref Mail sysEmail, ref EmailItem f_objEmailItem, uint p_msgCount)
          {
              bool f_blnReturn = false;
              try
              {

                  // Every mail's folder id is tagged NOTES here, whichever branch follows.
                  sysEmail.m_objMailID.m_objFolderID.m_FolderType = FolderType.NOTES;
                  if (m_objHshTable.ContainsKey(f_objEmailItem.ParentId))
                  {
                      // For example, with mailbox name Box and a folder path of \Inbox from
                      // getFolderPath, the path becomes \Box\Inbox\.
                      sysEmail.FolderPath = @"\" + m_strMailBoxName + getFolderPath(ref m_objHshTable, f_objEmailItem.ParentId) + "\\";


                      if (m_blScanningIsInProgress) // if both the scanning processes are under way
                      {
                          try
                          {
                              // A missing entry or an entry of another type throws, and the empty
                              // catch skips only the count. Storing the folder back keeps the
                              // increment even if Folder is a value type.
                              Folder olkFolder = (Folder)m_objOlkFolders[f_objEmailItem.ParentId];
                              olkFolder.FolderItemCount++;
                              m_objOlkFolders[f_objEmailItem.ParentId] = olkFolder;
                          }
                          catch
                          {
                          }
                      }
                  }
                  else
                  {
                      // The counter is incremented first, so the first unknown parent becomes
                      // "Recovered Folder(1)", placed directly under the mailbox id.
                      f_RecoveredFolderCnt++;
                      FolderObj objFolder = new FolderObj();
                      objFolder.FolderId = f_objEmailItem.ParentId;
                      objFolder.ParentFolderId = m_strMailBoxID;
                      objFolder.strFolderName = "Recovered Folder(" + f_RecoveredFolderCnt + ")";
                      objFolder.FolderType = FolderType.NOTES.ToString();
                      // Later mails with the same ParentId take the known-folder branch above,
                      // which increments this folder's count instead of making another one.
                      m_objHshTable[objFolder.FolderId] = objFolder; // Added to Hash so that 2nd time no new folder will be created.

                      Folder NewMailfolder = new Folder(new FolderID(m_strReaderID, m_strMailBoxID, objFolder.FolderId), m_strMailBoxName, m_strMailBoxID, objFolder.strFolderName);
                      NewMailfolder.m_folderPath = getFolderPath(ref m_objHshTable, ref objFolder);
                      NewMailfolder.m_FolderType = FolderType.NOTES;
                      // The count starts at 1 for the mail that caused the folder to be made.
                      NewMailfolder.FolderItemCount = 1;
                      NewMailfolder.m_folderPath = @"\" + m_strMailBoxName + NewMailfolder.m_folderPath + "\\";
                      sysEmail.FolderPath = NewMailfolder.m_folderPath;
                      m_objOlkFolders[NewMailfolder.m_objFolderID.m_strFolderID] = NewMailfolder; // Added to Hash so that item count can be procesed
                      // eGetFolder is raised before eGetMail, so handlers learn of the new folder
                      // before any mail that points to it.
                      if (eGetFolder != null)
                          eGetFolder(NewMailfolder);
                  }

                  // The EML file is written before eGetMail is raised, so m_strEMLFilePath is already set
                  // when handlers run. If writing fails, the error is logged and the mail is still
                  // raised.
                  if (blIscreateEml)
                  {
                      createEml(sysEmail, p_msgCount);
                  }
                  if (eGetMail != null)
                      eGetMail(sysEmail);
                  f_blnReturn = true;
              }
              catch (Exception ex)
              {
                  f_blnReturn = false;
                  m_objLogger.Error(ex.Message);
                  m_objLogger.Error(ex.StackTrace.ToString());
              }
              return f_blnReturn;
          }
          /// <summary>
          /// Names the file from the reader, the folder and the message index, writes it into
          /// m_strDestFolderPath, and records the path on the mail. Errors are logged and not
          /// rethrown.
          /// </summary>
          private void createEml(Mail sysEmail, uint p_MsgCount)
          {
              try
              {
                  //Create eml with file name as ReaderID_FolderID_UIN
                  string strEMLFileName = getGenericEMLName(sysEmail.m_objMailID, p_MsgCount);
                  var dest = Path.Combine(m_strDestFolderPath, strEMLFileName);
                  MailManipulator objMailModifier = new MailManipulator();
                  objMailModifier.convertEmailItemToEml(ref sysEmail, dest, m_strTempFolderPath);
                  objMailModifier = null;
                  // The path is set only after convertEmailItemToEml returns, so a failed
                  // conversion leaves m_strEMLFilePath unchanged.
                  sysEmail.m_strEMLFilePath = dest;
              }
              catch (Exception ex)
              {
                  m_objLogger.Error(ex.Message);
                  m_objLogger.Error(ex.StackTrace.ToString());
              }
          }

          /// <summary>
          /// Builds readerId_folderId_index.eml. For example, reader R1, folder F7 and index 12
          /// give R1_F7_12.eml. With a null MailID, only the reader id is returned, with no
          /// extension. An exception part way through returns whatever has been appended so far.
          /// </summary>
          private string getGenericEMLName(MailID p_objMailID, uint p_iMessageIndex)
          {
              StringBuilder f_strEmlFileName = new StringBuilder(m_strReaderID);
              string f_strUnderScore = "_";
              try
              {

                  if (p_objMailID != null)
                  {
                      f_strEmlFileName.Append(f_strUnderScore);
                      f_strEmlFileName.Append(p_objMailID.m_objFolderID.m_strFolderID);
                      f_strEmlFileName.Append(f_strUnderScore);
                      f_strEmlFileName.Append(p_iMessageIndex.ToString());
                      f_strEmlFileName.Append(".eml");
                  }
              }
              catch (Exception ex)
              {
                  m_objLogger.Error(ex.Message);
                  m_objLogger.Error(ex.StackTrace.ToString());
              }
              return f_strEmlFileName.ToString();
          }

          private string ExtractEmail(string p_strEmailAddress)
          {
              try
              {
                  if (p_strEmailAddress.Contains('<') && p_strEmailAddress.Contains('>'))
                  {
                      int iStart = p_strEmailAddress.IndexOf('<') + 1;
                      int iEnd = p_strEmailAddress.IndexOf('>');
                      // For "x>y<z>", iStart is 4 and iEnd is 1, so the text is returned as it
                      // was.
                      if (iStart < iEnd)
                          p_strEmailAddress = p_strEmailAddress.Substring(iStart, iEnd - iStart);
                  }
              }
              catch (Exception ex)
              {
                  m_objLogger.Error(ex.Message);
                  m_objLogger.Error(ex.StackTrace.ToString());
              }
              return p_strEmailAddress;
          }
       #endregion

   }
}
