using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using TORTEZA.Reader;

namespace OLKFileReader
{
    public partial class OLKReader11 : IOLKReader
    {

        #region ..Local Variables..
        internal Guid m_Guid;
        internal string m_FolderPath;
        internal string m_SrcFilePath;
        internal static log4net.ILog m_objLogger;
        internal string m_strReaderID;
        /// <summary>
        /// The category loop checks this flag before reading each file.
        /// </summary>
        internal bool m_blStopScanning;
        internal string m_strTempFolderPath = null;
        internal string m_strMailBoxID = string.Empty;
        internal string m_StrFileName = string.Empty;
        internal string m_strMailBoxName = string.Empty;
        internal int f_RecoveredFolderCnt = 0;
        internal Hashtable m_objHshTable = null;
        internal bool blIscreateEml = false;
        internal bool m_blScanningIsInProgress = false;
        internal Hashtable m_objOlkFolders = new Hashtable();
        internal List<string> lstraisedFolders = new List<string>();
        internal List<string> lstWaitingFolders = new List<string>();
        /// <summary>
        /// Variable to check whether OLK file has further data to process.
        /// </summary>
        protected bool m_blRest;
        /// <summary>
        /// Variable to store previous loop iteration percentage value to avoid showing
        /// repeated percentage value to be displayed on the screen.
        /// </summary>
        internal short m_PreviousPercent = 0;
        internal bool m_ISUseWrapperReader = false;
        internal string m_CalFolderPath = null;
        internal string m_NoteFolderPath = null;
        internal string m_TaskFolderPath = null;

        internal Mail m_MailObj = null;
        internal AppointmentItem m_AppointmentObj = null;
        internal ContactItem m_ContactObj = null;
        internal NoteItem m_NoteObj = null;
        internal TaskItem m_TaskObj = null;

        internal Dictionary<string, Dictionary<object, string>> m_dicMappingFlderToMail = 
            new Dictionary<string, Dictionary<object, string>>();
        internal Dictionary<string, string> m_dicAllOlkFilePaths = new Dictionary<string, string>();
        internal Dictionary<int, string> m_dicCategories = new Dictionary<int, string>();
        internal byte[] btPattern = new byte[] { 0x0D, 0x0D };

        #endregion
        #region ...IOLKReader Methods...

        #region ..Events..

        public event TORTEZA.Reader.FolderItemsCompletion eFolderItemsCompletion;

        public event TORTEZA.Reader.AttachmentFound eGetAttachment;

        public event TORTEZA.Reader.FolderFound eGetFolder;

        public event TORTEZA.Reader.MailFound eGetMail;

        public event TORTEZA.Reader.MailboxFound eGetMailbox;

        public event TORTEZA.Reader.UpdatePercentage eGetPercentage;

        public event TORTEZA.Reader.Reader2.CalendarFound eventCalendarFound;

        public event TORTEZA.Reader.Reader2.ContactFound eventContactFound;

        public event TORTEZA.Reader.Reader2.DistributionListFound eventDistListFound;

        public event TORTEZA.Reader.Reader2.JournalFound eventJournalFound;

        public event TORTEZA.Reader.Reader2.NoteFound eventNoteFound;

        public event TORTEZA.Reader.Reader2.TaskFound eventTaskFound;

        #endregion


        #region ..Properties..

        /// <summary>
        /// m_strReaderID is copied from this Guid only in the constructors, so assigning it later
        /// does not change m_strReaderID.
        /// </summary>
        public Guid m_ReaderGuid
        {
            get

            {
                return m_Guid;
            }

            set

            {
                m_Guid = value;
            }
        }



        public string m_strDestFolderPath
        {
            get

            {
                return m_FolderPath;
            }

            set

            {
                m_FolderPath = value;
            }
        }

        public string m_strSrcFilePath
        {
            get

            {
                return m_SrcFilePath;
            }

            set

            {
                m_SrcFilePath = value;
            }
        }

        #endregion

