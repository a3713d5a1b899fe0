/*
 * Writes contact items as rows of a single CSV file, one row per AddItem call, and ignores every
 * other item type. AddItem checks the free space on the destination drive and keeps the contact in
 * m_Contact. Before the first contact it creates the file and writes the header. It then calls
 * CreateCSV, which builds the row from the contact's fields in header order and appends it. The
 * m_OutlookCSVFileCreated flag and m_DestinationFilePath carry state between calls: the first
 * successful header write fixes the output path, and later contacts append to that file. Failures
 * are logged and turned into a false return instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using log4net;

namespace TORTEZA.YahooCSVWriter
{
    /// <summary>
    /// CSV Writer Class
    /// </summary>
    class YahooCSVWriter : IWriter
    {
        /// <summary>
        /// Set once in each constructor and returned unchanged by GetWriterID, so it identifies
        /// this writer instance for its whole life.
        /// </summary>
        private Guid m_guid;           //GUID object for created writer object
        #region Properties

        /// <summary>
        /// Folder the CSV file is created in. CreateCSVFile joins it with a backslash and the file
        /// name. The parameterless constructor leaves it null, and concatenating null gives an
        /// empty string, so the built path then starts with the backslash.
        /// </summary>
        private string m_DestinationFolderPath;         //Destination folder path
        /// <summary>
        /// Full path of the CSV file in use. It stays null until CreateCSVFile succeeds, and
        /// CreateCSV appends every row to whatever it holds.
        /// </summary>
        private string m_DestinationFilePath;
        /// <summary>
        /// Static, so all instances share one logger, and each constructor assigns it again.
        /// </summary>
        internal static log4net.ILog m_ObjLogger = null; //Logger

        /// <summary>
        /// Set true once the header has been written. AddItem tests it so the file is created only
        /// before the first contact. If creation fails it stays false, and the next contact tries
        /// again.
        /// </summary>
        private bool m_OutlookCSVFileCreated;
        private bool m_SkypeCSVFileCreated;
        private bool m_GsuitCSVFileCreated;
        private bool m_iCloudCSVFileCreated;
        /// <summary>
        /// Holds the outcome of the current item. AddItem returns it.
        /// </summary>
        private bool m_ContactAdded;

        /// <summary>
        /// The contact being written. AddItem stores it before calling CreateCSV, which takes no
        /// argument and reads the contact from here. CreateCSV also writes cleaned values back into
        /// its string fields.
        /// </summary>
        private ContactItem m_Contact = null;
        #endregion Properties

        /// <summary>
        /// Raised through RaiseOnExportDriveFull when CheckFreeSpaceIfFull finds 10000 bytes or
        /// less free on the target drive.
        /// </summary>
        public event ExportDriveFull OnExportDriveFull;
        /// <summary>
        /// An event can only be invoked from inside its class, so subscribers hear of failures only
        /// through RaiseOnExportFailure. AddItem does not raise it when a contact fails; it returns
        /// false instead.
        /// </summary>
        public event ExportFailure OnExportFailure;
        public event ExportSuccess OnExportSuccess;


        private string[] chars = null;
        /// <summary>
        /// Constructor for CSVWriter class
        /// </summary>
        public YahooCSVWriter()
        {
            m_DestinationFolderPath = null;                
            m_DestinationFilePath = null;

            m_OutlookCSVFileCreated = false;
            m_SkypeCSVFileCreated = false;
            m_GsuitCSVFileCreated = false;
            m_iCloudCSVFileCreated = false;
            m_ContactAdded = false;
            //Generate the unique ID for the CSVWriter object
            m_guid = Guid.NewGuid();
            // Reassigns the shared static logger, so this affects every existing instance too.
            m_ObjLogger = LogManager.GetLogger("");
        }

        /// <summary>
        /// Constructor for CSVWriter class
        /// </summary>
        public YahooCSVWriter(string  p_DestinationFolderPath)
        {
            m_DestinationFolderPath = null;
            m_DestinationFilePath = null;

            m_OutlookCSVFileCreated = false;
            m_SkypeCSVFileCreated = false;
            m_GsuitCSVFileCreated = false; 
            m_iCloudCSVFileCreated = false;
            m_ContactAdded = false;

            // The folder given here is where CreateCSVFile places the output file. AddItem's
            // free-space check uses the folder carried in CreateParams instead.
            m_DestinationFolderPath = p_DestinationFolderPath;
            //Generate the unique ID for the CSVWriter object
            m_guid = Guid.NewGuid();
            m_ObjLogger = LogManager.GetLogger("");
        }

       
        #region IWriter methods

        /// <summary>
        /// Adds a folder. Nothing is needed for CSV output.
        /// </summary>
        /// <param name="p_objFolder">Folder to add</param>
        /// <returns>Always true</returns>
        public bool AddFolder(Folder p_objFolder)
        {
            // Returns without touching any state, so folder structure never reaches the output.
            // Every contact goes into the one file fixed by the first header write.
            return true;
        }

        /// <summary>
        /// Add message to the CSV file
        /// </summary>
        /// <param name="p_objFolder">Folder where to add message</param>
        /// <param name="p_objParams">Parameter describing the message to be added</param>
        /// <returns>Success of the operation</returns>
        public bool AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            // Reset first so that a true left over from the previous contact is never returned for
            // this item.
            m_ContactAdded = false;
            // Any exception from the space check, file creation or row building lands in the catch
            // below, so AddItem never throws for a failed contact.
            try
            {
                // The check only raises OnExportDriveFull. It returns normally either way, so the
                // contact is still written even when the drive is nearly full.
                this.CheckFreeSpaceIfFull(p_objParams.DestinationFolderPath);


                //If Item is Contact
                if (p_objParams.objGenericMsgItem is ContactItem)
                {
                    // Kept in a field because CreateCSV reads the contact from m_Contact rather
                    // than from a parameter.
                    m_Contact = p_objParams.objGenericMsgItem as ContactItem;
                    // The flag, not the presence of a file on disk, decides this. A new writer
                    // therefore starts a new numbered file instead of appending to a file left by
                    // an earlier writer.
                    if (!m_OutlookCSVFileCreated)
                    {
                        //Create CSV file if file not created
                        this.CreateCSVFile();
                    }

                    // If CreateCSVFile failed, m_DestinationFilePath is still null. The
                    // StreamWriter at the end of CreateCSV then throws, and the catch below turns
                    // that into a false return.
                    this.CreateCSV();
                }
            }
            catch (Exception ex)
            {
                // The row is written only as the last step of CreateCSV, so nothing was appended
                // for this contact. Fields whose commas were already replaced keep their changed
                // values on the contact object.
                m_ContactAdded = false;
                m_ObjLogger.Error("CSVWriter->AddItem :: " + ex.Message);
                m_ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            // For an item that is not a contact, nothing is written and false comes back.
            return m_ContactAdded;
        }

        /// <summary>
        /// Builds one CSV row from m_Contact in the same 66-column order as the header written by
        /// CreateCSVFile, appends it to m_DestinationFilePath and sets m_ContactAdded. A text
        /// column is either a bare comma when empty, or the value in double quotes followed by a
        /// comma, with any inner double quote turned into a space. For example, a NickName of Jo,
        /// "JJ" loses its comma to give Jo "JJ", then its quotes to give Jo  JJ , and is written as
        /// "Jo  JJ ",.
        /// </summary>
        private void CreateCSV()
        {
            // Holds the whole row. It is written to the file only after every column has been
            // built.
            string data = "";
            // Holds one column at a time, always ending in the comma that separates it from the
            // next column.
            string dataCol = "";
            // separators[0] is the field separator and separators[1] the line break. They are removed
            // from values so that a value cannot split a column or a row.
            string[] separators = { ",", "\n" };

            // Only quotes are replaced in the Version column. A comma is left in place inside the
            // surrounding quotes.
            if (!string.IsNullOrEmpty(m_Contact.OutlookVersion))
            {
                dataCol = "\"" + m_Contact.OutlookVersion.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                // An empty value still emits its comma, so every later column keeps its position
                // under the header.
                dataCol = "" + ",";
            }
            data = data + dataCol;
            // Title through Suffix and the three address fields turn commas into "/". The other
            // single-value text fields, apart from Version and the primary phone, delete commas
            // instead.
            if (!string.IsNullOrEmpty(m_Contact.Title))
            {
                dataCol = null;
                if (m_Contact.Title.Contains(separators[0]))
                {
                    // The replacement is assigned back to the contact, so the contact object keeps
                    // the changed value after this call.
                    m_Contact.Title = m_Contact.Title.Replace(separators[0], "/");
                }
                // Replacing quotes with spaces keeps the value from closing its own quoted column
                // early. ToString on a string returns the same text.
                dataCol = "\"" + m_Contact.Title.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.FirstName))
            {
                dataCol = null;
                if (m_Contact.FirstName.Contains(separators[0]))
                {
                    m_Contact.FirstName = m_Contact.FirstName.Replace(separators[0], "/");
                }
                dataCol = "\"" + m_Contact.FirstName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.MiddleName))
            {
                dataCol = null;
                if (m_Contact.MiddleName.Contains(separators[0]))
                {
                    m_Contact.MiddleName = m_Contact.MiddleName.Replace(separators[0], "/");
                }
                dataCol = "\"" + m_Contact.MiddleName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.LastName))
            {
                dataCol = null;
                if (m_Contact.LastName.Contains(separators[0]))
                {
                    m_Contact.LastName = m_Contact.LastName.Replace(separators[0], "/");
                }
                dataCol = "\"" + m_Contact.LastName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.Suffix))
            {
                dataCol = null;
                if (m_Contact.Suffix.Contains(separators[0]))
                {
                    m_Contact.Suffix = m_Contact.Suffix.Replace(separators[0], "/");
                }
                dataCol = "\"" + m_Contact.Suffix.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            // From FullName on, commas are deleted rather than replaced, so Doe, Jane becomes Doe
            // Jane.
            if (!string.IsNullOrEmpty(m_Contact.FullName))
            {
                dataCol = null;
                if (m_Contact.FullName.Contains(separators[0]))
                {
                    m_Contact.FullName = m_Contact.FullName.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.FullName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.NickName))
            {
                dataCol = null;
                if (m_Contact.NickName.Contains(separators[0]))
                {
                    m_Contact.NickName = m_Contact.NickName.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.NickName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.JobTitle))
            {
                dataCol = null;
                if (m_Contact.JobTitle.Contains(separators[0]))
                {
                    m_Contact.JobTitle = m_Contact.JobTitle.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.JobTitle.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;



            // Kind, Member and UID follow the delete-comma rule and fill columns 10 to 12 of the
            // header.
            if (!string.IsNullOrEmpty(m_Contact.XKIND))
            {
                dataCol = null;
                if (m_Contact.XKIND.Contains(separators[0]))
                {
                    m_Contact.XKIND = m_Contact.XKIND.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.XKIND.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.XMEMBER))
            {
                dataCol = null;
                if (m_Contact.XMEMBER.Contains(separators[0]))
                {
                    m_Contact.XMEMBER = m_Contact.XMEMBER.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.XMEMBER.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.UID))
            {
                dataCol = null;
                if (m_Contact.UID.Contains(separators[0]))
                {
                    m_Contact.UID = m_Contact.UID.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.UID.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;



            // The two Yomi names fill the PHONETIC-FIRST-NAME and PHONETIC-LAST-NAME columns. By
            // position, Fax1OriginalDisplayName fills the PHONETIC-ORG column after them.
            if (!string.IsNullOrEmpty(m_Contact.YomiFirstName))
            {
                dataCol = null;
                if (m_Contact.YomiFirstName.Contains(separators[0]))
                {
                    m_Contact.YomiFirstName = m_Contact.YomiFirstName.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.YomiFirstName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.YomiLastName))
            {
                dataCol = null;
                if (m_Contact.YomiLastName.Contains(separators[0]))
                {
                    m_Contact.YomiLastName = m_Contact.YomiLastName.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.YomiLastName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.Fax1OriginalDisplayName))
            {
                dataCol = null;
                if (m_Contact.Fax1OriginalDisplayName.Contains(separators[0]))
                {
                    m_Contact.Fax1OriginalDisplayName = m_Contact.Fax1OriginalDisplayName.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.Fax1OriginalDisplayName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            // The Skype user name, sex, Language, country, XTimeZone and Skype profile fill the
            // SKYPE-USERNAME through SKYPE-PROFILE columns, with TZ taking XTimeZone.
            if (!string.IsNullOrEmpty(m_Contact.XSKYPE_USERNAME))
            {
                dataCol = null;
                if (m_Contact.XSKYPE_USERNAME.Contains(separators[0]))
                {
                    m_Contact.XSKYPE_USERNAME = m_Contact.XSKYPE_USERNAME.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.XSKYPE_USERNAME.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.XSKYPE_SEX))
            {
                dataCol = null;
                if (m_Contact.XSKYPE_SEX.Contains(separators[0]))
                {
                    m_Contact.XSKYPE_SEX = m_Contact.XSKYPE_SEX.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.XSKYPE_SEX.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.Language))
            {
                dataCol = null;
                if (m_Contact.Language.Contains(separators[0]))
                {
                    m_Contact.Language = m_Contact.Language.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.Language.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.XSKYPE_COUNTRY))
            {
                dataCol = null;
                if (m_Contact.XSKYPE_COUNTRY.Contains(separators[0]))
                {
                    m_Contact.XSKYPE_COUNTRY = m_Contact.XSKYPE_COUNTRY.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.XSKYPE_COUNTRY.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.XTimeZone))
            {
                dataCol = null;
                if (m_Contact.XTimeZone.Contains(separators[0]))
                {
                    m_Contact.XTimeZone = m_Contact.XTimeZone.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.XTimeZone.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.XSKYPE_PROFILE))
            {
                dataCol = null;
                if (m_Contact.XSKYPE_PROFILE.Contains(separators[0]))
                {
                    m_Contact.XSKYPE_PROFILE = m_Contact.XSKYPE_PROFILE.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.XSKYPE_PROFILE.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.AssistantName))
            {
                dataCol = null;
                if (m_Contact.AssistantName.Contains(separators[0]))
                {
                    m_Contact.AssistantName = m_Contact.AssistantName.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.AssistantName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            // By position, YomiCompanyName fills the Company column, between the assistant's name
            // and the manager's name.
            if (!string.IsNullOrEmpty(m_Contact.YomiCompanyName))
            {
                dataCol = null;
                if (m_Contact.YomiCompanyName.Contains(separators[0]))
                {
                    m_Contact.YomiCompanyName = m_Contact.YomiCompanyName.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.YomiCompanyName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.ManagerName))
            {
                dataCol = null;
                if (m_Contact.ManagerName.Contains(separators[0]))
                {
                    m_Contact.ManagerName = m_Contact.ManagerName.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.ManagerName.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.Spouse))
            {
                dataCol = null;
                if (m_Contact.Spouse.Contains(separators[0]))
                {
                    m_Contact.Spouse = m_Contact.Spouse.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.Spouse.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            // The telephone and fax numbers drop commas just like the name fields. So 555-1234,
            // ext 5 becomes 555-1234 ext 5 inside quotes.
            if (!string.IsNullOrEmpty(m_Contact.HomeTelephoneNumber))
            {
                dataCol = null;
                if (m_Contact.HomeTelephoneNumber.Contains(separators[0]))
                {
                    m_Contact.HomeTelephoneNumber = m_Contact.HomeTelephoneNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.HomeTelephoneNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.BusinessTelephoneNumber))
            {
                dataCol = null;
                if (m_Contact.BusinessTelephoneNumber.Contains(separators[0]))
                {
                    m_Contact.BusinessTelephoneNumber = m_Contact.BusinessTelephoneNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.BusinessTelephoneNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.PagerNumber))
            {
                dataCol = null;
                if (m_Contact.PagerNumber.Contains(separators[0]))
                {
                    m_Contact.PagerNumber = m_Contact.PagerNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.PagerNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.BusinessFaxNumber))
            {
                dataCol = null;
                if (m_Contact.BusinessFaxNumber.Contains(separators[0]))
                {
                    m_Contact.BusinessFaxNumber = m_Contact.BusinessFaxNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.BusinessFaxNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.HomeFaxNumber))
            {
                dataCol = null;
                if (m_Contact.HomeFaxNumber.Contains(separators[0]))
                {
                    m_Contact.HomeFaxNumber = m_Contact.HomeFaxNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.HomeFaxNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.MobileTelephoneNumber))
            {
                dataCol = null;
                if (m_Contact.MobileTelephoneNumber.Contains(separators[0]))
                {
                    m_Contact.MobileTelephoneNumber = m_Contact.MobileTelephoneNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.MobileTelephoneNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.ISDNNumber))
            {
                dataCol = null;
                if (m_Contact.ISDNNumber.Contains(separators[0]))
                {
                    m_Contact.ISDNNumber = m_Contact.ISDNNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.ISDNNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            // XIPhone and XMainPhone fill the IPhoneNumber and MainNumber columns that sit between
            // ISDN and Assistant's Phone.
            if (!string.IsNullOrEmpty(m_Contact.XIPhone))
            {
                dataCol = null;
                if (m_Contact.XIPhone.Contains(separators[0]))
                {
                    m_Contact.XIPhone = m_Contact.XIPhone.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.XIPhone.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.XMainPhone))
            {
                dataCol = null;
                if (m_Contact.XMainPhone.Contains(separators[0]))
                {
                    m_Contact.XMainPhone = m_Contact.XMainPhone.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.XMainPhone.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.AssistantTelephoneNumber))
            {
                dataCol = null;
                if (m_Contact.AssistantTelephoneNumber.Contains(separators[0]))
                {
                    m_Contact.AssistantTelephoneNumber = m_Contact.AssistantTelephoneNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.AssistantTelephoneNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.CallbackTelephoneNumber))
            {
                dataCol = null;
                if (m_Contact.CallbackTelephoneNumber.Contains(separators[0]))
                {
                    m_Contact.CallbackTelephoneNumber = m_Contact.CallbackTelephoneNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.CallbackTelephoneNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.CarTelephoneNumber))
            {
                dataCol = null;
                if (m_Contact.CarTelephoneNumber.Contains(separators[0]))
                {
                    m_Contact.CarTelephoneNumber = m_Contact.CarTelephoneNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.CarTelephoneNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;


            if (!string.IsNullOrEmpty(m_Contact.CompanyMainTelephoneNumber))
            {
                dataCol = null;
                if (m_Contact.CompanyMainTelephoneNumber.Contains(separators[0]))
                {
                    m_Contact.CompanyMainTelephoneNumber = m_Contact.CompanyMainTelephoneNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.CompanyMainTelephoneNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.RadioTelephoneNumber))
            {
                dataCol = null;
                if (m_Contact.RadioTelephoneNumber.Contains(separators[0]))
                {
                    m_Contact.RadioTelephoneNumber = m_Contact.RadioTelephoneNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.RadioTelephoneNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;


            if (!string.IsNullOrEmpty(m_Contact.TTYTDDTelephoneNumber))
            {
                dataCol = null;
                if (m_Contact.TTYTDDTelephoneNumber.Contains(separators[0]))
                {
                    m_Contact.TTYTDDTelephoneNumber = m_Contact.TTYTDDTelephoneNumber.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.TTYTDDTelephoneNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            // Multi-valued fields are joined into one column, with each entry followed by ";".
            // Every inner quote then becomes a space, and the column is wrapped in quotes.
            if (m_Contact.ContactList.Count != 0)
            {
                // dataCol restarts from null. Concatenating onto null yields only the appended
                // text, so no stray prefix appears.
                dataCol = null;
                for (int i = 0; i < m_Contact.ContactList.Count; i++)
                {
                    // Entries are not checked for commas; only the outer quotes keep them in one
                    // column. By position this list fills the Other Phone column. For entries
                    // 555-1 and 555-2 the loop builds "555-1;"555-2;, and the replace below turns
                    // that into the column " 555-1; 555-2;", so each entry gains a leading space.
                    dataCol = dataCol +
                        "\"" + m_Contact.ContactList[i].ToString() + ";";

                }
                dataCol = "\"" + dataCol.Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            // Like Version, the primary phone skips the comma step, so any comma stays inside the
            // quotes.
            if (!string.IsNullOrEmpty(m_Contact.PrimaryTelephoneNumber))
            {
                dataCol = null;
                dataCol = "\"" + m_Contact.PrimaryTelephoneNumber.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            // Email addresses are joined the same way as ContactList into the single EmailAddress
            // column. A comma inside an address is not removed here.
            if (m_Contact.EmailList.Count != 0)
            {
                dataCol = null;
                for (int i = 0; i < m_Contact.EmailList.Count; i++)
                {
                    dataCol = dataCol +
                        "\"" + m_Contact.EmailList[i] + ";";

                }

                dataCol = "\"" + dataCol.Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            // Web addresses are joined the same way into the Web Page column, and each entry gets
            // the same leading space and trailing ";".
            if (m_Contact.URLList.Count != 0)
            {
                dataCol = null;
                for (int i = 0; i < m_Contact.URLList.Count; i++)
                {
                    dataCol = dataCol +
                        "\"" + m_Contact.URLList[i].ToString() + ";";
                }
                dataCol = "\"" + dataCol.Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            // Addresses keep a separator mark by turning commas into "/", so 1 Main St,
            // Springfield becomes 1 Main St/ Springfield.
            if (!string.IsNullOrEmpty(m_Contact.BusinessAddress))
            {
                dataCol = null;
                if (m_Contact.BusinessAddress.Contains(separators[0]))
                {
                    m_Contact.BusinessAddress = m_Contact.BusinessAddress.Replace(separators[0], "/");
                }
                dataCol = "\"" + m_Contact.BusinessAddress.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.HomeAddress))
            {
                dataCol = null;
                if (m_Contact.HomeAddress.Contains(separators[0]))
                {
                    m_Contact.HomeAddress = m_Contact.HomeAddress.Replace(separators[0], "/");
                }
                dataCol = "\"" + m_Contact.HomeAddress.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.OtherAddress))
            {
                dataCol = null;
                if (m_Contact.OtherAddress.Contains(separators[0]))
                {
                    m_Contact.OtherAddress = m_Contact.OtherAddress.Replace(separators[0], "/");
                }
                dataCol = "\"" + m_Contact.OtherAddress.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;


            // object.Equals boxes both DateTime values and compares them by value, so
            // DateTime.MinValue means no birthday and leaves the column empty.
            if (!object.Equals(m_Contact.Birthday, DateTime.MinValue))
            {
                dataCol = null;
                // The date is written unquoted as month/day/year without zero padding, so 7 March
                // 1990 becomes 3/7/1990.
                dataCol = m_Contact.Birthday.Month.ToString() + "/";
                dataCol = dataCol + m_Contact.Birthday.Day.ToString() + "/";
                dataCol = dataCol + m_Contact.Birthday.Year.ToString() + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;


            
            // Anniversary uses the same MinValue test and the same unpadded month/day/year form.
            if (!object.Equals(m_Contact.Anniversary, DateTime.MinValue))
            {
                dataCol = null;
                dataCol = m_Contact.Anniversary.Month.ToString() + "/";
                dataCol = dataCol + m_Contact.Anniversary.Day.ToString() + "/";
                dataCol = dataCol + m_Contact.Anniversary.Year.ToString() + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            
            // The messenger IDs from Skype to GaduGadu all delete commas and fill the X-SKYPE
            // through GaduGadu ID columns in header order.
            if (!string.IsNullOrEmpty(m_Contact.Skype))
            {
                dataCol = null;
                if (m_Contact.Skype.Contains(separators[0]))
                {
                    m_Contact.Skype = m_Contact.Skype.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.Skype.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.Yahoo))
            {
                dataCol = null;
                if (m_Contact.Yahoo.Contains(separators[0]))
                {
                    m_Contact.Yahoo = m_Contact.Yahoo.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.Yahoo.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.ICQ))
            {
                dataCol = null;
                if (m_Contact.ICQ.Contains(separators[0]))
                {
                    m_Contact.ICQ = m_Contact.ICQ.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.ICQ.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.GoogleTalk))
            {
                dataCol = null;
                if (m_Contact.GoogleTalk.Contains(separators[0]))
                {
                    m_Contact.GoogleTalk = m_Contact.GoogleTalk.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.GoogleTalk.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.MSN))
            {
                dataCol = null;
                if (m_Contact.MSN.Contains(separators[0]))
                {
                    m_Contact.MSN = m_Contact.MSN.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.MSN.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.AIM))
            {
                dataCol = null;
                if (m_Contact.AIM.Contains(separators[0]))
                {
                    m_Contact.AIM = m_Contact.AIM.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.AIM.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.QQ))
            {
                dataCol = null;
                if (m_Contact.QQ.Contains(separators[0]))
                {
                    m_Contact.QQ = m_Contact.QQ.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.QQ.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.JabberID))
            {
                dataCol = null;
                if (m_Contact.JabberID.Contains(separators[0]))
                {
                    m_Contact.JabberID = m_Contact.JabberID.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.JabberID.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            if (!string.IsNullOrEmpty(m_Contact.FaceBook))
            {
                dataCol = null;
                if (m_Contact.FaceBook.Contains(separators[0]))
                {
                    m_Contact.FaceBook = m_Contact.FaceBook.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.FaceBook.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            if (!string.IsNullOrEmpty(m_Contact.GaduGadu))
            {
                dataCol = null;
                if (m_Contact.GaduGadu.Contains(separators[0]))
                {
                    m_Contact.GaduGadu = m_Contact.GaduGadu.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.GaduGadu.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            // Notes is the only column that handles line breaks. Commas are removed, each "\n"
            // becomes a space, and then quotes become spaces, so a,b followed by a new line and c
            // is written as "ab c".
            if (!string.IsNullOrEmpty(m_Contact.Notes))
            {
                dataCol = null;
                if (m_Contact.Notes.Contains(separators[0]))
                {
                    m_Contact.Notes = m_Contact.Notes.Replace(separators[0], "");
                }
                if (m_Contact.Notes.Contains(separators[1]))
                {
                    m_Contact.Notes = m_Contact.Notes.Replace(separators[1], " ");
                }
                dataCol = "\"" + m_Contact.Notes.Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

            // The free/busy address fills the FBURL column, just before SOCIALPROFILE.
            if (!string.IsNullOrEmpty(m_Contact.InternetFreeBusyAddress))
            {
                dataCol = null;
                if (m_Contact.InternetFreeBusyAddress.Contains(separators[0]))
                {
                    m_Contact.InternetFreeBusyAddress = m_Contact.InternetFreeBusyAddress.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.InternetFreeBusyAddress.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;


            // The social profile list is joined and wrapped in quotes the same way as ContactList.
            if (m_Contact.XSOCIALPROFILE.Count != 0)
            {
                dataCol = null;
                for (int i = 0; i < m_Contact.XSOCIALPROFILE.Count; i++)
                {
                    dataCol = dataCol +
                        "\"" + m_Contact.XSOCIALPROFILE[i] + ";";
                }

                dataCol = "\"" + dataCol.Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;


            // PRODID and the photo URL follow the delete-comma rule and fill the PRODID and Photo
            // Url columns.
            if (!string.IsNullOrEmpty(m_Contact.XPRODID))
            {
                dataCol = null;
                if (m_Contact.XPRODID.Contains(separators[0]))
                {
                    m_Contact.XPRODID = m_Contact.XPRODID.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.XPRODID.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;

           

            if (!string.IsNullOrEmpty(m_Contact.PHOTOURL))
            {
                dataCol = null;
                if (m_Contact.PHOTOURL.Contains(separators[0]))
                {
                    m_Contact.PHOTOURL = m_Contact.PHOTOURL.Replace(separators[0], "");
                }
                dataCol = "\"" + m_Contact.PHOTOURL.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            // The null check here covers a missing list as well as an empty one. With no
            // attachments the Photo column is a bare comma. With attachments but no photo it
            // becomes an empty quoted value.
            if (m_Contact.Attachments != null && m_Contact.Attachments.Count > 0)
            {
                dataCol = null;
                // Each attachment flagged as the contact photo overwrites dataCol. When several
                // are flagged, the Base64 text of the last one is written.
                for (int a = 0; a < m_Contact.Attachments.Count; a++)
                {
                    // An exception for one attachment, for example from the cast, is swallowed so
                    // the remaining attachments are still examined.
                    try
                    {
                        TORTEZA.SysMessagingItems.Attachment att = (TORTEZA.SysMessagingItems.Attachment)m_Contact.Attachments[a];
                        if (att.AttachmentContactPhoto == true)
                        {
                            dataCol = "";
                            // The raw photo bytes are encoded as Base64 text so the image fits
                            // into a single CSV value.
                            dataCol = System.Convert.ToBase64String(att.AsArray);
                        }
                    }
                    catch (Exception attexp)
                    {}
                }

                // Reached when no attachment is flagged as the photo or every one failed. The
                // empty string then yields an empty quoted column.
                if (dataCol == null)
                {
                    dataCol = "";
                }

                if (dataCol.Contains(separators[0]))
                {
                    dataCol = "\"" + dataCol.Replace(separators[0], "");
                }

                dataCol = "\"" + dataCol.Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            // XREV uses DateTime.ToString(), so its text follows the current culture of the
            // running thread, unlike the fixed month/day/year used for Birthday.
            if (!object.Equals(m_Contact.XREV, DateTime.MinValue))
            {
                dataCol = null;
                dataCol = "\"" + m_Contact.XREV.ToString().Replace("\"", " ") + "\"" + ",";
            }
            else
            {
                dataCol = "" + ",";
            }
            data = data + dataCol;
            // The file is opened in append mode and disposed again for every contact, so no handle
            // is kept between AddItem calls. Appending to a non-empty file does not write a second
            // byte-order mark.
            using (StreamWriter w = new StreamWriter(m_DestinationFilePath, true,System.Text.Encoding.UTF8))
            {
                // WriteLine adds the line terminator. Every column, including REV, ends with a
                // comma, so each row carries a trailing comma after its 66 values that the header
                // line does not have.
                w.WriteLine(data);
            }
            // Set only after the write completes, so AddItem reports true only when the row has
            // reached the file.
            m_ContactAdded = true;
        }

        /// <summary>
        /// Checking free space if full then exit
        /// </summary>
        /// <param name="p_path"></param>
        public void CheckFreeSpaceIfFull(string p_path)
        {
            // Any failure here is swallowed, such as a null or malformed path. The space check is
            // then skipped silently and the write goes ahead.
            try
            {
                // FileInfo is used only to reach the drive root. For a folder path such as
                // C:\Export, Directory is C:\ and Root is C:\.
                System.IO.FileInfo objPathInfo = new System.IO.FileInfo(p_path);
                DriveInfo driveInfo = new DriveInfo(objPathInfo.Directory.Root.FullName);
                long numSpace = driveInfo.AvailableFreeSpace;
                // The limit is 10000 bytes: the event fires at 10000 bytes free or fewer, and not
                // at 10001.
                if (numSpace <= 10000)
                    RaiseOnExportDriveFull();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds a file under a different base name with a shorter header. Nothing calls it, and
        /// its header does not follow the column order CreateCSV writes.
        /// </summary>
        private void OutlookCreateCSVFile()
        {
            // Unlike CreateCSVFile, failures here are swallowed without any logging.
            try
            {
                string CSVFileName = "OutlookContacts";
                string ext = ".csv";
                string Header = "Version,First,Middle,Last,Nickname,JobTitle,Kind,Member,UID,AssistantName,CompanyName,ManagerName,SPOUSEName,HomeTelephoneNumber,BusinessTelephoneNumber,PagerNumber,BusinessFaxNumber,HomeFaxNumber,MobileTelephoneNumber,ISDNNumber,AssistantTelephoneNumber,CallbackTelephoneNumber,CarTelephoneNumber,CompanyMainTelephoneNumber,RadioTelephoneNumber,TTYTDDTelephoneNumber,Email1Address,Email2Address,Email3Address,Website,Work Address,Home Address,Other Address,Birthday,Anniversary,Notes,FBURL,Photo Url,Photo,REV";
                string strFilename = m_DestinationFolderPath + @"\" + CSVFileName + ext;


                if (File.Exists(strFilename))
                {
                    int i = 1;
                    while (File.Exists(m_DestinationFolderPath + @"\" + CSVFileName + "(" + i++ + ")" + ext)) ;
                    // Picks the first free numbered name using the same loop as CreateCSVFile, so
                    // an existing file is never overwritten.
                    strFilename = m_DestinationFolderPath + @"\" + CSVFileName + "(" + --i + ")" + ext;
                }
                m_DestinationFilePath = strFilename;
                using (StreamWriter w = new StreamWriter(strFilename, false,System.Text.Encoding.UTF8))
                {
                    w.WriteLine(Header);
                }
                // Setting this shared flag means AddItem would skip CreateCSVFile and append rows
                // to this file instead.
                m_OutlookCSVFileCreated = true;
            }
            catch (Exception ex)
            {
            }
        }

        #endregion IWriter methods

        /// <summary>
        /// Sends back the GUID of the CSVWriter.
        /// </summary>
        /// <returns>GUID</returns>
        public Guid GetWriterID()
        {
            return m_guid;
        }

        /// <summary>
        /// Invokes every OnExportDriveFull subscriber, and does nothing when there are none.
        /// CheckFreeSpaceIfFull calls it when space runs low.
        /// </summary>
        public void RaiseOnExportDriveFull()
        {
            if (OnExportDriveFull != null)
            {
                OnExportDriveFull();
            }
        }

        /// <summary>
        /// Passes the item info straight to OnExportFailure subscribers, and does nothing when none
        /// are attached.
        /// </summary>
        public void RaiseOnExportFailure(ItemInfo p_Info)
        {
            if (OnExportFailure != null)
            {
                OnExportFailure(p_Info);
            }
        }

        /// <summary>
        /// Passes the item info straight to OnExportSuccess subscribers, and does nothing when none
        /// are attached.
        /// </summary>
        public void RaiseOnExportSuccess(ItemInfo p_Info)
        {
            if (OnExportSuccess != null)
            {
                OnExportSuccess(p_Info);
            }
        }

        /// <summary>
        /// Empty because each row write opens and disposes its own StreamWriter, so the writer
        /// holds no open file between calls.
        /// </summary>
        public void Release()
        {
        }

        /// <summary>
        /// Creates the output file, writes the header and records the file's path, leaving the
        /// writer ready for CreateCSV to append rows. Errors are logged and leave the flag false.
        /// </summary>
        private void CreateCSVFile()
        {
            try
            {
                string CSVFileName = "Contacts";
                string ext = ".csv";
                // The 66 names here must stay in the same order as the column blocks in CreateCSV.
                // Adding or moving a field means changing both.
                string Header = "Version,Title,First Name,Middle Name,Last Name,Suffix,Full Name,Nickname,Job Title,Kind,Member,UID,PHONETIC-FIRST-NAME,PHONETIC-LAST-NAME,PHONETIC-ORG,SKYPE-USERNAME,SKYPE-SEX,SKYPE-LANGUAGE,SKYPE-COUNTRY,TZ,SKYPE-PROFILE,Assistant's Name,Company,Manager's Name,SPOUSEName,Home Phone,Business Phone,Pager,Business Fax,Home Fax,Mobile Phone,ISDN,IPhoneNumber,MainNumber,Assistant's Phone,Callback,Car Phone,Company Main Phone,Radio Phone,TTY/TDD Phone,Other Phone,Primary Phone,EmailAddress,Web Page,Business Address,Home Address,Other Address,Birthday,Anniversary,X-SKYPE,X-YAHOO,X-ICQ,X-GTALK,X-MSN,X-AIM,X-QQ,X-JABBER,FaceBook ID,GaduGadu ID,Notes,FBURL,SOCIALPROFILE,PRODID,Photo Url,Photo,REV";
                string strFilename = m_DestinationFolderPath + @"\" + CSVFileName + ext;


                if (File.Exists(strFilename))
                {
                    int i = 1;
                    while (File.Exists(m_DestinationFolderPath + @"\" + CSVFileName + "(" + i++ + ")" + ext)) ;
                    // Existing files are never overwritten. With Contacts.csv and Contacts(1).csv
                    // present, the loop tests (1), which exists, then (2), which does not. By then
                    // i has reached 3, and --i brings it back to 2, giving Contacts(2).csv.
                    strFilename = m_DestinationFolderPath + @"\" + CSVFileName + "(" + --i + ")" + ext;
                }
                // The path is recorded before the header write. If that write throws, the flag
                // stays false, so the next contact tries again, under a new name if a file was
                // left behind.
                m_DestinationFilePath = strFilename;
                // Passing false creates or truncates the file. With Encoding.UTF8, the
                // StreamWriter starts the new file with a UTF-8 byte-order mark.
                using (StreamWriter w = new StreamWriter(strFilename, false,System.Text.Encoding.UTF8))
                {
                    w.WriteLine(Header);
                }
                // This is the flag AddItem tests before calling CreateCSVFile. It is set only
                // after the header is on disk.
                m_OutlookCSVFileCreated = true;
            }
            catch (Exception ex)
            {
                m_ObjLogger.Error("CSVWriter->CreateCSVFile :: " + ex.Message);
                m_ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            } 
        }
        #region Export Events
        /// <summary>
        /// Only stored and returned through DiskFullContinue. CheckFreeSpaceIfFull and AddItem do
        /// not read it.
        /// </summary>
        internal bool m_blDiskFullContinue;
        public bool DiskFullContinue
        {
            get { return m_blDiskFullContinue; }
            set { m_blDiskFullContinue = value; }
        }

        public event ExportFileNameChanged onExportFileNameChanged;
        #endregion
    }
}
