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
            if (String.IsNullOrEmpty(p_strkey)) throw new System.ArgumentNullException(p_strkey);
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
            if (String.IsNullOrEmpty(p_strkey)) throw new System.ArgumentNullException(p_strkey);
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
            if (String.IsNullOrEmpty(p_strkey)) throw new System.ArgumentNullException(p_strkey);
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

    }
}