        #region ..Constructors..
        /// <summary>
        /// To initiate OLKReader object
        /// </summary>
        public OLKReader11(string p_strkey)
        {

            if (string.IsNullOrEmpty(p_strkey))
                throw new ArgumentNullException("p_strkey");
            // The key must match exactly, with a case-sensitive comparison. Nothing is set up and
            // logging is not configured when it fails.
            if (!"<READER_ACCESS_KEY>".Equals(p_strkey))
                throw new Exception();
          
            // This constructor sets no paths, so m_Guid stays Guid.Empty and m_strReaderID stays
            // null until the properties are assigned.
            log4net.Config.XmlConfigurator.Configure();
        }

        /// <summary>
        /// To initiate OLKReader object with source file path and destination folder path
        /// </summary>
        /// <param name="p_strFilePath">Source .olk media file path</param>
        /// <param name="p_tempStoragePath"> string ptrDestFolderPath</param>
        public OLKReader11(string p_strkey, string p_strFilePath, string p_tempStoragePath)
        {
            
            if (string.IsNullOrEmpty(p_strkey))
                throw new ArgumentNullException("p_strkey");
            if (!"<READER_ACCESS_KEY>".Equals(p_strkey))
                throw new Exception();

            log4net.Config.XmlConfigurator.Configure();
            // Each reader built this way gets its own new identity.
            m_ReaderGuid = Guid.NewGuid();
            m_strSrcFilePath = p_strFilePath;
            m_strDestFolderPath = p_tempStoragePath;
            // The destination and temporary folders start as the same path.
            m_strTempFolderPath = p_tempStoragePath;
            m_strReaderID = Convert.ToString(m_ReaderGuid);

        }

        /// <summary>
        /// To initiate OLKReader object with source file path and destination folder path
        /// </summary>
        /// <param name="p_strFilePath">Source .olk media file path</param>
        /// <param name="p_tempStoragePath"> string ptrDestFolderPath</param>
        /// <param name="p_ParentWrapperReaderID">Guid of the parent wrapper reader, so that clients can call Stop on it</param>

        public OLKReader11(string p_strkey, string p_strFilePath, string p_tempStoragePath, Guid p_ParentWrapperReaderID)
        {

            if (string.IsNullOrEmpty(p_strkey))
                throw new ArgumentNullException("p_strkey");
            if (!"<READER_ACCESS_KEY>".Equals(p_strkey))
                throw new Exception();

            log4net.Config.XmlConfigurator.Configure();
            // This reader takes the parent's Guid instead of a new one, so a stop requested by
            // that ID applies to both readers.
            m_ReaderGuid = p_ParentWrapperReaderID;
            m_strSrcFilePath = p_strFilePath;
            m_strDestFolderPath = p_tempStoragePath;
            m_strTempFolderPath = p_tempStoragePath;
            m_strReaderID = Convert.ToString(m_ReaderGuid);
            // Only this constructor sets the wrapper flag; the other constructors leave it false.
            this.m_ISUseWrapperReader = true;
        }
        #endregion
        #endregion

        #region ..Record ids..
        // Each .olk14 record file holds records of a type byte, an id byte and a big-endian size
        // (readOlk14File). Folder files (.olk14Folder), read by getColumnNameForFolder:
        //   0x1F/0x01 FolderName    0x03/0x01 ParentId (0 or 4294967294 at the top)
        //   0x20/0x00 FolderId      0x20/0x01 FolderType ("1" sent, "2" inbox, "4" deleted, "5" drafts)
        // Message files (.olk14Message), read by getColumnNameForEmail; the ids follow the note,
        // task and event files:
        //   0x20/0x00 ItemId        0x03/0x01 ParentId      0x03/0x07 number n of x27_<n>.olk14MsgSource
        //   0x1F/0x01 Subject       0x1F/0x02 Body          0x1F/0x03 ConversationTopic
        //   0x1E/0x04 MessageId     0x1E/0x05 HeaderInfo    0x1E/0x06 CalAttachment (iCalendar text)
        //   0x0D/0x01 From          0x0D/0x0B To            0x0D/0x0C CC
        //   0x0D/0x0D Bcc           0x0D/0x0E SentOnBehalfOfEmailAddress (lists read by readEmbeededValue)
        //   0x0D/0x21, 0x0D/0x05 attachment list (readAttachmentProperty)   0x0D/0x80 category ids
        //   0x07/0x01 SentTime      0x07/0x02 ReceivedTime  0x07/0x80 LastModificationTime
        //   0x07/0x0C FlagStartBy   0x07/0x05 FlagDueBy     0x07/0x09 ReminderTime    0x07/0x0B CompletedTime
        //   0x0B/0x7D Unread        0x0B/0x09 ReminderSet (stored inverted: 0 means set)
        //   0x02/0x81 Importance ("4" high, "2" low)
        // Attachment records (getAttColumnName): 0x1F/0x01 file name, 0x03/0x07 number n of
        // x26_<n>.olk14MsgAttach.
        #endregion

