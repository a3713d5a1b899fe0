#region NameSpace
using System;
using TORTEZA;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using log4net;
using log4net.Config;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using TimeZoneConverter;
#endregion
namespace OLKFileReader
{
    internal partial class OLKReader16 : IOLKReader, TORTEZA.Reader.Reader2.IReader2, TORTEZA.Reader.IReader
    {
        #region GLOBAL

        #region Events' Prototypes
        #region Reader 0
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.MailboxFound eGetMailbox;
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.FolderFound eGetFolder;
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.MailFound eGetMail;
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.AttachmentFound eGetAttachment;
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.UpdatePercentage eGetPercentage;
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.FolderItemsCompletion eFolderItemsCompletion;
        #endregion

        #region Reader 2
        /// <summary>
        /// Event called when calendar is found.
        /// </summary>
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.Reader2.CalendarFound eventCalendarFound;
        /// <summary>
        /// Event called when contact is found.
        /// </summary>
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.Reader2.ContactFound eventContactFound;
        /// <summary>
        /// Event called when distribution list is found.
        /// </summary>
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.Reader2.DistributionListFound eventDistListFound;
        /// <summary>
        /// Event called when journal is found.
        /// </summary>
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.Reader2.JournalFound eventJournalFound;
        /// <summary>
        /// Event called when note is found.
        /// </summary>
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.Reader2.NoteFound eventNoteFound;
        /// <summary>
        /// Event called when task is found.
        /// </summary>
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
		    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            public event TORTEZA.Reader.Reader2.TaskFound eventTaskFound;
        #endregion
        #endregion

        #region Reader 2.0
        /// <summary>
        /// The setter changes only m_Guid. m_strReaderID is computed once in the constructors, so
        /// setting this later leaves the two out of step.
        /// </summary>
        public System.Guid m_ReaderGuid
        {
            get { return m_Guid; }
            set { m_Guid = value; }
        }
        internal System.Guid m_Guid;
        /// <summary>
        /// Writes only m_FolderPath. m_strTempFolderPath is a separate field and is not updated by
        /// this setter.
        /// </summary>
        public string m_strDestFolderPath
        {
            get { return m_FolderPath; }
            set { m_FolderPath = value; }
        }
        internal string m_FolderPath;

        public string m_strSrcFilePath
        {
            get { return m_SrcFilePath; }
            set { m_SrcFilePath = value; }
        }
        internal string m_SrcFilePath;
        #endregion

        #region Globals
        internal string m_strReaderID;
        internal bool m_blStopScanning = false;
        internal string m_strTempFolderPath = null;
        internal string m_strMailBoxID = string.Empty;
        internal string m_StrFileName = string.Empty;
        internal string m_strMailBoxName = string.Empty;
        internal int f_RecoveredFolderCnt = 0;
        /// <summary>
        /// Null until assigned. Unlike m_objOlkFolders, it is not created with the instance.
        /// </summary>
        internal Hashtable m_objHshTable = null;
        internal bool blIscreateEml = false;
        internal bool m_blScanningIsInProgress = false;
        internal Hashtable m_objOlkFolders = new Hashtable();
        #endregion
        #endregion
        #region CTOR
		#region Enhacements_4.0.5
        /// <summary>
        /// Empty at construction. Kept per instance, unlike the static fields.
        /// </summary>
        internal List<string> lstraisedFolders = new List<string>();
        internal List<string> lstWaitingFolders = new List<string>();
        /// <summary>
        /// Static logger shared by all instances of this class.
        /// </summary>
        internal static ILog m_objLogger;

        #region GLOBAL VARIABLES
        protected bool m_blRest;
        internal TORTEZA.SysMessagingItems.Mail m_MailObj = null;
        internal AppointmentItem m_AppointmentObj = null;
        internal ContactItem m_ContactObj = null;
        internal NoteItem m_NoteObj = null;
        internal TaskItem m_TaskObj = null;
        internal short m_PreviousPercent = 0;

        internal string m_parentFolderId = null;
        internal bool m_IsUseWrapperRerader = false;

        internal string m_CalFolderPath = null;
        internal string m_NoteFolderPath = null;
        internal string m_TaskFolderPath = null;

