using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using System;
using System.Collections;
using System.Collections.Generic;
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
                throw new ArgumentNullException(p_strkey);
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
                throw new ArgumentNullException(p_strkey);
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
                throw new ArgumentNullException(p_strkey);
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

        /// <summary>
        /// Reads all category files found under the source path
        /// </summary>
        private void m_readAllCategories()
        {
            string[] p_objCategoryFiles = null;
            try
            {
                // Every subdirectory under the source path is searched. The result is turned into
                // an array first, so the count is fixed before any category file is read.
                p_objCategoryFiles = Directory.EnumerateFiles(m_strSrcFilePath, "*.olk14Category", SearchOption.AllDirectories).Distinct().ToArray();

                for (int p_intFileCount = 0; p_intFileCount < p_objCategoryFiles.Length; p_intFileCount++)
                {
                    // The stop flag is checked only between files. A category file that has
                    // already started is read to the end, and the files after it are skipped.
                    if (m_blStopScanning)
                    { break; }
                    readCategory(p_objCategoryFiles[p_intFileCount]);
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