        /// <summary>
        /// Names the mailbox after the scanned folder or file, keeps one mailbox id per reader, and
        /// raises eGetMailbox. Folders and items carry this id and name.
        /// </summary>
        private void raiseMailboxFoundEvent()
        {
            try
            {
                m_strMailBoxName = m_StrFileName;
                if (string.IsNullOrEmpty(m_strMailBoxID))
                    m_strMailBoxID = Guid.NewGuid().ToString();
                if (eGetMailbox != null)
                    eGetMailbox(m_strMailBoxID, m_strMailBoxName);
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Immediate subdirectories of a folder, by name; empty when the folder cannot be read.
        /// </summary>
        private DirectoryInfo[] getDirectoryInfo(string p_strPath)
        {
            try
            {
                return new DirectoryInfo(p_strPath).GetDirectories().OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase).ToArray();
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
                return new DirectoryInfo[0];
            }
        }

        /// <summary>
        /// Files of one folder matching the pattern, by name; empty when the folder cannot be read.
        /// </summary>
        private FileInfo[] getAllFiles(string p_strPath, string p_strPattern)
        {
            try
            {
                return new DirectoryInfo(p_strPath).GetFiles(p_strPattern).OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase).ToArray();
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
                return new FileInfo[0];
            }
        }

        /// <summary>
        /// Column of a folder record (ids above); empty for records that are skipped.
        /// </summary>
        private string getColumnNameForFolder(RecordInfo p_record)
        {
            string strColumnName = string.Empty;
            if (p_record.DataType == 0x1F && p_record.Indentifier == 0x01)
                strColumnName = FolderProp.FolderName;
            else if (p_record.DataType == 0x03 && p_record.Indentifier == 0x01)
                strColumnName = FolderProp.ParentId;
            else if (p_record.DataType == 0x20)
            {
                switch (p_record.Indentifier)
                {
                    case 0x00:
                        strColumnName = FolderProp.FolderId;
                        break;
                    case 0x01:
                        strColumnName = FolderProp.FolderType;
                        break;
                }
            }
            return strColumnName;
        }