        /// <summary>
        /// Static, so one count is shared by every reader instance in the process rather than kept
        /// per reader.
        /// </summary>
        internal static int m_orphanCount;
        internal byte[] btPattern = new byte[] { 0x0D, 0x0D };

        #region Attempt-4 Mapping of Messages

        /// <summary>
        /// To keep Mapping of Message And Folder Path
        /// </summary>
        internal Dictionary<string,
            Dictionary<object, string>>
            m_dicMappingFlderToMail =
            new Dictionary<string, Dictionary<object, string>>();

        internal Dictionary<string, string> m_dicAllOlkFilePaths =
            new Dictionary<string, string>();

        //A CategoryID to Category Name Mapping Dictionary
        internal Dictionary<int, string> m_dicCategories = new Dictionary<int, string>();

        #endregion
        #endregion

        /// <summary>
        /// Key-only constructor. Source path, destination and temp folder stay null, the Guid stays
        /// Guid.Empty and m_strReaderID stays null until they are assigned elsewhere.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public OLKReader16(string p_strkey)
        {
            #region Algorithm
            /*
              1.Check Empty or Null condition || key does not match
              2.Throw error if above two condition fails 
              3.Log4Net Configuration
             */
            #endregion
            if (String.IsNullOrEmpty(p_strkey)) throw new System.ArgumentNullException("p_strkey");
            // The ordinal, case-sensitive compare rejects any other key by throwing before logging
            // is configured, so no instance exists without this exact string.
            if (!("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))) throw new System.Exception();
            // log4net is configured from the application config file. Every constructor does this,
            // so each new reader reconfigures logging for the whole process.
            XmlConfigurator.Configure();
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public OLKReader16(string p_strkey, string p_strFilePath, string p_tempStoragePath)
        {
            #region Algorithm
            /*
              1.Check Empty or Null condition || key does not match
              2.Throw error if above two condition fails 
              3.Log4Net Configuration
              4.Assign FilePath and Temporary Folder Path
             */
            #endregion
            if (String.IsNullOrEmpty(p_strkey)) throw new System.ArgumentNullException("p_strkey");
            if (!("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))) throw new System.Exception();
            XmlConfigurator.Configure();
            // Each standalone reader gets a new Guid. m_strReaderID is derived from it below, so
            // the two match after construction.
            this.m_ReaderGuid = System.Guid.NewGuid();
            this.m_strSrcFilePath = p_strFilePath;
            this.m_strDestFolderPath = p_tempStoragePath;
            // Destination and temp folder start as the same path. They are separate fields, so
            // setting m_strDestFolderPath later does not move m_strTempFolderPath.
            this.m_strTempFolderPath = p_tempStoragePath;
            // Convert.ToString on a Guid gives the default "D" form: 36 lowercase characters with
            // hyphens and no braces.
            this.m_strReaderID = System.Convert.ToString(this.m_ReaderGuid);
        }

        /// <summary>
        /// Constructor for a reader created under a parent wrapper reader. Apart from the Guid and
        /// the wrapper flag, it matches the three-argument constructor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public OLKReader16(string p_strkey, string p_strFilePath, string p_tempStoragePath, System.Guid p_ParentWrapperReaderID)
        {
            #region Algorithm
            /*
              1.Check Empty or Null condition || key does not match
              2.Throw error if above two condition fails 
              3.Log4Net Configuration
              4.Assign FilePath and Temporary Folder Path
             */
            #endregion
            if (String.IsNullOrEmpty(p_strkey)) throw new System.ArgumentNullException("p_strkey");
            if (!("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))) throw new System.Exception();
            XmlConfigurator.Configure();
            // The parent wrapper's Guid is reused instead of a new one, so this reader carries the
            // wrapper's ID. The flag set below records that this constructor was used.
            this.m_ReaderGuid = p_ParentWrapperReaderID;
            this.m_strSrcFilePath = p_strFilePath;
            this.m_strDestFolderPath = p_tempStoragePath;
            this.m_strTempFolderPath = p_tempStoragePath;
            this.m_strReaderID = System.Convert.ToString(this.m_ReaderGuid);
            m_IsUseWrapperRerader = true;
        }
        #endregion
        #endregion

        #region Scan Functions
        /// <summary>
        /// Entry point that chooses the scan from the source path and the scan params. It returns
        /// the chosen scan's result, or false when no scan applies.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public bool Scan(TORTEZA.MailExaminerCommon.ScanParams p_objScanParams)
        {
            #region ALG
            /*
				1.Performs scanning Single file or full file scanning
				2.Scan profile is decided
			*/

            #endregion
            if (System.IO.File.Exists(this.m_strSrcFilePath))
            {
                // File.Exists is false for a directory, so only a single file lands here, and it
                // is always scanned in depth. The requested scan type is ignored for single files.
                return AdvanceScanForSingleFile(p_objScanParams);
            }
            else
            {
                // A folder source, or a path that does not exist, picks its scan by type. Only
                // ADVANCE_SCAN and QUICK_SCAN are handled.
                if (p_objScanParams.m_objScanType == TORTEZA.MailExaminerCommon.ScanType.ADVANCE_SCAN)
                    return AdvanceScan(p_objScanParams);
                if (p_objScanParams.m_objScanType == TORTEZA.MailExaminerCommon.ScanType.QUICK_SCAN)
                    return QuickScan(p_objScanParams);
            }
            // Reached when the source is not an existing file and the scan type is neither of the
            // two above. No scan runs and no event is raised.
            return false;
        }
        #endregion

        #region Record ids
        // .olk15 record files (readOlk15File) are little-endian: descriptors [id][2 bytes][type]
        // [Int32 size], then the values in the same order. Ids are given as type/id, in hex.
        // The item and parent ids are the ones the note, task, contact and event files use.
        // Folder files (.olk15Folder), read by getColumnNameForFolder:
        //   03/00 FolderId         03/52 ParentId (-2 or -4 at the top)
        //   03/01 FolderType (1 calendar, 2 mail, 4 journal, 5 contacts)   1F/01 FolderName
        // Message files (.olk15Message), read by getColumnNameForEmail; texts, dates and flags
        // follow the event file (1F/01 body, 1F/02 subject, 4D/01 sent, 4D/02 received,
        // 0B/7D unread, 0B/09 reminder set, 0D/0B To), the follow-up dates follow the task file:
        //   03/00 ItemId           03/52 ParentId          03/07 message source reference
        //   1F/01 Body             1F/02 Subject           1F/03 ConversationTopic
        //   1E/04 MessageId        1E/05 HeaderInfo        1E/06 CalAttachment (iCalendar text)
        //   0D/01 From             0D/0B To                0D/0C CC
        //   0D/0D Bcc              0D/0E SentOnBehalfOfEmailAddress (lists read by readEmbeededValue)
        //   0D/21, 0D/05 attachment list (readAttachmentProperty)   0D/80 category ids
        //   4D/01 SentTime         4D/02 ReceivedTime      4D/10 LastModificationTime
        //   4D/09 FlagStartBy      4D/0B FlagDueBy         4D/0C ReminderTime    4D/0A CompletedTime
        //   0B/7D Unread           0B/09 ReminderSet (both stored inverted: 0 means set)
        //   02/81 Importance ("2" high, "4" low, as the task priority)
        // Attachment entries (getAttColumnName): 1F/01 file name, 14/2C reference of the
        // .olk15MsgAttachment file.
        // People entries (readSingleItem): 1E/01 address, 1F/01 name.
        // Contact files (getColumnNameForContact) hold the e-mail addresses as 1F/10 home, 1F/11
        // work, 1F/12 other, and category ids as 0D/80.
        #endregion

        #region Helpers
        /// <summary>
        /// Names the mailbox after the scanned folder or file, keeps one mailbox id per reader and
        /// raises eGetMailbox. Folders and items carry this id and name.
        /// </summary>
        private void raiseMailboxFoundEvent()
        {
            try
            {
                m_strMailBoxName = m_StrFileName;
                if (string.IsNullOrEmpty(m_strMailBoxID))
                    m_strMailBoxID = System.Guid.NewGuid().ToString();
                if (eGetMailbox != null)
                    eGetMailbox(m_strMailBoxID, m_strMailBoxName);
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Subfolders of a folder, by name; empty when the folder cannot be read.
        /// </summary>
        private DirectoryInfo[] getDirectoryInfo(string p_strPath)
        {
            try
            {
                return new DirectoryInfo(p_strPath).GetDirectories().OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase).ToArray();
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
                return new DirectoryInfo[0];
            }
        }

        /// <summary>
        /// Files of one folder that match the pattern, by name; empty when the folder cannot be
        /// read.
        /// </summary>
        private FileInfo[] getAllFiles(string p_strPath, string p_strPattern)
        {
            try
            {
                return new DirectoryInfo(p_strPath).GetFiles(p_strPattern).OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase).ToArray();
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
                return new FileInfo[0];
            }
        }

        /// <summary>
        /// Column of a folder record (ids above); empty for values that are skipped.
        /// </summary>
        private string getColumnNameForFolder(RecordInfo p_record)
        {
            string l_strColumnName = string.Empty;
            if (p_record.DataType == 0x03)
            {
                switch (p_record.Indentifier)
                {
                    case 0x00:
                        l_strColumnName = FolderProp.FolderId;
                        break;
                    case 0x52:
                        l_strColumnName = FolderProp.ParentId;
                        break;
                    case 0x01:
                        l_strColumnName = FolderProp.FolderType;
                        break;
                }
            }
            else if (p_record.DataType == 0x1F && p_record.Indentifier == 0x01)
                l_strColumnName = FolderProp.FolderName;
            return l_strColumnName;
        }

        /// <summary>
        /// Column of a message record (ids above); empty for values that are skipped.
        /// </summary>
        private string getColumnNameForEmail(RecordInfo p_record)
        {
            string l_strColumnName = string.Empty;
            if (p_record.DataType == 0x03)
            {
                switch (p_record.Indentifier)
                {
                    case 0x00:
                        l_strColumnName = EmailProp.ItemId;
                        break;
                    case 0x52:
                        l_strColumnName = EmailProp.ParentId;
                        break;
                    case 0x07:
                        l_strColumnName = EmailProp.MessageSourceFileName;
                        break;
                }
            }
            else if (p_record.DataType == 0x1F)
            {
                switch (p_record.Indentifier)
                {
                    case 0x01:
                        l_strColumnName = EmailProp.Body;
                        break;
                    case 0x02:
                        l_strColumnName = EmailProp.Subject;
                        break;
                    case 0x03:
                        l_strColumnName = EmailProp.ConversationTopic;
                        break;
                }
            }
            else if (p_record.DataType == 0x1E)
            {
                switch (p_record.Indentifier)
                {
                    case 0x04:
                        l_strColumnName = EmailProp.MessageId;
                        break;
                    case 0x05:
                        l_strColumnName = EmailProp.HeaderInfo;
                        break;
                    case 0x06:
                        l_strColumnName = EmailProp.CalAttachment;
                        break;
                }
            }
            else if (p_record.DataType == 0x0D)
            {
                switch (p_record.Indentifier)
                {
                    case 0x01:
                        l_strColumnName = EmailProp.From;
                        break;
                    case 0x0B:
                        l_strColumnName = EmailProp.To;
                        break;
                    case 0x0C:
                        l_strColumnName = EmailProp.CC;
                        break;
                    case 0x0D:
                        l_strColumnName = EmailProp.Bcc;
                        break;
                    case 0x0E:
                        l_strColumnName = EmailProp.SentOnBehalfOfEmailAddress;
                        break;
                    case 0x21:
                    case 0x05:
                        l_strColumnName = EmailProp.AttachmentName;
                        break;
                    case 0x80:
                        l_strColumnName = EmailProp.Categories;
                        break;
                }
            }
            else if (p_record.DataType == 0x4D)
            {
                switch (p_record.Indentifier)
                {
                    case 0x01:
                        l_strColumnName = EmailProp.SentTime;
                        break;
                    case 0x02:
                        l_strColumnName = EmailProp.ReceivedTime;
                        break;
                    case 0x10:
                        l_strColumnName = EmailProp.LastModificationTime;
                        break;
                    case 0x09:
                        l_strColumnName = EmailProp.FlagStartBy;
                        break;
                    case 0x0B:
                        l_strColumnName = EmailProp.FlagDueBy;
                        break;
                    case 0x0C:
                        l_strColumnName = EmailProp.ReminderTime;
                        break;
                    case 0x0A:
                        l_strColumnName = EmailProp.CompletedTime;
                        break;
                }
            }
            else if (p_record.DataType == 0x0B)
            {
                switch (p_record.Indentifier)
                {
                    case 0x7D:
                        l_strColumnName = EmailProp.Unread;
                        break;
                    case 0x09:
                        l_strColumnName = EmailProp.ReminderSet;
                        break;
                }
            }
            else if (p_record.DataType == 0x02 && p_record.Indentifier == 0x81)
                l_strColumnName = EmailProp.Importance;
            return l_strColumnName;
        }

        /// <summary>
        /// Column of a value inside one attachment entry (ids above); empty for values that are
        /// skipped.
        /// </summary>
        private string getAttColumnName(RecordInfo p_record)
        {
            string l_strColumnName = string.Empty;
            if (p_record.DataType == 0x1F && p_record.Indentifier == 0x01)
                l_strColumnName = AttachmentProp.AttachmentName;
            else if (p_record.DataType == 0x14 && p_record.Indentifier == 0x2C)
                l_strColumnName = AttachmentProp.AttachmentFileName;
            return l_strColumnName;
        }

        /// <summary>
        /// One entry of a people list, laid out as in readSingleItemForEvent: a 2-byte count, 10
        /// skipped bytes, descriptors [id][2 bytes][type][Int32 size], then the values. Gives
        /// "name&lt;address&gt;", or the address alone when there is no name.
        /// </summary>
        private string readSingleItem(byte[] p_btItem)
        {
            string l_strAddress = string.Empty;
            string l_strName = string.Empty;
            try
            {
                using (BinaryReader l_objBr = new BinaryReader(new MemoryStream(p_btItem)))
                {
                    ushort l_count = l_objBr.ReadUInt16();
                    l_objBr.BaseStream.Position += 10;
                    List<RecordInfo> l_lstRecords = new List<RecordInfo>();
                    for (int i = 0; i < l_count; i++)
                    {
                        RecordInfo l_Record = new RecordInfo();
                        l_Record.Indentifier = l_objBr.ReadByte();
                        l_objBr.BaseStream.Position += 2;
                        l_Record.DataType = l_objBr.ReadByte();
                        l_Record.Size = l_objBr.ReadInt32();
                        l_lstRecords.Add(l_Record);
                    }
                    foreach (RecordInfo l_Record in l_lstRecords)
                    {
                        byte[] l_btValue = l_objBr.ReadBytes(l_Record.Size);
                        if (l_Record.DataType == 0x1E && l_Record.Indentifier == 1)
                            l_strAddress = System.Text.Encoding.UTF8.GetString(l_btValue);
                        else if (l_Record.DataType == 0x1F && l_Record.Indentifier == 1)
                            l_strName = System.Text.Encoding.Unicode.GetString(l_btValue);
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogger.Error(Ex.Message);
                m_objLogger.Error(Ex.StackTrace.ToString());
            }
            return string.IsNullOrEmpty(l_strName) ? l_strAddress : l_strName + "<" + l_strAddress + ">";
        }

        /// <summary>
        /// Swaps the byte order of a 2-byte value.
        /// </summary>
        private ushort ReverseBytes(ushort p_value)
        {
            return (ushort)((p_value >> 8) | (p_value << 8));
        }

        /// <summary>
        /// Swaps the byte order of a 4-byte value, e.g. a big-endian id read by BinaryReader.
        /// </summary>
        private uint ReverseBytes(uint p_value)
        {
            return (p_value >> 24) | ((p_value >> 8) & 0xFF00) | ((p_value << 8) & 0xFF0000) | (p_value << 24);
        }
        #endregion

    }
}