        /// <summary>
        /// Column of a message record (ids above); empty for records that are skipped.
        /// </summary>
        private string getColumnNameForEmail(RecordInfo p_record)
        {
            string strColumnName = string.Empty;
            if (p_record.DataType == 0x20 && p_record.Indentifier == 0x00)
                strColumnName = EmailProp.ItemId;
            else if (p_record.DataType == 0x03)
            {
                switch (p_record.Indentifier)
                {
                    case 0x01:
                        strColumnName = EmailProp.ParentId;
                        break;
                    case 0x07:
                        strColumnName = EmailProp.MessageSourceFileName;
                        break;
                }
            }
            else if (p_record.DataType == 0x1F)
            {
                switch (p_record.Indentifier)
                {
                    case 0x01:
                        strColumnName = EmailProp.Subject;
                        break;
                    case 0x02:
                        strColumnName = EmailProp.Body;
                        break;
                    case 0x03:
                        strColumnName = EmailProp.ConversationTopic;
                        break;
                }
            }
            else if (p_record.DataType == 0x1E)
            {
                switch (p_record.Indentifier)
                {
                    case 0x04:
                        strColumnName = EmailProp.MessageId;
                        break;
                    case 0x05:
                        strColumnName = EmailProp.HeaderInfo;
                        break;
                    case 0x06:
                        strColumnName = EmailProp.CalAttachment;
                        break;
                }
            }
            else if (p_record.DataType == 0x0D)
            {
                switch (p_record.Indentifier)
                {
                    case 0x01:
                        strColumnName = EmailProp.From;
                        break;
                    case 0x0B:
                        strColumnName = EmailProp.To;
                        break;
                    case 0x0C:
                        strColumnName = EmailProp.CC;
                        break;
                    case 0x0D:
                        strColumnName = EmailProp.Bcc;
                        break;
                    case 0x0E:
                        strColumnName = EmailProp.SentOnBehalfOfEmailAddress;
                        break;
                    case 0x21:
                    case 0x05:
                        strColumnName = EmailProp.AttachmentName;
                        break;
                    case 0x80:
                        strColumnName = EmailProp.Categories;
                        break;
                }
            }
            else if (p_record.DataType == 0x07)
            {
                switch (p_record.Indentifier)
                {
                    case 0x01:
                        strColumnName = EmailProp.SentTime;
                        break;
                    case 0x02:
                        strColumnName = EmailProp.ReceivedTime;
                        break;
                    case 0x80:
                        strColumnName = EmailProp.LastModificationTime;
                        break;
                    case 0x0C:
                        strColumnName = EmailProp.FlagStartBy;
                        break;
                    case 0x05:
                        strColumnName = EmailProp.FlagDueBy;
                        break;
                    case 0x09:
                        strColumnName = EmailProp.ReminderTime;
                        break;
                    case 0x0B:
                        strColumnName = EmailProp.CompletedTime;
                        break;
                }
            }
            else if (p_record.DataType == 0x0B)
            {
                switch (p_record.Indentifier)
                {
                    case 0x7D:
                        strColumnName = EmailProp.Unread;
                        break;
                    case 0x09:
                        strColumnName = EmailProp.ReminderSet;
                        break;
                }
            }
            else if (p_record.DataType == 0x02 && p_record.Indentifier == 0x81)
                strColumnName = EmailProp.Importance;
            return strColumnName;
        }

        /// <summary>
        /// Column of an attachment record (ids above); empty for records that are skipped.
        /// </summary>
        private string getAttColumnName(RecordInfo p_record)
        {
            string strColumnName = string.Empty;
            if (p_record.DataType == 0x1F && p_record.Indentifier == 0x01)
                strColumnName = AttachmentProp.AttachmentName;
            else if (p_record.DataType == 0x03 && p_record.Indentifier == 0x07)
                strColumnName = AttachmentProp.AttachmentSourceFileNo;
            return strColumnName;
        }

        /// <summary>
        /// Swaps a big-endian value read by BinaryReader into host order.
        /// </summary>
        private ushort ReverseBytes(ushort p_value)
        {
            return (ushort)((p_value >> 8) | (p_value << 8));
        }

        private uint ReverseBytes(uint p_value)
        {
            return (p_value >> 24) | ((p_value >> 8) & 0xFF00) | ((p_value << 8) & 0xFF0000) | (p_value << 24);
        }

        private ulong ReverseBytes(ulong p_value)
        {
            return ((ulong)ReverseBytes((uint)p_value) << 32) | ReverseBytes((uint)(p_value >> 32));
        }

        /// <summary>
        /// Reads a list of people (big-endian): a 4-byte count, a 2-byte size per entry, then the
        /// entries; each is decoded by readSingleItem and followed by ";". For example
        /// "Ann<ann@x.org>;Bob<bob@x.org>;".
        /// </summary>
        private void readEmbeededValue(byte[] bt, ref DataRow f_Row, string p_colName)
        {
            try
            {
                using (BinaryReader br = new BinaryReader(new MemoryStream(bt)))
                {
                    uint count = ReverseBytes(br.ReadUInt32());
                    List<ushort> sizes = new List<ushort>();
                    for (uint i = 0; i < count; i++)
                        sizes.Add(ReverseBytes(br.ReadUInt16()));
                    string strValues = string.Empty;
                    foreach (ushort size in sizes)
                        strValues += readSingleItem(br.ReadBytes(size)) + ";";
                    f_Row[p_colName] = strValues;
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Attendee lists of events have the layout of readEmbeededValue; the cell is written only
        /// while empty.
        /// </summary>
        private void readEmbeededValueForEvent(byte[] bt, ref DataRow f_Row, string p_strColumnName)
        {
            if (string.IsNullOrEmpty(f_Row[p_strColumnName].ToString()))
                readEmbeededValue(bt, ref f_Row, p_strColumnName);
        }

        /// <summary>
        /// One entry of a people list: a 2-byte record count, 12 bytes, then records as in the item
        /// files: 0x03/0x01 role (0 required, 1 optional, 2 resource), 0x1E/0x01 address,
        /// 0x1F/0x01 name. Gives "[role ]name&lt;address&gt;", or the address alone without a name.
        /// </summary>
        private string readSingleItem(byte[] btItem)
        {
            string strRole = string.Empty, strAddress = string.Empty, strName = string.Empty;
            try
            {
                using (BinaryReader br = new BinaryReader(new MemoryStream(btItem)))
                {
                    ushort count = ReverseBytes(br.ReadUInt16());
                    br.BaseStream.Position += 12;
                    List<RecordInfo> records = new List<RecordInfo>();
                    for (int i = 0; i < count; i++)
                    {
                        RecordInfo rec = new RecordInfo();
                        rec.DataType = br.ReadByte();
                        rec.Indentifier = br.ReadByte();
                        rec.Size = (int)ReverseBytes(br.ReadUInt32());
                        br.BaseStream.Position += 2;
                        records.Add(rec);
                    }
                    br.BaseStream.Position -= 2;
                    foreach (RecordInfo rec in records)
                    {
                        byte[] value = br.ReadBytes(rec.Size);
                        if (rec.DataType == 0x03 && rec.Indentifier == 0x01 && value.Length == 4)
                        {
                            uint role = ReverseBytes(BitConverter.ToUInt32(value, 0));
                            strRole = role == 0 ? "required " : role == 1 ? "optional " : role == 2 ? "resource " : string.Empty;
                        }
                        else if (rec.DataType == 0x1E && rec.Indentifier == 0x01)
                            strAddress = System.Text.Encoding.ASCII.GetString(value);
                        else if (rec.DataType == 0x1F && rec.Indentifier == 0x01)
                            strName = System.Text.Encoding.BigEndianUnicode.GetString(value);
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
                m_objLogger.Error(e.StackTrace.ToString());
            }
            return strRole + (string.IsNullOrEmpty(strName) ? strAddress : strName + "<" + strAddress + ">");
        }

        /// <summary>
        /// Reads all category files found under the source path
        /// </summary>
        private void readAllCategories()
        {
            string[] arrCategoryFiles = null;
            try
            {
                // Every subdirectory under the source path is searched. The result is turned into
                // an array first, so the count is fixed before any category file is read.
                arrCategoryFiles = Directory.EnumerateFiles(m_strSrcFilePath, "*.olk14Category", SearchOption.AllDirectories).Distinct().ToArray();

                for (int intFileCount = 0; intFileCount < arrCategoryFiles.Length; intFileCount++)
                {
                    // The stop flag is checked only between files. A category file that has
                    // already started is read to the end, and the files after it are skipped.
                    if (m_blStopScanning)
                    { break; }
                    readCategory(arrCategoryFiles[intFileCount]);
                }
            }
            catch (Exception p_exAllCat)
            {
                m_objLogger.Error(p_exAllCat.Message);
                m_objLogger.Error(p_exAllCat.StackTrace.ToString());
            }
        }
    }
}
