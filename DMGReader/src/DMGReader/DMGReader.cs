/*
 * Reads a disk image and reports its partition, folders and files through the eFileFound,
 * eFolderFound, ePartitionFound and eUpdatePercent events, while keeping node-number maps that
 * later lookups, reads and searches use. The constructor that takes FileSystemReaderParams must
 * run first, because it opens the image, creates the logger and the maps, and builds a single
 * partition entry. Scan then checks the image's first two bytes. It either walks catalog-style
 * records itself (raw read), building paths from parent IDs and queuing folders or files until
 * their parent is known, or it extracts the image with SevenZip and raises items from the
 * extraction events. In a pre-sort scan each accepted file is also copied into temporary storage
 * by SaveFile. Afterwards GetFolderFiles, GetFiles, Read and Search answer requests from
 * IDToObjMap and IDToSubObjsMap, and StopScan sets a flag that the scan loops check and clear.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TORTEZA.Storage;
using System.IO;
using TORTEZA.FileSystemItems;
using TORTEZA.FileSystemReaderManager;
using log4net;
using System.Reflection;
using SevenZip;
using TORTEZA.MailExaminerCommon;
using System.Xml;


namespace DMGReader
{
    /// <summary>
    /// This class implements Storage reader. 
    /// </summary>
    public class DMGReader : IStorageReader
    {
        #region Fields
        /// <summary>
        /// Image path. Scan, Read, GetPartitions and the SevenZip extractors all open or name
        /// things from it, and Read reopens it on every call.
        /// </summary>
        private string m_strFilePath;
        /// <summary>
        /// ExtractFrmDmg sets this to the first extracted top-level file whose name ends in "hfs"
        /// and resets it to null in its cleanup. While it is set, ExtrctFrmArch opens it in place
        /// of FilePath.
        /// </summary>
        private string m_strHFSFilePath;
        private SysFile m_objFileToPreview;
        /// <summary>
        /// Only the constructor that takes FileSystemReaderParams creates this logger. The catch
        /// blocks in this class write the exception message and stack trace to it.
        /// </summary>
        private ILog m_objLogFile;
        /// <summary>
        /// When the caller supplies no ID, a new GUID string is used. The ID goes into the
        /// PartitionId of the single partition and, in OLK mode, names a subfolder of the temporary
        /// path.
        /// </summary>
        private string m_strReaderID;
        /// <summary>
        /// The parameterized constructor opens this stream together with its BinaryReader, and
        /// Scan's finally closes both and sets them to null, so they do not outlive the first scan.
        /// Scan and Read open streams of their own instead.
        /// </summary>
        private FileStream m_objStream;
        private BinaryReader m_objReader;
        /// <summary>
        /// Maps ROOT_NODE, the device counter, a backslash and an archive entry name to that
        /// entry's index, e.g. "&lt;ROOT_NODE&gt;0\Mail\Inbox" to 7. It is filled as extraction
        /// events arrive so that later entries can find their parent's index, and it is cleared at
        /// the end of Scan.
        /// </summary>
        private Dictionary<string, long> m_objPathToIndexMap;
        /// <summary>
        /// Maps a folder node number to its children, as AddToCollection fills it: files are
        /// appended under their first parent ID, and folders get an empty list under their own ID.
        /// GetFolderFiles and Search read it after Scan, which leaves it in place.
        /// </summary>
        private Dictionary<long, List<Object>> m_objIDToSubObjsMap;
        /// <summary>
        /// Maps a node number (or an archive index) to the SysFile or SysFolder built for it. It
        /// detects duplicates, lets GetParentName walk up parent IDs and lets Read find a file's
        /// extents. It also holds the files ReadFile parks until their parent is raised.
        /// </summary>
        private Dictionary<long, Object> m_objIDToObjMap;
        /// <summary>
        /// Queue of names that ExtrctFrmArch creates and later sets back to null. Scan's finally
        /// clears it if it still holds names.
        /// </summary>
        private Queue<string> m_objExtrctFile;
        /// <summary>
        /// Node numbers of folders whose full path could not be built when they were read, or that
        /// were read before node 2 existed. ProcPendingObjects drains it after the block walk.
        /// </summary>
        private Queue<long> m_objPendingFolders;
        private Queue<SysFile> m_objPendingFiles;
        /// <summary>
        /// Node numbers of folders already reported through eFolderFound. GetParentName builds a
        /// path only from an ID in this list, and a raw-read file is filtered and reported only
        /// when its parent ID is here.
        /// </summary>
        private List<int> m_lstRaisedIds;
        private List<SysFolder> m_lstWaiting;
        /// <summary>
        /// Node numbers of raw-read files that ReadFile parked because their parent was not raised
        /// yet. ProcessWaitingFiles retries them once all blocks are read.
        /// </summary>
        private List<int> m_lstWaitingIds;
        /// <summary>
        /// Holds the single partition made by the parameterized constructor. The scan code reads
        /// partition IDs and labels only from index 0, or from the device counter, which is 0
        /// during a scan.
        /// </summary>
        private List<PartitionInfo> m_lstPartitions;
        /// <summary>
        /// Suffix for the DEVICE_NAME and ROOT_NODE labels. The constructor post-increments it once
        /// when naming the partition and then resets it, and Scan resets it again. It is therefore
        /// 0 throughout a scan, and every built path uses ROOT_NODE followed by 0.
        /// </summary>
        private short m_shrtDeviceCountr = 0;
        internal List<ReaderDetails> m_lstReaderDetails;
        private int m_intTmpFldrNo;
        /// <summary>
        /// Counts how many times the partition root has been set up. While it is 0, the first
        /// folder that qualifies (node 2 in raw reads, a parent ID of 0 in extraction) raises the
        /// partition and the synthetic root folder, and later folders skip that step.
        /// </summary>
        int intCntPartition = 0;
        /// <summary>
        /// Partition label that forms the second segment of every reported folder path, e.g.
        /// "\disk.dmg\&lt;label&gt;\&lt;ROOT_NODE&gt;0\Docs".
        /// </summary>
        string m_strPartitionLevel;
        /// <summary>
        /// Set at the start of Scan. ApplyFilter and SaveFile read its filter flags, scan mode,
        /// reader details and temporary path, so they depend on Scan having begun.
        /// </summary>
        private FSReaderScanParams m_objScanParams;
        /// <summary>
        /// Progress counters for extraction. TotalFiles is set from the archive's entry count
        /// before extraction, ScannedFiles grows by one per file in RaiseFileFound, and their ratio
        /// drives eUpdatePercent.
        /// </summary>
        private long m_lngTotalFiles;
        private long m_lngScannedFiles;
        /// <summary>
        /// Set by StopScan. Each loop that checks it resets it to false before leaving, so one
        /// request stops only the loop that sees it first, and the code that called that loop
        /// carries on.
        /// </summary>
        bool m_StopScan = false;
        /// <summary>
        /// True when Scan found the raw signature. It makes GetFiles read straight from IDToObjMap,
        /// and it makes SaveFile copy from the image's extents instead of from an extracted
        /// temporary file.
        /// </summary>
        bool m_blRawRead = false;
        
        internal Queue<SysFile> PendingFiles
        {
            get { return m_objPendingFiles; }
            set { m_objPendingFiles = value; }
        }
        /// <summary>
        /// Subfolder of TmpStorage that ExtrctFrmArch creates when it is missing.
        /// </summary>
        const string PREVIEW_PATH = "Previews";
        /// <summary>
        /// Folder beside the executing assembly that holds per-image temporary folders when the
        /// scan parameters give no temporary path.
        /// </summary>
        const string TMP_PATH = "Tmp";
        private string m_strTmpStorage;
        /// <summary>
        /// Base names of segmented files seen so far, e.g. "disk" from "disk.E02". In SaveFile a
        /// later file with one of these base names keeps its own name in the temporary folder
        /// instead of a GUID name.
        /// </summary>
        public List<string> m_objListFilename=null;
        internal string TmpStorage
        {
            get { return m_strTmpStorage; }
            set { m_strTmpStorage = value; }
        }

        internal long TotalFiles
        {
            get { return m_lngTotalFiles; }
            set { m_lngTotalFiles = value; }
        }

        internal long ScannedFiles
        {
            get { return m_lngScannedFiles; }
            set { m_lngScannedFiles = value; }
        }
        internal Queue<long> PendingFolders
        {
            get
            {
                return m_objPendingFolders;
            }
            set
            {
                m_objPendingFolders = value;
            }
        }
        internal bool RawRead
        {
            get
            {
                return m_blRawRead;
            }
            set
            {
                m_blRawRead = value;
            }
        }
        /// <summary>
        /// Copied from ScanFilter.OLK in Scan, which never clears it. In this mode the temporary
        /// path gets a ReaderID subfolder, ExtractFiles extracts only names whose extension is in
        /// the XML list, and ExtractFrmDmg keeps the extracted files.
        /// </summary>
        internal bool m_IsOLKFlag = false;

        /// <summary>
        /// Extensions loaded by readSupportedExtentionXML and compared with the output of
        /// Path.GetExtension. Entries therefore need the leading dot and must match case exactly,
        /// because List.Contains uses ordinal string equality.
        /// </summary>
        internal List<string> m_ListOfSupportedExtension = new List<string>();
        internal Queue<string> ExtrctFile
        {
            get
            {
                return m_objExtrctFile;
            }
            set
            {
                m_objExtrctFile = value;
            }
        }
        internal Dictionary<long, Object> IDToObjMap
        {
            get
            {
                return m_objIDToObjMap;
            }
            set
            {
                m_objIDToObjMap = value;
            }
        }

        internal Dictionary<long, List<Object>> IDToSubObjsMap
        {
            get
            {
                return m_objIDToSubObjsMap;
            }
            set
            {
                m_objIDToSubObjsMap = value;
            }
        }
        internal Dictionary<string, long> PathToIndexMap
        {
            get { return m_objPathToIndexMap; }
            set { m_objPathToIndexMap = value; }
        }
        internal string HFSFilePath
        {
            get
            {
                return m_strHFSFilePath;
            }
            set
            {
                m_strHFSFilePath = value;
            }
        }
        /// <summary>
        /// Gets or sets path of the file to be processed.
        /// </summary>
        public string FilePath
        {
            get
            {
                return m_strFilePath;
            }
            set
            {
                m_strFilePath = value;
            }
        }

        /// <summary>
        /// Gets or sets specific file to retrieve data stream.
        /// </summary>
        public SysFile FileToPreview
        {
            get { return m_objFileToPreview; }
            set { m_objFileToPreview = value; }
        }

        internal FileStream FileStream
        {
            get 
            {
                return m_objStream;
            }
            set
            {
                m_objStream=value;
            }
        }
        

        #region IStorageReader Members
        public List<PartitionInfo> LstPartitions
        {
            get
            {
                return m_lstPartitions;
            }
            set
            {
                m_lstPartitions = value;
            }
        }
        /// <summary>
        /// Gets Readers details(supported types) used by the reader.
        /// </summary>
        public List<ReaderDetails> ReaderDetails
        {
            get { return m_lstReaderDetails; }
            set { m_lstReaderDetails = value; }
        }

        /// <summary>
        /// Retrieves all the files in the image.
        /// </summary>
        public void GetAllFiles()
        {
        }
        /// <summary>
        /// Gets the name of parent folder on the basis of ParentFolderID. Find folder names recursively until it is raised in the folder tree.
        /// </summary>
        /// <param name="p_intParentID">Node ID of parent.</param>
        /// <param name="p_strName">String in which name will be filled.</param>
        private bool GetParentName(int p_intParentID, ref string p_strName)
        {
            // Walks up IDToObjMap from the given ID and puts each folder's name and a backslash in
            // front of p_strName. It stops at an ID missing from the map or at a folder that is
            // its own parent. Example: passing "" for folder 20 "Inbox", under node 2 "HD" whose
            // parent is not in the map, gives "HD\Inbox\". The method returns true only when the
            // start ID is raised and the result contains a backslash. A map entry that is not a
            // SysFolder makes the cast throw, which is logged and returns false.
            bool blGetParentName = false;
            SysFolder objFolder = null;
            try
            {
                if (m_lstRaisedIds.Contains(p_intParentID))
                {
                    //Sample data: Document and Settings\Program Files\Common Files
                    //Root
                    //|-Document and Settings
                    //|------Program Files
                    //|-----------Common Files

                    //Loop will start from specified ID i.e. Common Files
                    //It will be repeated until Document and Settings is reached.
                    while (IDToObjMap != null && IDToObjMap.ContainsKey(p_intParentID))
                    {
                        objFolder = (SysFolder)IDToObjMap[p_intParentID];
                        if (objFolder != null)
                        {
                            // It attaches parent folder name in the begining
                            p_strName = objFolder.Name + @"\" + p_strName;
                        }

                        //Raised folder's ParentFolderID will be for itself like for parent of 
                        //Document and Settings is Document and Settings.
                        if ((int)objFolder.ParentFolderID == p_intParentID)
                            break;

                        //Page folder holds its parent folder id, 
                        //here IDToObjMap will return next parent folder
                        p_intParentID = (int)objFolder.ParentFolderID;
                    }

                    //Assuming that no folder will reside in Root
                    //If t is so then entire path must not start with '\'
                    if (!string.IsNullOrEmpty(p_strName) && p_strName.Contains(@"\"))
                        blGetParentName = true;
                }
                else
                    blGetParentName = false;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            return blGetParentName;
        }

        /// <summary>
        /// Fills node structure with files and folders.
        /// </summary>
        /// <param name="p_objFileIDs">List of file IDs to be raised.</param>
        public SysFile[] GetFiles(FileID[] p_objFileIDs)
        {
            // Null or empty input returns null. On raw-read images each ID is looked up in
            // IDToObjMap and unknown IDs are skipped, so the array can be shorter than the input.
            // Otherwise ExtrctFrmArch builds the result. An exception is logged and whatever had
            // been assigned is returned.
            SysFile[] objFiles = null;
            List<SysFile> lstObjFile = null;
            try
            {
                if (p_objFileIDs == null || p_objFileIDs.Length == 0)
                    return objFiles;
                if (RawRead)
                {
                    lstObjFile = new List<SysFile>();
                    foreach(FileID objFileID in p_objFileIDs)
                    {
                        if (IDToObjMap.ContainsKey(objFileID.FileNodeNumber))
                        {
                            lstObjFile.Add((SysFile)IDToObjMap[objFileID.FileNodeNumber]);
                        }
                    }
                    objFiles = lstObjFile.ToArray();
                }
                else
                {
                    objFiles = ExtrctFrmArch(p_objFileIDs, objFiles);
                }
                
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            return objFiles;
        }

        private SysFile[] ExtrctFrmArch(FileID[] p_objFileIDs, SysFile[] f_objFiles)
        {
            // Returns the SysFile objects for the given IDs from IDToObjMap and skips null IDs.
            // Before that it opens a SevenZip extractor on HFSFilePath when set, otherwise on
            // FilePath, and creates TmpStorage\Previews if it is missing. The extractor is
            // disposed on both the normal path and the exception path.
            List<SysFile> lstObjFile = null;
            SevenZipExtractor objFileToExtrct = null;
            string strPreviewPath = null;
            SysFile objSelFile = null;
            try
            {
                if (!string.IsNullOrEmpty(HFSFilePath))
                    objFileToExtrct = new SevenZipExtractor(HFSFilePath);
                else
                    objFileToExtrct = new SevenZipExtractor(FilePath);
                // The array is sized to the input before any lookup. An unknown ID, which throws
                // KeyNotFoundException, therefore makes the method return that many nulls rather
                // than null.
                f_objFiles = new SysFile[p_objFileIDs.Length];
                // TrimEnd avoids a doubled separator: a TmpStorage of "C:\T\" or "C:\T" both give
                // "C:\T\Previews".
                strPreviewPath = TmpStorage.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + PREVIEW_PATH;
                if (!Directory.Exists(strPreviewPath))
                    Directory.CreateDirectory(strPreviewPath);

                ExtrctFile = new Queue<string>();

                lstObjFile = new List<SysFile>();
                foreach (FileID objFileID in p_objFileIDs)
                {
                    if (objFileID != null)
                    {
                        objSelFile = (SysFile)IDToObjMap[objFileID.FileNodeNumber];
                        lstObjFile.Add(objSelFile);
                    }
                }
                while (ExtrctFile.Count > 0)
                {
                }
                f_objFiles = lstObjFile.ToArray();
                objFileToExtrct.Dispose();
                lstObjFile = null;
                ExtrctFile = null;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
                if (objFileToExtrct != null)
                    objFileToExtrct.Dispose();
            }
            return f_objFiles;
        }

        private void f_objExtract_FileExtractionFinished(object sender, SevenZip.FileInfoEventArgs e)
        {
            if (
                    (ExtrctFile != null)
                    &&
                    (
                        ExtrctFile.Contains
                                            (
                                                e.FileInfo.FileName
                                            )
                    )
                )
                ExtrctFile.Dequeue();
        }


        /// <summary>
        /// Fills node structure with files and folders.
        /// </summary>
        /// <param name="p_objFolderID">Folder to be raised.</param>
        public bool GetFolderFiles(FolderID p_objFolderID)
        {
            // Raises eFileFound for every child under the folder's node number in IDToSubObjsMap
            // whose runtime type is exactly SysFile or EDBFile, and skips other children. Returns
            // false for a null or unknown folder or on an exception. Otherwise it returns true,
            // even when StopScan cut the loop short.
            List<object> lstObj = null;
            bool blRetVal = false;

            SysFile objFile = null;
            try
            {
                if (p_objFolderID == null)
                    return blRetVal;
                if (!IDToSubObjsMap.ContainsKey(p_objFolderID.FolderNodeNumber))
                    return blRetVal;

                //Process files list of found folder
                lstObj = IDToSubObjsMap[p_objFolderID.FolderNodeNumber];
                foreach (Object objFileOrFolder in lstObj)
                {
                    if (m_StopScan)
                    {
                        m_StopScan = false;
                        break;
                    }
                    if (objFileOrFolder != null && ((objFileOrFolder.GetType() == typeof(SysFile)) || (objFileOrFolder.GetType() == typeof(EDBFile))))
                    {
                        objFile = (SysFile)objFileOrFolder;
                        if (eFileFound != null)
                            eFileFound(objFile);
                    }
                }

                blRetVal = true;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            return blRetVal;
        }

        /// <summary>
        /// dummy function to not throw error in the scan storage(Compound file) from CaseData.
        /// </summary>
        /// <returns></returns>
        public TORTEZA.FileSystemItems.PartitionInfo[] GetPartitions()
        {
            // Builds a new one-element array labeled with the image file name without extension,
            // e.g. "disk" for "C:\in\disk.dmg". It does not return the entries in LstPartitions,
            // and it does not set the new entry's PartitionID.
            PartitionInfo[] arrPartInfo = null;
            PartitionInfo objPartInfo = null;

            arrPartInfo = new PartitionInfo[1];
            objPartInfo = new PartitionInfo();
            objPartInfo.PartitionLabel = Path.GetFileNameWithoutExtension(FilePath);
            arrPartInfo[0] = objPartInfo;

            return arrPartInfo;
        }
        
        /// <summary>
        /// Fills list of root folder with files inside it.
        /// </summary>
        public void GetRootDirectoryFiles()
        {
        }
        
        
        /// <summary>
        /// Finds sub-folders in the specified folder
        /// </summary>
        /// <param name="p_objFolderID">Selected folder</param>
        public List<SysFolder> GetSubFolders(FolderID p_objFolderID)
        {
            List<SysFolder> lstFolders = null;

            return lstFolders;
        }

        /// <summary>
        /// This method will be called to get data stream from an image.
        /// </summary>
        /// <param name="p_btBuffer">Data buffered</param>
        /// <param name="p_lngOffset">Offset from where data is to be read</param>
        /// <param name="p_intSize">Amount of data in bytes</param>
        /// <returns>Number of bytes read</returns>
        public int Read(out byte[] p_btBuffer, long p_lngOffset, int p_intSize)
        {
            int intBytesRead = 0;

            p_btBuffer = null;
            return intBytesRead;
        }

        /// <summary>
        /// This method will be called to get data stream from an image.
        /// </summary>
        /// <param name="p_objFileID">File id from where data is to be read</param>
        /// <param name="p_btBuffer">Data buffered</param>
        /// <param name="p_lngOffset">Offset from where data is to be read</param>
        /// <param name="p_intSize">Amount of data in bytes</param>
        /// <returns>Number of bytes read</returns>
        public int Read(FileID p_objFileID, out byte[] p_btBuffer, long p_lngOffset, int p_intSize)
        {
            // Looks the file up in IDToObjMap and opens a new read-only stream on FilePath on
            // every call, so reads do not move any scan stream. Offsets hold absolute image
            // positions and Sizes the matching extent lengths, both filled by ReadFile. An unknown
            // ID leaves the buffer null and returns 0. Once the file is found the buffer always
            // has p_intSize bytes, and the return value says how many of them hold data.
            int intBytesRead = 0;
            SysFile objFile = null;
            FileStream objFilestream = null;

            p_btBuffer = null;
            long lngTotalRead = 0;
            int intReadPos = 0, intFlRdSz = 0;

            long lngToRead = 0;
            try
            {
                if ((IDToObjMap != null) && (IDToObjMap.ContainsKey(p_objFileID.FileNodeNumber)))
                {
                    objFile = (SysFile)IDToObjMap[p_objFileID.FileNodeNumber];

                    objFilestream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                    // Always true here, because the out parameter was set to null above.
                    if (p_btBuffer == null)
                        p_btBuffer = new byte[p_intSize];

                    if ((objFile != null) && (objFile.Offsets != null) && (objFile.Offsets.Count > 0))
                    {
                        // A single extent is read directly at the extent start plus the requested
                        // offset, up to the extent's end.
                        if (1 == objFile.Offsets.Count)
                        {
                            objFilestream.Seek(objFile.Offsets[0] + p_lngOffset, SeekOrigin.Begin);
                            // Example: with one extent of 8192 bytes, offset 6000 and size 4000
                            // read min(4000, 2192) = 2192 bytes. An offset of 9000 gives Max(0,
                            // -808) = 0 and reads nothing.
                            intBytesRead = objFilestream.Read(p_btBuffer, 0, (int)Math.Max(0, Math.Min(p_intSize, objFile.Sizes[0] - p_lngOffset)));
                        }
                        else
                        {
                            for (int i = 0; i < objFile.Offsets.Count; i++)
                            {
                                // With several extents, lngTotalRead is the file offset where
                                // extent i starts. The part of the request that lies in the
                                // extent is read into the buffer at intReadPos, and later
                                // extents continue until p_intSize bytes are filled. For
                                // example, 4000 bytes at 6000 over two 8192-byte extents read
                                // 2192 bytes from the first and 1808 from the second.
                                if (p_lngOffset + intReadPos < lngTotalRead + objFile.Sizes[i])
                                {
                                    lngToRead = Math.Min(p_intSize - intReadPos, lngTotalRead + objFile.Sizes[i] - (p_lngOffset + intReadPos));
                                    objFilestream.Seek(objFile.Offsets[i] + (p_lngOffset + intReadPos - lngTotalRead), SeekOrigin.Begin);
                                    intFlRdSz = objFilestream.Read(p_btBuffer, intReadPos, (int)lngToRead);
                                }
                                else
                                    intFlRdSz = 0;
                                lngTotalRead += objFile.Sizes[i];
                                intReadPos += intFlRdSz;
                                intBytesRead = intReadPos;
                                // The loop stops once the buffer is full, so later extents are not
                                // visited. Extents that end before the requested position are
                                // passed over with intFlRdSz set to 0.
                                if (intReadPos == p_intSize)
                                    break;
                            }
                        }
                    }
                    objFilestream.Close();
                    objFilestream = null;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }

            return intBytesRead;
        }

        public string ReaderID
        {
            get
            {
                return m_strReaderID;
            }

            set
            {
                m_strReaderID = value;
            }
        }

        #endregion

        #region Routines which are non-specific for DMG

        /// <summary>
        /// Read unsigned 16 bit int
        /// </summary>
        /// <param name="bin"></param>
        /// <returns></returns>
        private UInt16 ReadUInt16(BinaryReader bin)
        {
            UInt16 retVal = 0;
            byte[] btBytes = null;

            // The bytes are reversed before BitConverter so that a big-endian value decodes on a
            // little-endian host: bytes 01 02 give 258. Near the end of the stream ReadBytes
            // returns fewer than 2 bytes and BitConverter throws ArgumentException, which the
            // caller's catch handles.
            btBytes = bin.ReadBytes(2);
            Array.Reverse(btBytes);
            retVal = BitConverter.ToUInt16(btBytes, 0);

            return retVal;
        }

        /// <summary>
        /// Read unsigned 32 bit int
        /// </summary>
        /// <param name="bin"></param>
        /// <returns></returns>
        private UInt32 ReadUInt32(BinaryReader bin)
        {
            UInt32 retVal = 0;
            byte[] btBytes = null;

            // Same big-endian decoding over four bytes: 00 00 10 00 gives 4096.
            btBytes = bin.ReadBytes(4);
            Array.Reverse(btBytes);
            retVal = BitConverter.ToUInt32(btBytes, 0);

            return retVal;
        }

        /// <summary>
        /// Read signed 16 bit int
        /// </summary>
        /// <param name="bin"></param>
        /// <returns></returns>
        private Int16 ReadInt16(BinaryReader bin)
        {
            Int16 retVal = 0;
            byte[] btBytes = null;

            // Signed variant: bytes FF FE give -2.
            btBytes = bin.ReadBytes(2);
            Array.Reverse(btBytes);
            retVal = BitConverter.ToInt16(btBytes, 0);

            return retVal;
        }

        /// <summary>
        /// Read signed 32 bit int
        /// </summary>
        /// <param name="bin"></param>
        /// <returns></returns>
        private Int32 ReadInt32(BinaryReader bin)
        {
            Int32 retVal = 0;
            byte[] btBytes = null;

            // Signed 32-bit variant: bytes FF FF FF FE give -2.
            btBytes = bin.ReadBytes(4);
            Array.Reverse(btBytes);
            retVal = BitConverter.ToInt32(btBytes, 0);

            return retVal;
        }

        /// <summary>
        /// Read signed 64 bit int
        /// </summary>
        /// <param name="bin"></param>
        /// <returns></returns>
        private long ReadInt64(BinaryReader bin)
        {
            long retVal = 0;
            byte[] btBytes = null;

            // Eight big-endian bytes: 00 00 00 00 00 00 01 00 gives 256.
            btBytes = bin.ReadBytes(8);
            Array.Reverse(btBytes);
            retVal = BitConverter.ToInt64(btBytes, 0);

            return retVal;
        }

        /// <summary>
        /// Read unsigned 64 bit int
        /// </summary>
        /// <param name="bin"></param>
        /// <returns></returns>
        private UInt64 ReadUInt64(BinaryReader bin)
        {
            UInt64 retVal = 0;
            byte[] btBytes = null;

            // Same reversal over eight bytes, unsigned. ReadFile casts the result to long for
            // ActualSize.
            btBytes = bin.ReadBytes(8);
            Array.Reverse(btBytes);
            retVal = BitConverter.ToUInt64(btBytes, 0);

            return retVal;
        }

        /// <summary>
        /// Initializes stream reader.
        /// </summary>
        public bool Scan(FSReaderScanParams p_objScanParams)
        {
            // Stores the parameters, prepares the temporary folder, then reads the image's first
            // two bytes big-endian. The value 17746 selects the raw catalog walk in ReadRWDmg, and
            // any other value selects SevenZip extraction in ExtractFrmDmg. Both of those log
            // their own exceptions, so Scan returns true once the setup, the file open and the
            // two-byte read succeed. The finally block clears the path map and the pending queues
            // but keeps IDToObjMap and IDToSubObjsMap.
            bool blScnRslt = false;
            FileStream objInStrm = null;

            BinaryReader objReader = null;

            int intSignature = 0;
            try
            {
                m_objScanParams = p_objScanParams;
                m_shrtDeviceCountr = 0;

                if (m_objScanParams.ScanFilter.OLK)
                {
                    m_IsOLKFlag = true;
                }
                //Create Tmp folder
                string strTmpPath;
                if (string.IsNullOrEmpty(p_objScanParams.TmpStoragePath))
                {
                    strTmpPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // Example: an assembly in C:\App and an image disk.dmg give the folder
                    // C:\App\Tmp\disk.dmg. The image name passes through
                    // RemoveInvalidCharsFromFileName first.
                    strTmpPath = strTmpPath + Path.DirectorySeparatorChar + TMP_PATH + @"\" + RemoveInvalidCharsFromFileName(Path.GetFileName(FilePath));
                    if (!Directory.Exists(strTmpPath))
                        Directory.CreateDirectory(strTmpPath);
                    m_objScanParams.TmpStoragePath = strTmpPath;
                }

                if (m_IsOLKFlag && !string.IsNullOrEmpty(ReaderID))
                {
                    // In OLK mode every reader gets its own subfolder named by ReaderID, whether
                    // or not the caller supplied the temporary path.
                    m_objScanParams.TmpStoragePath = m_objScanParams.TmpStoragePath + Path.DirectorySeparatorChar + ReaderID;
                }

                if (!Directory.Exists(m_objScanParams.TmpStoragePath))
                    Directory.CreateDirectory(m_objScanParams.TmpStoragePath);

                TmpStorage = m_objScanParams.TmpStoragePath;

                objInStrm = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                #region Check for read only data
                objReader = new BinaryReader(objInStrm);
                // ReadUInt16 consumes the first two bytes. ReadRWDmg seeks to absolute positions,
                // so this read does not shift where it reads.
                intSignature = ReadUInt16(objReader);
                if (intSignature == 17746)
                {
                    RawRead = true;
                    ReadRWDmg(objReader);
                }
                else
                {
                    // The 1% update goes out before extraction starts; later extraction progress
                    // comes from RaiseFileFound.
                    if (eUpdatePercent != null)
                        eUpdatePercent(1);
                    ExtractFrmDmg();
                }
                blScnRslt = true;
#endregion
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            finally
            {
                // Only the scan-time helpers are cleared. IDToObjMap and IDToSubObjsMap stay
                // filled because GetFiles, GetFolderFiles, Read and Search use them after Scan
                // returns.
                if (PathToIndexMap != null && PathToIndexMap.Count > 0)
                    PathToIndexMap.Clear();

                if (PendingFiles != null && PendingFiles.Count > 0)
                    PendingFiles.Clear();

                if (PendingFolders != null && PendingFolders.Count > 0)
                    PendingFolders.Clear();

                if (ExtrctFile != null && ExtrctFile.Count > 0)
                    ExtrctFile.Clear();

                if (objInStrm != null)
                {
                    objInStrm.Close();
                    objInStrm = null;
                }
                if (objReader != null)
                {
                    objReader.Close();
                    objReader = null;
                }
                // This closes the stream the parameterized constructor opened, and the block below
                // closes its reader. After the first Scan, reads go only through the streams that
                // Read opens per call.
                if (FileStream != null)
                {
                    FileStream.Close();
                    FileStream = null;
                }
                if (m_objReader !=null)
                {
                    m_objReader.Close();
                    m_objReader=null;
                }
            }//End of finally
            return blScnRslt;
        } //End of function Scan
        private void FileSystemReader_ePartitionFoundEvent()
        {
            try
            {
                if (LstPartitions != null && LstPartitions.Count > 0)
                {

                    for (int i = 0; i < LstPartitions.Count; i++)
                    {
                        if (ePartitionFound != null)
                            ePartitionFound(LstPartitions[i]);
                    }

                }

            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);

            }
        }

        /// <summary>
        /// This method will call the SaveFile method in a different thread.
        /// </summary>
        /// <param name="p_objParam"></param>
        internal void SaveFile(object p_objParam)
        {
            //Tmp Path to store name of the reader
            string strSavePath = null;

            //To read the data of the file from HFS
            FileStream objStrm = null;

            //buffer in which file is stored
            byte[] btBuffer = null;

            //will hold the bytes written
            long lngSavedBytes = 0;

            // Copy chunk of 26214400 bytes (25 × 1024 × 1024). The last chunk is cut to what
            // remains.
            long lngToBeWritten = 26214400;

            int intCount = 0;

            bool blExactName = false;


            // Picks a destination path in the temporary folder from the first matching
            // ReaderDetails rule, or a GUID name when no rule matches. It then either copies the
            // already extracted temporary file or, on raw images, copies the file's extents
            // through Read. The path written is stored in m_strSavedFilePath. m_objDone is set in
            // finally, so a thread waiting on it is released whether or not the save worked.
            SaveFileParam objFileToSave = (SaveFileParam)p_objParam;

            if (p_objParam == null)
                return;
            try
            {
                // Rules are tried in order, and the first one that applies ends the loop with
                // break. A file qualifies if its base name is in m_objListFilename, or if its
                // extension is in the rule's list with type UNKNOWN_FILE_TYPE (saved in the
                // temporary root) or UNSUPPORTED_FILE_TYPE (saved in a subfolder named after the
                // reader).
                if (m_objScanParams.ReaderDetails != null && m_objScanParams.ReaderDetails.Count > 0)
                {
                    foreach (ReaderDetails objReaderDetails in m_objScanParams.ReaderDetails)
                    {
                        string strExt = Path.GetExtension(objFileToSave.m_objFile.Name);

                        if (!string.IsNullOrEmpty(objReaderDetails.strFileExtension))
                        {
                            //if extension read from .xml file contains ',' as in *.,*.pst
                            string[] arrExtensions = objReaderDetails.strFileExtension.Split(',');
                            List<string> lstFileExtensions = new List<string>();
                            foreach (string s in arrExtensions)
                            {
                                // Each pattern is upper-cased and its leading asterisks are
                                // removed, so "*.pst,*.ost" gives ".PST" and ".OST", which match
                                // the upper-cased extension below.
                                lstFileExtensions.Add(s.ToUpper().TrimStart('*'));
                            }

                            try
                            {
                                string strExtension = Path.GetExtension(objFileToSave.m_objFile.Name);
                                // Segment detection: "disk.E02" gives "02", which is 2 > 0, so
                                // "disk" is recorded. ".E00" records nothing, and an extension
                                // such as ".EDB" makes Convert.ToInt16 throw, which the empty
                                // catch ignores.
                                if (strExtension.ToUpper().StartsWith(".E"))
                                {

                                    string strSegmentNo = strExtension.ToUpper().Replace(".E", "");
                                    Int16 intSegmentNo = Convert.ToInt16(strSegmentNo);
                                    if (intSegmentNo > 0)
                                        m_objListFilename.Add(Path.GetFileNameWithoutExtension(objFileToSave.m_objFile.Name));

                                }
                            }
                            catch (Exception ex)
                            {

                            }
                            string strBaseName = Path.GetFileNameWithoutExtension(objFileToSave.m_objFile.Name);
                            // A segment base name keeps the original file name. On a clash a
                            // counter goes before the extension, e.g. disk.E02, then disk1.E02,
                            // disk2.E02 and so on, and the first free name is taken.
                            if (m_objListFilename != null && m_objListFilename.Contains(strBaseName))
                            {
                                strSavePath = m_objScanParams.TmpStoragePath + Path.DirectorySeparatorChar + objFileToSave.m_objFile.Name;

                                if (File.Exists(strSavePath))
                                {
                                    int i = 1;
                                    string strFileExtension = Path.GetExtension(objFileToSave.m_objFile.Name);
                                    string strFileName = Path.GetFileNameWithoutExtension(objFileToSave.m_objFile.Name);
                                    while (File.Exists(m_objScanParams.TmpStoragePath + Path.DirectorySeparatorChar + strFileName + i + strFileExtension))
                                    {
                                        i++;
                                    }
                                    strSavePath = m_objScanParams.TmpStoragePath + Path.DirectorySeparatorChar + strFileName + i + strFileExtension;
                                }
                                blExactName = true;
                                break;
                            }
                            else if (!string.IsNullOrEmpty(strExt) && (lstFileExtensions != null) && lstFileExtensions.Contains(strExt.ToUpper()) && objReaderDetails.Ftype == FileType.UNKNOWN_FILE_TYPE)
                            {
                                strSavePath = m_objScanParams.TmpStoragePath + Path.DirectorySeparatorChar + objFileToSave.m_objFile.Name;

                                if (File.Exists(strSavePath))
                                {
                                    int i = 1;
                                    string strFileExtension = Path.GetExtension(objFileToSave.m_objFile.Name);
                                    string strFileName = Path.GetFileNameWithoutExtension(objFileToSave.m_objFile.Name);
                                    // A clash on an .E01 file also records its base name, so the
                                    // following segments of that set take the branch above.
                                    if (strExt.ToUpper() == ".E01")
                                        m_objListFilename.Add(strFileName);
                                    while (File.Exists(m_objScanParams.TmpStoragePath + Path.DirectorySeparatorChar + strFileName + i + strFileExtension))
                                    {
                                        i++;
                                    }
                                    strSavePath = m_objScanParams.TmpStoragePath + Path.DirectorySeparatorChar + strFileName + i + strFileExtension;
                                }

                                blExactName = true;
                                break;
                            }
                            else if (!string.IsNullOrEmpty(strExt) && (lstFileExtensions != null) && lstFileExtensions.Contains(strExt.ToUpper()) && objReaderDetails.Ftype == FileType.UNSUPPORTED_FILE_TYPE)
                            {
                                strSavePath = m_objScanParams.TmpStoragePath + Path.DirectorySeparatorChar + objReaderDetails.strReaderName + Path.DirectorySeparatorChar + objFileToSave.m_objFile.Name;
                                string strInStoreSavePath = m_objScanParams.TmpStoragePath + Path.DirectorySeparatorChar + objReaderDetails.strReaderName;

                                #region handling OLK14 and OLK15 folder structure.
                                if ((strExt.ToUpper().Contains(".OLK14")) || (strExt.ToUpper().Contains(".OLK15")))
                                {
                                    string strOlkDirPath = string.Empty;
                                    strOlkDirPath = getOlkDirectoryPath(objFileToSave);
                                    // Drops the last segment of the OLK path, which is the file
                                    // name, e.g. "A\B\C\D\f" becomes "A\B\C\D". With no backslash,
                                    // LastIndexOf gives -1 and Remove throws; the outer catch logs
                                    // it and nothing is saved for this file.
                                    strOlkDirPath = strOlkDirPath.Remove(strOlkDirPath.LastIndexOf('\\'), strOlkDirPath.Length - strOlkDirPath.LastIndexOf('\\'));
                                    // The OLK subpath is used only if it resolves inside the
                                    // reader folder. Otherwise the file goes straight into the
                                    // reader folder.
                                    if (IsInsideFolder(strInStoreSavePath, strOlkDirPath))
                                    {
                                        strInStoreSavePath = strInStoreSavePath + @"\" + strOlkDirPath;
                                        strSavePath = strInStoreSavePath + Path.DirectorySeparatorChar + objFileToSave.m_objFile.Name;
                                    }

                                }

                                #endregion

                                if (!string.IsNullOrEmpty(strInStoreSavePath) && !Directory.Exists(strInStoreSavePath))
                                    Directory.CreateDirectory(strInStoreSavePath);

                                if (File.Exists(strSavePath))
                                {
                                    int i = 1;
                                    string strFileExtension = Path.GetExtension(objFileToSave.m_objFile.Name);
                                    string strFileName = Path.GetFileNameWithoutExtension(objFileToSave.m_objFile.Name);
                                    while (File.Exists(strInStoreSavePath + Path.DirectorySeparatorChar + strFileName + i + strFileExtension))
                                    {
                                        i++;
                                    }
                                    strSavePath = strInStoreSavePath + Path.DirectorySeparatorChar + strFileName + i + strFileExtension;
                                }

                                blExactName = true;
                                break;
                            }
                        }
                    }

                    //if file already exists
                    try
                    {
                        // A rule that picked a path which already exists gets a random number
                        // inserted before the extension, e.g. a.pst becomes a<random>.pst. With no
                        // rule matched, strSavePath is still null, File.Exists(null) is false, and
                        // nothing changes here.
                        if (File.Exists(strSavePath))
                        {
                            string strExtension = Path.GetExtension(objFileToSave.m_objFile.Name);
                            string strFName = Path.GetFileNameWithoutExtension(objFileToSave.m_objFile.Name);
                            string dirPath = Path.GetDirectoryName(strSavePath);
                            Random objRandom = new Random();
                            strSavePath = dirPath + Path.DirectorySeparatorChar + strFName + (objRandom.Next()) + strExtension;
                        }
                    }
                    catch (Exception exp)
                    {
                        m_objLogFile.Error("catch block");
                        m_objLogFile.Error(exp.Message);
                        m_objLogFile.Error(exp.StackTrace);
                    }
                }

                // With no rule matched, or no ReaderDetails at all, the file is saved as a new
                // GUID plus its original extension, e.g. "<guid>.pst".
                if (!blExactName)
                {
                    strSavePath = m_objScanParams.TmpStoragePath + Path.DirectorySeparatorChar + Guid.NewGuid().ToString() + Path.GetExtension(objFileToSave.m_objFile.Name);
                }

                string strTmpFilePath = null;
                // On the extraction path, ExtractFiles has already written the file to
                // TmpStorage\<_tempFolder>\<entry name>. When the file info carries a duplicate
                // path, that file is copied instead.
                if (string.IsNullOrEmpty(objFileToSave.m_objFileInfo.DuplicateFilePath))
                    strTmpFilePath = TmpStorage + Path.DirectorySeparatorChar + Common._tempFolder + Path.DirectorySeparatorChar + objFileToSave.m_objFileInfo.FileName;
                else
                    strTmpFilePath = objFileToSave.m_objFileInfo.DuplicateFilePath;

                // On a non-raw image whose extracted copy exists, File.Copy is used; it throws if
                // the destination exists, and the outer catch logs that. Every other case falls to
                // the extent copy, which writes only when the destination is free and the file has
                // extents. An extracted file whose temporary copy is missing is therefore not
                // saved.
                if (!RawRead && File.Exists(strTmpFilePath))
                {
                    File.Copy(strTmpFilePath, strSavePath);
                    objFileToSave.m_strSavedFilePath = strSavePath;
                }
                else
                {
                    if (!File.Exists(strSavePath))
                    {
                        if (objFileToSave.m_objFile != null && objFileToSave.m_objFile.Offsets != null && objFileToSave.m_objFile.Offsets.Count > 0)
                        {
                            lngSavedBytes = 0;
                            lngToBeWritten = 26214400;
                            // FileMode.Append creates the file, and since its absence was checked
                            // just above, writing starts at byte 0.
                            objStrm = new FileStream(strSavePath, FileMode.Append, FileAccess.Write);
                            // Example: an ActualSize of 60 MiB is read as chunks of 25, 25 and 10
                            // MiB. Read may return fewer bytes than asked when the extents are
                            // shorter, and lngSavedBytes advances only by what was read, so the
                            // next call continues from there.
                            while (lngSavedBytes < objFileToSave.m_objFile.ActualSize)
                            {
                                try
                                {
                                    if ((objFileToSave.m_objFile.ActualSize - lngSavedBytes) < lngToBeWritten)
                                        lngToBeWritten = objFileToSave.m_objFile.ActualSize - lngSavedBytes;

                                    intCount = Read(objFileToSave.m_objFile.FileID, out btBuffer, lngSavedBytes, (int)lngToBeWritten);
                                    // Nothing read (the offset lies past the listed extents) ends the copy.
                                    if (intCount <= 0)
                                        break;
                                    objStrm.Write(btBuffer, 0, intCount);
                                    lngSavedBytes += intCount;
                                    btBuffer = null;
                                }
                                catch
                                {
                                    // A failed chunk ends the loop. The bytes written so far stay
                                    // in the file, and the path is still recorded below.
                                    break;
                                }
                            }
                            objStrm.Close();
                            objStrm = null;
                            objFileToSave.m_strSavedFilePath = strSavePath;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            finally
            {
                // Set even after an exception, so WaitOne on the thread-pool path in ApplyFilter
                // returns.
                if (objFileToSave.m_objDone != null)
                    objFileToSave.m_objDone.Set();

                btBuffer = null;
            }
        }

        private string getOlkDirectoryPath(SaveFileParam f_objParam)
        {
            // Rebuilds the tail of the file's first path. When the extension contains "14" it
            // keeps the last 8 backslash-separated segments; otherwise, when it contains "15", the
            // last 5. The segments are joined by backslashes and the trailing one is removed.
            // Example for "15": "R\A\B\C\D\f.olk15Message" gives "A\B\C\D\f.olk15Message". With
            // fewer segments than the limit the index reaches -1 and throws, and the empty catch
            // keeps what was built so far.
            string strOlkDirPath = string.Empty;
            try
            {
                int i = 0;
                //Appending the skeleton structure of OLK14 and OLK15
                string strOlkExtension = Path.GetExtension(f_objParam.m_objFile.Name);
                if (strOlkExtension.Contains("14"))
                {
                    string[] arrSegments = f_objParam.m_objFile.FilePath[0].Split('\\');
                    for (int j = arrSegments.Length; j >= 0; j--)
                    {
                        if (i > 7)
                            break;
                        string strSegment = arrSegments[j - 1];
                        strOlkDirPath = strSegment + "\\" + strOlkDirPath;
                        i++;
                    }
                }
                else if (strOlkExtension.Contains("15"))
                {
                    string[] arrSegments = f_objParam.m_objFile.FilePath[0].Split('\\');
                    for (int j = arrSegments.Length; j >= 0; j--)
                    {
                        if (i >= 5)
                            break;
                        string strSegment = arrSegments[j - 1];
                        strOlkDirPath = strSegment + "\\" + strOlkDirPath;
                        i++;
                    }
                }
            }
            catch (Exception)
            {

            }
            //deleting the last backslash.
            strOlkDirPath = strOlkDirPath.TrimEnd('\\');
            return strOlkDirPath;
        }

        /// <summary>
        /// Reads R/W DMG files.
        /// </summary>
        /// <param name="p_objReader"></param>
        private void ReadRWDmg(BinaryReader p_objReader)
        {
            // Finds the partition map entry to use and derives the walk's start from the header
            // read after it. It then backs up to the nearest block whose first word is nonzero,
            // walks the blocks with ProcessBlks, and raises what was left pending. Progress goes
            // out as 20 before the walk, 50 when the walk turns backward, then 80 and 100. A
            // StopScan request returns before the pending folders and files are processed.
            int intFirstWord = 0;
            // This is the record block size: one 4096-byte catalog node.
            int intBlkSize = 4096;

            Int16 intNoOfpart = 0;
            long lngStrtPos = 0;

            DMGCommonStructure.HFSStruct hfs;
            DMGCommonStructure.PartitionMapInfo partInfo = null;
            DMGCommonStructure.PartitionMapInfo lastPartinfo = null;

            try
            {
                // Partition map entries are read at 0x200-byte steps starting at offset 0x200, and
                // ProcessHeader advances lngStrtPos by one step per call.
                p_objReader.BaseStream.Seek(0x200, SeekOrigin.Begin);
                lngStrtPos = p_objReader.BaseStream.Position;
                // ProcessHeader sets the count from the first entry and decrements it on each
                // call. An entry count of 4 therefore reads at most 3 entries: 4→3, 3→2, 2→1, and
                // then 1 - 1 = 0 ends the loop.
                do
                {
                    if (m_StopScan)
                    {
                        m_StopScan = false;
                        return;
                    }
                    hfs = ProcessHeader(p_objReader, ref intNoOfpart, ref lngStrtPos, ref partInfo, ref lastPartinfo);
                    // The loop stops early at the entry whose name and type equal these two
                    // strings. If none matches, hfs holds the header read for the last entry.
                    if (partInfo.m_strName.Equals("disk image") && partInfo.m_strType.Equals("Apple_HFS"))
                    {
                        break;
                    }
                } while ((intNoOfpart - 1) > 0);
                {
                    if (eUpdatePercent != null)
                        eUpdatePercent(20);

                    // Start of the walk: the start block of the first extent in the third fork
                    // record, times 4096, plus 45008, plus the 64 bytes skipped below. For
                    // example, start block 10 gives 40960 + 45008 + 64 = 86032.
                    p_objReader.BaseStream.Seek((hfs.m_BlkDataInfo[2].m_DataBlks[0].m_intStartBlk * 4096L) + 45008, SeekOrigin.Begin);
                    p_objReader.BaseStream.Position += 64;
                    lngStrtPos = p_objReader.BaseStream.Position;

                    // If the first four bytes at this position are zero, the read is undone and
                    // the position steps back 0x1000 bytes to test again, e.g. from 86032 to
                    // 81936. Moving before offset zero makes the Position setter throw, and the
                    // outer catch ends the read.
                    while (intFirstWord == 0)
                    {
                        if (m_StopScan)
                        {
                            m_StopScan = false;
                            return;
                        }
                        intFirstWord = ReadInt32(p_objReader);
                        if (intFirstWord == 0)
                        {
                            p_objReader.BaseStream.Position -= 4;
                            p_objReader.BaseStream.Position = p_objReader.BaseStream.Position - 0x1000;
                            lngStrtPos = p_objReader.BaseStream.Position;
                        }
                    }
                    // The last successful read is undone so that ProcessBlks receives the block
                    // from its first byte.
                    p_objReader.BaseStream.Position = p_objReader.BaseStream.Position - 4;
                    lngStrtPos = p_objReader.BaseStream.Position;
                    ProcessBlks(p_objReader, ref lngStrtPos, intBlkSize);

                    if (eUpdatePercent != null)
                        eUpdatePercent(80);


                    //Processing folders and files those are waiting for 
                    //parent folder id to populate their path
                    ProcPendingObjects();

                    if (eUpdatePercent != null)
                        eUpdatePercent(100);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }//End of function ReadRWDmg

        /// <summary>
        /// Process HFS header
        /// </summary>
        /// <param name="p_objReader"></param>
        /// <param name="p_intNoOfPart"></param>
        /// <param name="p_lngPos"></param>
        /// <param name="p_objPartInfo"></param>
        /// <param name="p_objPrevPartInfo"></param>
        /// <returns></returns>
        private DMGCommonStructure.HFSStruct ProcessHeader(BinaryReader p_objReader,
                                                            ref Int16 p_intNoOfPart,
                                                            ref long p_lngPos,
                                                            ref DMGCommonStructure.PartitionMapInfo p_objPartInfo,
                                                            ref DMGCommonStructure.PartitionMapInfo p_objPrevPartInfo
                                                            )
        {
            // Reads the partition map entry at p_lngPos, jumps to a header position computed from
            // it and reads the header there. It then moves p_lngPos on by 0x200 and keeps the
            // entry as the previous one. The count passed by reference is set from the first entry
            // and decremented on every call.
            DMGCommonStructure.HFSStruct objHFS = new DMGCommonStructure.HFSStruct();
            try
            {
                p_objReader.BaseStream.Position = p_lngPos;
                p_objPartInfo = ReadPartInfo(p_objReader);
                if (p_intNoOfPart == 0)
                    p_intNoOfPart = (Int16)(p_objPartInfo.m_intNoOfPart);
                // This holds on the first entry, whose count was just copied, and where
                // p_objPrevPartInfo is still null and must not be used. Example: a first entry of
                // size 10 gives (10 + 3) × 512 = 6656. A later entry of size 10 that follows one
                // of size 6 gives (10 + 6 - 1) × 512 = 7680.
                if (p_intNoOfPart == (Int16)p_objPartInfo.m_intNoOfPart)
                    p_objReader.BaseStream.Position = (p_objPartInfo.m_intSizeOfPart + 3) * 0x200L;
                else
                    p_objReader.BaseStream.Position = (p_objPartInfo.m_intSizeOfPart + (p_objPrevPartInfo.m_intSizeOfPart - 1)) * 0x200L;

                objHFS = ReadHFSHeader(p_objReader);

                p_intNoOfPart--;
                // The next entry lies 0x200 bytes on, wherever the header was read.
                p_objReader.BaseStream.Position = p_lngPos + 0x200;
                p_lngPos = p_objReader.BaseStream.Position;
                p_objPrevPartInfo = p_objPartInfo;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            return objHFS;
        }

        /// <summary>
        /// Process folders and files those are awaited for thier parent folder to be raised.
        /// This function will raise folders having parent in found in tree.
        /// </summary>
        private void ProcPendingObjects()
        {
            // Raises the queued folders so that each parent comes first: a folder whose parent ID
            // is still queued goes back to the end of the queue. Each raised folder gets its
            // catalog path from GetParentName, the image/partition/root prefix, the partition ID,
            // an entry in the raised list and an eFolderFound event. Then ProcessWaitingFiles
            // reports the parked files, and both queues are cleared. Example: queue [30, 20] with
            // 30 under 20 becomes [20, 30], and 20 is raised before 30.
            string strFldName = null;
            SysFolder objFolder = null;
            long lngFolderID = 0;

            try
            {
                if (PendingFolders != null && PendingFolders.Count > 0)
                {
                    while (true)
                    {
                        lngFolderID = PendingFolders.Dequeue();
                        //if folder is already removed from collection continue
                        if (!IDToObjMap.ContainsKey(lngFolderID))
                        {
                            if (PendingFolders.Count == 0)
                                break;
                            continue;
                        }

                        objFolder = (SysFolder)IDToObjMap[lngFolderID];

                        if (PendingFolders.Contains(objFolder.ParentFolderID))
                        {
                            PendingFolders.Enqueue(lngFolderID);
                            continue;
                        }
                        strFldName = objFolder.Name;
                        // A folder whose parent is not in IDToObjMap becomes a child of node 2, so
                        // its path starts from the node 2 folder.
                        if (IDToObjMap != null && IDToObjMap.ContainsKey((int)objFolder.ParentFolderID))
                            GetParentName((int)objFolder.ParentFolderID, ref strFldName);
                        else
                        {
                            objFolder.ParentFolderID = 2;
                            GetParentName((int)objFolder.ParentFolderID, ref strFldName);
                        }
                        objFolder.FolderPath = strFldName;
                        IDToObjMap[lngFolderID] = objFolder;
                        // Example result: "\disk.dmg\<label>\<ROOT_NODE>0\HD\Docs" for the catalog
                        // path "HD\Docs".
                        string strHeader = @"\" + Path.GetFileName(FilePath);
                        objFolder.FolderID.PartitionID = LstPartitions[0].PartitionID;
                        objFolder.FolderPath = strHeader + @"\" + m_strPartitionLevel + @"\" + Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + objFolder.FolderPath;
                        // The ID is recorded before later queue entries are handled, so their
                        // GetParentName calls can build paths through this folder.
                        m_lstRaisedIds.Add((int)objFolder.FolderID.FolderNodeNumber);
                        if (eFolderFound != null)
                            eFolderFound(objFolder);


                        if (PendingFolders.Count == 0)
                            break;
                    }
                }
                ProcessWaitingFiles();
                if (PendingFiles != null)
                    PendingFiles.Clear();

                if (PendingFolders != null)
                    PendingFolders.Clear();

            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }

        /// <summary>
        /// Process block to particular block size.
        /// </summary>
        /// <param name="p_objReader"></param>
        /// <param name="p_lngPos"></param>
        private void ProcessBlks(BinaryReader p_objReader, ref long p_lngPos)
        {
            bool blBackward = false;
            long lngStartPos = p_lngPos;

            if ((p_objReader == null) || (p_lngPos < 0))
                return;

            // The loop ends when a second zero block is hit. The end of the stream counts as a
            // zero block, and an exception (e.g. a seek below offset zero) ends the loop.
            while (true)
            {
                try
                {
                    byte[] btRecordBuffer = p_objReader.ReadBytes(4096);
                    MemoryStream msRecordBuffer = new MemoryStream(btRecordBuffer);
                    BinaryReader objReader = new BinaryReader(msRecordBuffer);
                    // The end of the stream ends the walk in this direction, as a zero block does.
                    int intFirstWord = btRecordBuffer.Length < 4 ? 0 : objReader.ReadInt32();
                    if (intFirstWord == 0)
                    {
                        if (!blBackward)
                        {
                            blBackward = true;
                            p_objReader.BaseStream.Position = lngStartPos - 0x1000;
                            p_lngPos = p_objReader.BaseStream.Position;
                            if (eUpdatePercent != null)
                                eUpdatePercent(50);

                            objReader.Close();
                            msRecordBuffer.Close();
                            msRecordBuffer = null;
                            objReader = null;
                            btRecordBuffer = null;

                            continue;
                        }
                        else
                            break;
                    }

                    msRecordBuffer.Seek(0, SeekOrigin.Begin);
                    ReadRecord(ref objReader);
                    if (!blBackward)
                        p_lngPos = p_lngPos + 0x1000;
                    else
                        p_lngPos = p_lngPos - 0x1000;
                    p_objReader.BaseStream.Position = p_lngPos;

                    objReader.Close();
                    msRecordBuffer.Close();
                    msRecordBuffer = null;
                    objReader = null;
                    btRecordBuffer = null;

                }
                catch (Exception exp)
                {
                    m_objLogFile.Error(exp.Message);
                    m_objLogFile.Error(exp.StackTrace);
                    // A seek below offset zero (or any other failed read) ends the walk.
                    break;
                }
            }

        }//End of function ProcessBlks

        /// <summary>
        /// Process block to particular block size.
        /// </summary>
        /// <param name="p_objReader"></param>
        /// <param name="p_lngPos"></param>
        /// <param name="p_intBlkSize"></param>
        private void ProcessBlks(BinaryReader p_objReader, ref long p_lngPos, int p_intBlkSize)
        {
            // Walks the image in steps of p_intBlkSize. It goes forward from p_lngPos until a
            // block whose first four bytes are zero, then backward from one block before the start
            // until a second such block. Each nonzero block is copied into a MemoryStream, so
            // ReadRecord works with positions relative to the block, whose record size table sits
            // at its end. A StopScan request returns at once.
            bool blBackward = false;
            long lngStartPos = p_lngPos;

            if ((p_objReader == null) || (p_lngPos < 0))
                return;

            while (true)
            {
                try
                {
                    if (m_StopScan)
                    {
                        m_StopScan = false;
                        return;
                    }
                    // At the end of the stream ReadBytes returns a shorter array, and
                    // GetRecordSizes then reads from the end of that shorter array.
                    byte[] btRecordBuffer = p_objReader.ReadBytes(p_intBlkSize);
                    MemoryStream msRecordBuffer = new MemoryStream(btRecordBuffer);
                    BinaryReader objReader = new BinaryReader(msRecordBuffer);
                    // The end of the stream ends the walk in this direction, as a zero block does.
                    int intFirstWord = btRecordBuffer.Length < 4 ? 0 : objReader.ReadInt32();
                    // BinaryReader.ReadInt32 is little-endian, unlike the helpers above, but only
                    // zero versus nonzero matters here.
                    if (intFirstWord == 0)
                    {
                        if (!blBackward)
                        {
                            blBackward = true;
                            // lngStartPos still holds the starting position. The backward pass
                            // therefore begins one block before it and does not read the start
                            // block a second time.
                            p_objReader.BaseStream.Position = lngStartPos - p_intBlkSize;
                            p_lngPos = p_objReader.BaseStream.Position;
                            if (eUpdatePercent != null)
                                eUpdatePercent(50);

                            objReader.Close();
                            msRecordBuffer.Close();
                            msRecordBuffer = null;
                            objReader = null;
                            btRecordBuffer = null;

                            continue;
                        }
                        else
                            break;
                    }

                    // The copy is rewound because reading the first word moved it four bytes in.
                    msRecordBuffer.Seek(0, SeekOrigin.Begin);
                    ReadRecord(ref objReader, p_intBlkSize);
                    // Once blBackward is set, the position moves down one block each round instead of
                    // up, which mirrors the forward walk.
                    if (!blBackward)
                        p_lngPos = p_lngPos + p_intBlkSize;
                    else
                        p_lngPos = p_lngPos - p_intBlkSize;
                    // The position is set explicitly because after ReadBytes the outer stream sits
                    // one block ahead, which is correct only for the forward direction.
                    p_objReader.BaseStream.Position = p_lngPos;

                    objReader.Close();
                    msRecordBuffer.Close();
                    msRecordBuffer = null;
                    objReader = null;
                    btRecordBuffer = null;

                }
                catch (Exception exp)
                {
                    m_objLogFile.Error(exp.Message);
                    m_objLogFile.Error(exp.StackTrace);
                    // A seek below offset zero (or any other failed read) ends the walk.
                    break;
                }
            }

        }//End of function ProcessBlks

        /// <summary>
        /// Process records and read record.
        /// </summary>
        /// <param name="p_objReader"></param>
        private bool ReadRecord(ref BinaryReader p_objReader)
        {
            bool blProcRead = false;
            long lngRecStart = 0;
            Int16 intNameSz = 0;
            SysFolder objNewFolder = null;
            byte btFileType = 0;
            try
            {
                while ((p_objReader.BaseStream.Position + 256) < p_objReader.BaseStream.Length)
                {
                    lngRecStart = p_objReader.BaseStream.Position;
                    p_objReader.BaseStream.Position += 4;
                    intNameSz = ReadInt16(p_objReader);
                    intNameSz *= 2;

                    intNameSz += 1;


                    if (1 == intNameSz)
                    {
                        p_objReader.BaseStream.Position += 4;
                    }
                    else
                    {
                        if (((intNameSz) > (0x1000 - p_objReader.BaseStream.Position)) ||
                            (intNameSz < 0))
                        {
                            p_objReader.BaseStream.Position -= 4;
                        }
                        else
                        {
                            p_objReader.BaseStream.Position += intNameSz;
                            btFileType = p_objReader.ReadByte();

                            if (6 == btFileType)
                            {
                                p_objReader.BaseStream.Position += 10;
                            }
                            else if ((1 == btFileType) || (2 == btFileType))
                            {
                                p_objReader.BaseStream.Position = lngRecStart;
                                intNameSz -= 1;
                                if (btFileType == 1)        //Read folder
                                {
                                    objNewFolder = ReadFolder(p_objReader, intNameSz);
                                    blProcRead = true;
                                }
                                else if (btFileType == 2)   //Read file
                                {
                                    ReadFile(p_objReader, intNameSz);
                                    blProcRead = true;
                                }

                                if (btFileType == 2)        //Modify pointer for file
                                {
                                    p_objReader.BaseStream.Position += 142;
                                    lngRecStart = p_objReader.BaseStream.Position;
                                }
                                else if (btFileType == 1)   //Modify pointer for folder
                                {
                                    if (objNewFolder != null && !string.IsNullOrEmpty(objNewFolder.FolderPath) && !objNewFolder.FolderPath.Contains(@"\"))
                                    {
                                        p_objReader.BaseStream.Position += 76;
                                        lngRecStart = p_objReader.BaseStream.Position;
                                    }
                                    else
                                    {
                                        p_objReader.BaseStream.Position += 66;
                                        lngRecStart = p_objReader.BaseStream.Position;
                                    }
                                }
                            }// File or folder field

                        } //End of correct record size
                    } //End of size not equal to 1;
                }// While length
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }

            return blProcRead;
        } //End of function ReadRecord

        /// <summary>
        /// Returns record ends, helps to walk inside the hfs data blocks.
        /// </summary>
        /// <param name="p_objReader"></param>
        /// <returns></returns>
        private List<UInt16> GetRecordSizes(BinaryReader p_objReader)
        {
            // Reads pairs of big-endian 16-bit offsets backward, starting 20 bytes before the
            // block end. The word at p is taken as a record end and the word at p + 2 as its
            // start, their difference gives one size, and the next pair is read 2 bytes lower.
            // Example: 0x0200 at 4076 and 0x0100 at 4078 give 256, and next the words at 4074 and
            // 4076 are paired. The list ends at a zero end word or a difference above 1024 (a
            // negative difference wraps above it). An exception returns what was gathered.
            List<UInt16> lstRecordSizes = new List<UInt16>();
            UInt16 intRecEnd = 1;
            UInt16 intRecStart = 0;
            try
            {
                p_objReader.BaseStream.Position = p_objReader.BaseStream.Length - 20;
                //read the no of records
                while (intRecEnd != 0)
                {
                    intRecEnd = ReadUInt16(p_objReader);
                    intRecStart = ReadUInt16(p_objReader);

                    if ((UInt16)(intRecEnd - intRecStart) > 1024 || intRecEnd - intRecStart < 0)
                    {
                        break;
                    }

                    lstRecordSizes.Add((UInt16)(intRecEnd - intRecStart));
                    p_objReader.BaseStream.Position -= 6;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            return lstRecordSizes;
        }

        /// <summary>
        /// Reading record according to block size.
        /// </summary>
        private bool ReadRecord(ref BinaryReader p_objReader, int p_intBlkSize)
        {
            // Walks the block's records in the order GetRecordSizes returned them, starting at
            // offset 0 of the block copy. In each record it skips 4 bytes, reads a big-endian
            // 16-bit name length in UTF-16 units, skips that many bytes plus one, and reads a type
            // byte. Type 1 goes to ReadFolder and type 2 to ReadFile, each called with the
            // position reset to the record start. In every case the next record begins at the
            // record start plus its size. Returns true if any folder or file record was handed on.
            bool blProcRead = false;
            long lngRecStart = 0;
            Int16 intNameSz = 0;
            byte btFileType = 0;
            List<UInt16> lstRecordSizes = null;
            try
            {
                lngRecStart = p_objReader.BaseStream.Position;
                lstRecordSizes = GetRecordSizes(p_objReader);
                p_objReader.BaseStream.Position = lngRecStart;
                foreach (UInt16 intSize in lstRecordSizes)
                {
                    if (m_StopScan)
                    {
                        m_StopScan = false;
                        return false;
                    }
                    lngRecStart = p_objReader.BaseStream.Position;
                    p_objReader.BaseStream.Position += 4;
                    intNameSz = ReadInt16(p_objReader);
                    // Example: a name of 5 characters gives 10 + 1 = 11, so the type byte is read
                    // at record start + 17 and the 10 name bytes are passed on. A length of 0
                    // gives 1, and the record is skipped. Lengths of 0x4000 and up overflow Int16
                    // and end up negative or 1, and such records are skipped as well.
                    intNameSz *= 2;

                    intNameSz += 1;


                    if (1 == intNameSz)
                    {
                        p_objReader.BaseStream.Position = lngRecStart + intSize;
                    }
                    else
                    {
                        // The name must also fit in what is left of the block: with block size
                        // 4096 and position 4000, a name longer than 96 bytes skips the record.
                        if (((intNameSz) > (p_intBlkSize - p_objReader.BaseStream.Position)) ||
                            (intNameSz < 0))
                        {
                            p_objReader.BaseStream.Position = lngRecStart + intSize;
                        }
                        else
                        {
                            p_objReader.BaseStream.Position += intNameSz;
                            btFileType = p_objReader.ReadByte();

                            if ((6 != btFileType) && ((1 == btFileType) || (2 == btFileType)))
                            {
                                p_objReader.BaseStream.Position = lngRecStart;
                                intNameSz -= 1;
                                if (btFileType == 1)        //Read folder
                                {
                                    ReadFolder(p_objReader, intNameSz);
                                    blProcRead = true;
                                }
                                else if (btFileType == 2)   //Read file
                                {
                                    ReadFile(p_objReader, intNameSz);
                                    blProcRead = true;
                                }

                               p_objReader.BaseStream.Position = lngRecStart + intSize;
                            }
                            else
                                p_objReader.BaseStream.Position = lngRecStart + intSize;
                        } //End of correct record size
                    } //End of size not equal to 1;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }

            return blProcRead;
        } //End of function ReadRecord

        /// <summary>
        /// Read file info from the byte stream
        /// </summary>
        /// <param name="f_intNameLen"></param>
        /// <returns></returns>
        private SysFile ReadFile(BinaryReader p_objReader, Int16 f_intNameLen)
        {
            // Builds a SysFile from the record at the current position and returns it. If the
            // parent folder is not raised yet, the file is parked in IDToObjMap and
            // m_lstWaitingIds with only its name as the path. Otherwise its path is the parent
            // chain plus the name, and it goes to ApplyFilter once its extents are read.
            SysFile objFile = null;

            long lngOffst = 0;
            long lngSz = 0;

            string strFilePath = string.Empty;

            FolderID objPrntFldrID = null;


            try
            {
                objFile = new SysFile();
                objPrntFldrID = new FolderID();
                objFile.FileID = new FileID();
                objFile.ParentFolderIDs = new List<FolderID>();

                // The record layout is: parent ID, 2-byte name length, the big-endian UTF-16 name, 8
                // skipped bytes, then the node number and four timestamps, of which the third is
                // skipped. The offsets below depend on this order.
                objPrntFldrID.FolderNodeNumber = ReadUInt32(p_objReader);
                objPrntFldrID.PartitionID = LstPartitions[0].PartitionID;
                p_objReader.BaseStream.Position += 2;
                objFile.Name = Encoding.BigEndianUnicode.GetString(p_objReader.ReadBytes(f_intNameLen)).Trim('\0');
                objFile.Name = RemoveInvalidCharsFromFileName(objFile.Name);
                objFile.ShortName = objFile.Name;
                p_objReader.BaseStream.Position += 8;
                objFile.FileID.FileNodeNumber = ReadUInt32(p_objReader);
                objFile.FileID.ParentFolderID = objPrntFldrID;
                objFile.Created = this.FromHFSTime(ReadUInt32(p_objReader));
                objFile.Modified = this.FromHFSTime(ReadUInt32(p_objReader));
                p_objReader.BaseStream.Position += 4;
                objFile.LastAccess = this.FromHFSTime(ReadUInt32(p_objReader));

                p_objReader.BaseStream.Position += 60;

                // ActualSize comes after the 60 skipped bytes, and SaveFile's extent copy stops at
                // this length.
                objFile.ActualSize = (long)ReadUInt64(p_objReader);

                p_objReader.BaseStream.Position += 5;

                objFile.SizeOnDisk = ReadUInt32(p_objReader);
                // The stored 32-bit value is shifted left by 4, i.e. multiplied by 16: 0x100
                // becomes 0x1000 = 4096.
                objFile.SizeOnDisk = objFile.SizeOnDisk << 4;

                objFile.Sizes = new List<long>();
                objFile.Sizes.Add(objFile.SizeOnDisk);

                objFile.ParentFolderIDs.Add(objPrntFldrID);

                objFile.FilePath = new List<string>();
                strFilePath = "";
                if (!GetParentName((int)objFile.ParentFolderIDs[0].FolderNodeNumber, ref strFilePath))
                {

                    if (!m_lstWaitingIds.Contains((int)objFile.FileID.FileNodeNumber))
                        m_lstWaitingIds.Add((int)objFile.FileID.FileNodeNumber);
                    IDToObjMap.Add(objFile.FileID.FileNodeNumber, objFile); //add in file id table for further use
                }
                // For a parked file strFilePath is still empty here, so the path is the bare name,
                // and ProcessWaitingFiles adds the prefix later.
                objFile.FilePath.Add(strFilePath + objFile.Name);

                // Steps back one byte, then reads (start block, block count) pairs as big-endian
                // UInt32 until a start of 0. Example: start 100 and count 3 give offset 100 × 4096
                // + 0x8000 = 442368 and size 12288. Reading past the block end throws and the
                // catch logs it. A parked file stays parked, and a file that was not parked is not
                // filtered.
                p_objReader.BaseStream.Position -= 1;

                objFile.Offsets = new List<long>();
                objFile.Sizes = new List<long>();

                long lngPos = 0;
                while (true)
                {
                    lngOffst = ReadUInt32(p_objReader);
                    if (objFile.Offsets.Count == 0)
                        lngPos = p_objReader.BaseStream.Position;
                    if (lngOffst == 0)
                    {
                        break;
                    }
                    lngOffst *= 4096;
                    lngOffst += 0x8000;
                    objFile.Offsets.Add(lngOffst);

                    lngSz = ReadUInt32(p_objReader);
                    lngSz *= 4096;
                    objFile.Sizes.Add(lngSz);
                }
                //Filter files here
                if (!m_lstWaitingIds.Contains((int)objFile.FileID.FileNodeNumber)
                    && m_lstRaisedIds.Contains((int)objFile.FileID.ParentFolderID.FolderNodeNumber))
                    ApplyFilter(objFile);

                //Go back to old position.
                p_objReader.BaseStream.Position = lngPos;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            return objFile;

        }//End of function ReadFile

        private void ProcessWaitingFiles()
        {
            // Runs after the block walk, once every folder has had its chance to be raised. For
            // each parked file whose parent is now raised, it prefixes the parent's path to the
            // stored name, e.g. "HD\Inbox\" + "a.pst", and hands the file to ApplyFilter. Files
            // whose parent was never raised stay in IDToObjMap and are not reported. The loop does
            // not change m_lstWaitingIds itself, which keeps the foreach valid.
            object objFile = null;
            string strPath = string.Empty;
            
            try
            {
                foreach (Int32 intId in m_lstWaitingIds)
                {
                    objFile = null;

                    if (IDToObjMap.ContainsKey(intId))
                        IDToObjMap.TryGetValue(intId, out objFile);
                    if (objFile != null)
                    {
                        SysFile objSelFile = (SysFile)objFile;
                        if (m_lstRaisedIds.Contains((int)objSelFile.FileID.ParentFolderID.FolderNodeNumber))
                        {
                            strPath = "";
                            GetParentName((int)objSelFile.FileID.ParentFolderID.FolderNodeNumber, ref strPath);
                            string strFullFilePath = objSelFile.FilePath[0];
                            strFullFilePath = strFullFilePath.TrimStart('\\');

                            objSelFile.FilePath[0] = strPath + strFullFilePath;
                            // ReadFile parked the file in the ID map; ApplyFilter adds and reports it.
                            IDToObjMap.Remove(intId);
                            ApplyFilter(objSelFile);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }

        private void ApplyFilter(SysFile p_objFile)
        {
            // Used for raw-read files. Unless ScanFilter.ALL is set, a file passes only when the
            // text from its last dot matches an enabled type, e.g. "x.PST" with PST on; ".emlx"
            // counts under EML. A passing file with a new ID is mapped, saved synchronously in a
            // pre-sort scan, added to its parent's children and reported, while a known ID is only
            // logged. With ALL set, a known ID is not added again but is still saved and reported.
            string strFolderPath = string.Empty;
            try
            {
                if (!m_objScanParams.ScanFilter.ALL)
                {
                    if (!string.IsNullOrEmpty(p_objFile.Name) && (p_objFile.Name.Contains(".")))
                    {
                        string strExt = p_objFile.Name.Substring(p_objFile.Name.LastIndexOf("."));
                        if (!string.IsNullOrEmpty(strExt))
                        {
                            if (
                                    (m_objScanParams.ScanFilter.EDB && strExt.Equals(".edb", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.OST && strExt.Equals(".ost", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.PST && strExt.Equals(".pst", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.BAT && strExt.Equals(".bat", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.DBX && strExt.Equals(".dbx", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.MBOX && strExt.Equals(".mbox", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.EML && strExt.Equals(".eml", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.EML && strExt.Equals(".emlx", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.MSG && strExt.Equals(".msg", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.NSF && strExt.Equals(".nsf", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.OLM && strExt.Equals(".olm", StringComparison.OrdinalIgnoreCase))
                                )
                            {
                                if (!IDToObjMap.ContainsKey(p_objFile.FileID.FileNodeNumber))
                                {
                                    // Read finds the file through the map while SaveFile copies it.
                                    IDToObjMap.Add(p_objFile.FileID.FileNodeNumber, p_objFile);

                                    if (m_objScanParams.ScanMode == SCAN_MODE.PRE_SORT_SCAN)
                                    {
                                        SaveFileParam objSaveParam = new SaveFileParam();
                                        objSaveParam.m_objDone = new System.Threading.ManualResetEvent(false);
                                        objSaveParam.m_objFile = p_objFile;
                                        objSaveParam.m_strSavedFilePath = string.Empty;
                                        // SaveFile runs on this thread, so its result is ready on
                                        // the following lines; the event it sets is then closed
                                        // without having been waited on.
                                        SaveFile(objSaveParam);
                                        objSaveParam.m_objDone.Close();
                                        string strHeader = @"\" + Path.GetFileName(FilePath);
                                        strFolderPath = strHeader + @"\" + m_strPartitionLevel + @"\" + Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + p_objFile.FilePath[0];
                                        // Dropping the last segment turns the file path into its
                                        // folder path, e.g. "...\<ROOT_NODE>0\HD\Inbox\a.pst"
                                        // becomes "...\<ROOT_NODE>0\HD\Inbox".
                                        strFolderPath = strFolderPath.Remove(strFolderPath.LastIndexOf("\\"), strFolderPath.Length - strFolderPath.LastIndexOf("\\"));
                                        p_objFile.FolderPath = strFolderPath;
                                        p_objFile.SavedFilePath = objSaveParam.m_strSavedFilePath;
                                    }
                                    AddToCollection(p_objFile);

                                    if (eFileFound != null)
                                        eFileFound(p_objFile);
                                }
                                else
                                {
                                    if (p_objFile.FilePath != null && p_objFile.FilePath.Count > 0)
                                        m_objLogFile.Error("Duplicate File ID : " + p_objFile.FileID.FileNodeNumber + " Name : " + p_objFile.Name + " Path : " + p_objFile.FilePath[0].ToString());
                                    else
                                        m_objLogFile.Error("Duplicate File ID : " + p_objFile.FileID.FileNodeNumber + " Name : " + p_objFile.Name);
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (!IDToObjMap.ContainsKey(p_objFile.FileID.FileNodeNumber))
                    {
                        AddToCollection(p_objFile);
                        IDToObjMap.Add(p_objFile.FileID.FileNodeNumber, p_objFile);
                        if (m_objScanParams.ScanMode == SCAN_MODE.PRE_SORT_SCAN)
                        {
                            SaveFileParam objSaveParam = new SaveFileParam();
                            objSaveParam.m_objDone = new System.Threading.ManualResetEvent(false);
                            objSaveParam.m_objFile = p_objFile;
                            objSaveParam.m_strSavedFilePath = string.Empty;
                            SaveFile(objSaveParam);
                            objSaveParam.m_objDone.Close();
                            string strHeader = @"\" + Path.GetFileName(FilePath);
                            strFolderPath = strHeader + @"\" + m_strPartitionLevel + @"\" + Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + p_objFile.FilePath[0];
                            strFolderPath = strFolderPath.Remove(strFolderPath.LastIndexOf("\\"), strFolderPath.Length - strFolderPath.LastIndexOf("\\"));
                            p_objFile.FolderPath = strFolderPath;
                            p_objFile.SavedFilePath = objSaveParam.m_strSavedFilePath;
                        }
                        if (eFileFound != null)
                            eFileFound(p_objFile);
                    }
                    else
                    {
                        if (m_objScanParams.ScanMode == SCAN_MODE.PRE_SORT_SCAN)
                        {
                            SaveFileParam objSaveParam = new SaveFileParam();
                            objSaveParam.m_objDone = new System.Threading.ManualResetEvent(false);
                            objSaveParam.m_objFile = p_objFile;
                            objSaveParam.m_strSavedFilePath = string.Empty;
                            SaveFile(objSaveParam);
                            objSaveParam.m_objDone.Close();
                            string strHeader = @"\" + Path.GetFileName(FilePath);
                            strFolderPath = strHeader + @"\" + m_strPartitionLevel + @"\" + Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + p_objFile.FilePath[0];
                            strFolderPath = strFolderPath.Remove(strFolderPath.LastIndexOf("\\"), strFolderPath.Length - strFolderPath.LastIndexOf("\\"));
                            p_objFile.FolderPath = strFolderPath;
                            p_objFile.SavedFilePath = objSaveParam.m_strSavedFilePath;
                        }
                        if (eFileFound != null)
                            eFileFound(p_objFile);
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }

        private void ApplyFilter(SysFile p_objFile, SevenZip.ArchiveFileInfo p_objFileInfo)
        {
            // Used for files raised from SevenZip extraction, with the archive entry passed on so
            // that SaveFile can find the extracted copy. In filtered mode a new ID is saved first
            // and only then mapped, collected and reported, and a known ID is skipped without
            // logging. With ALL set, the file is mapped and collected only if its ID is new, but
            // it is saved and reported every time.
            string strFolderPath = string.Empty;
            try
            {
                if (!m_objScanParams.ScanFilter.ALL)
                {
                    if (!string.IsNullOrEmpty(p_objFile.Name) && (p_objFile.Name.Contains(".")))
                    {
                        string strExt = p_objFile.Name.Substring(p_objFile.Name.LastIndexOf("."));
                        if (!string.IsNullOrEmpty(strExt))
                        {
                            if (
                                    (m_objScanParams.ScanFilter.EDB && strExt.Equals(".edb", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.OST && strExt.Equals(".ost", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.PST && strExt.Equals(".pst", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.BAT && strExt.Equals(".bat", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.DBX && strExt.Equals(".dbx", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.MBOX && strExt.Equals(".mbox", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.EML && strExt.Equals(".eml", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.EML && strExt.Equals(".emlx", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.MSG && strExt.Equals(".msg", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.NSF && strExt.Equals(".nsf", StringComparison.OrdinalIgnoreCase)) ||
                                    (m_objScanParams.ScanFilter.OLM && strExt.Equals(".olm", StringComparison.OrdinalIgnoreCase))
                                )
                            {
                                if (!IDToObjMap.ContainsKey(p_objFile.FileID.FileNodeNumber))
                                {

                                    if (m_objScanParams.ScanMode == SCAN_MODE.PRE_SORT_SCAN)
                                    {
                                        SaveFileParam objSaveParam = new SaveFileParam();
                                        objSaveParam.m_objDone = new System.Threading.ManualResetEvent(false);
                                        objSaveParam.m_objFile = p_objFile;
                                        objSaveParam.m_strSavedFilePath = string.Empty;
                                        objSaveParam.m_objFileInfo = p_objFileInfo;
                                        // The save runs on a thread-pool thread, but WaitOne
                                        // blocks here until SaveFile sets m_objDone in its
                                        // finally, so the effect is the same as a direct call.
                                        System.Threading.ThreadPool.QueueUserWorkItem(SaveFile, objSaveParam);
                                        objSaveParam.m_objDone.WaitOne();
                                        objSaveParam.m_objDone.Close();
                                        string strHeader = @"\" + Path.GetFileName(FilePath);

                                        strFolderPath = strHeader + @"\" + m_strPartitionLevel + @"\" + Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + p_objFile.FilePath[0];
                                        strFolderPath = strFolderPath.Remove(strFolderPath.LastIndexOf("\\"), strFolderPath.Length - strFolderPath.LastIndexOf("\\"));

                                        p_objFile.FolderPath = strFolderPath;
                                        p_objFile.SavedFilePath = objSaveParam.m_strSavedFilePath;
                                    }
                                    IDToObjMap.Add(p_objFile.FileID.FileNodeNumber, p_objFile);
                                    AddToCollection(p_objFile);

                                    if (eFileFound != null)
                                        eFileFound(p_objFile);
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (!IDToObjMap.ContainsKey(p_objFile.FileID.FileNodeNumber))
                    {
                        AddToCollection(p_objFile);
                        if (!IDToObjMap.ContainsKey(p_objFile.FileID.FileNodeNumber))
                            IDToObjMap.Add(p_objFile.FileID.FileNodeNumber, p_objFile);
                    }
                    if (m_objScanParams.ScanMode == SCAN_MODE.PRE_SORT_SCAN)
                    {
                        SaveFileParam objSaveParam = new SaveFileParam();
                        objSaveParam.m_objDone = new System.Threading.ManualResetEvent(false);
                        objSaveParam.m_objFile = p_objFile;
                        objSaveParam.m_strSavedFilePath = string.Empty;
                        objSaveParam.m_objFileInfo = p_objFileInfo;
                        SaveFile(objSaveParam);
                        objSaveParam.m_objDone.Close();
                        string strHeader = @"\" + Path.GetFileName(FilePath);
                        strFolderPath = strHeader + @"\" + m_strPartitionLevel + @"\" + Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + p_objFile.FilePath[0];
                        strFolderPath = strFolderPath.Remove(strFolderPath.LastIndexOf("\\"), strFolderPath.Length - strFolderPath.LastIndexOf("\\"));
                        p_objFile.FolderPath = strFolderPath;
                        p_objFile.SavedFilePath = objSaveParam.m_strSavedFilePath;
                    }
                    if (eFileFound != null)
                        eFileFound(p_objFile);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }

        /// <summary>
        /// Adds file or folders to collection for corresponding parent id.
        /// Provides ability to traverse folders or files for particular parent folder.
        /// </summary>
        /// <param name="p_objToAdd"></param>
        private void AddToCollection(object p_objToAdd)
        {
            // Keeps IDToSubObjsMap in step with what has been reported. A SysFile is appended to
            // the list under its first parent ID, and the list is created on first use. A
            // SysFolder gets an empty list under its own ID if it has none. The type test is
            // exact, so objects of any other runtime type are ignored.
            SysFile objFile = null;
            SysFolder objFld = null;
            if (p_objToAdd == null)
                return;
            try
            {
                if (p_objToAdd.GetType() == typeof(SysFile))
                {
                    objFile = (SysFile)p_objToAdd;
                    if (IDToSubObjsMap.ContainsKey(objFile.ParentFolderIDs[0].FolderNodeNumber))
                    {
                        List<Object> lstObj = IDToSubObjsMap[objFile.ParentFolderIDs[0].FolderNodeNumber];
                        lstObj.Add(objFile);
                        IDToSubObjsMap[objFile.ParentFolderIDs[0].FolderNodeNumber] = lstObj;
                    }
                    else
                    {
                        List<Object> lstObj = new List<Object>();
                        lstObj.Add(objFile);
                        IDToSubObjsMap.Add(objFile.ParentFolderIDs[0].FolderNodeNumber, lstObj);
                    }
                }
                else if (p_objToAdd.GetType() == typeof(SysFolder))
                {
                    objFld = (SysFolder)p_objToAdd;

                    if (!IDToSubObjsMap.ContainsKey(objFld.FolderID.FolderNodeNumber))
                    {
                        List<Object> lstObj = new List<Object>();
                        IDToSubObjsMap.Add(objFld.FolderID.FolderNodeNumber, lstObj);
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }

        /// <summary>
        /// Raises waiting folders whose parent folder has been raised.
        /// </summary>
        /// <returns></returns>
        private bool ProcessWaitingFldrs()
        {
            bool blResult = false;
            if ((m_lstWaiting == null) || (m_lstWaiting.Count == 0))
                return true;

            List<SysFolder> lstRmdObj = new List<SysFolder>();

            int intInd = 0;

            try
            {
                foreach (SysFolder objFile in m_lstWaiting)
                {
                    if (m_lstRaisedIds.Contains((int)objFile.ParentFolderID))
                    {
                        m_lstRaisedIds.Add((int)objFile.FolderID.FolderNodeNumber);
                        lstRmdObj.Add(objFile);
                        if (eFolderFound != null)
                            eFolderFound(objFile);
                    }
                    else if (!m_lstWaitingIds.Contains((int)objFile.ParentFolderID))
                    {
                        m_lstRaisedIds.Add((int)objFile.FolderID.FolderNodeNumber);
                        lstRmdObj.Add(objFile);
                        if (eFolderFound != null)
                            eFolderFound(objFile);
                    }
                    intInd++;
                }// foreach

                foreach (SysFolder objFolder in lstRmdObj)
                {
                    m_lstWaiting.Remove(objFolder);
                    if (m_lstWaitingIds.Contains((int)objFolder.FolderID.FolderNodeNumber))
                        m_lstWaitingIds.Remove((int)objFolder.FolderID.FolderNodeNumber);
                }

                if (m_lstWaiting.Count > 0)
                    ProcessWaitingFldrs();
                else
                    blResult = true;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            finally
            {
                if (lstRmdObj != null)
                {
                    lstRmdObj.Clear();
                    lstRmdObj = null;
                }
            }
            return blResult;
        }

        /// <summary>
        /// Reads folder information.
        /// </summary>
        /// <param name="f_intNameLen"></param>
        /// <returns></returns>
        private SysFolder ReadFolder(BinaryReader p_objReader, Int16 f_intNameLen)
        {
            // Builds a SysFolder from the record at the current position. A parent ID of 1 marks
            // the root folder, whose parent becomes the partition's ID number. A new node number
            // gets timestamps, a catalog path, a child list and a map entry. When node 2 is first
            // seen, it also raises the partition and a synthetic root folder and is placed under
            // that root. The folder is then either queued for ProcPendingObjects or raised at
            // once, and a node number already mapped is logged and returns null.
            SysFolder objFolder = null;
            string strCurPath = string.Empty;
            try
            {
                objFolder = new SysFolder();
                objFolder.FolderID = new FolderID();
                objFolder.ParentFolderID = ReadUInt32(p_objReader);
                if (objFolder.ParentFolderID == 1)
                {
                    objFolder.FolderType = SysFolderType.ROOT_FOLDER;
                    objFolder.ParentFolderID = LstPartitions[0].PartitionID.PartitionIdOrOffset;
                    objFolder.FolderID.PartitionID = LstPartitions[0].PartitionID;
                }
                else
                    objFolder.FolderID.PartitionID = LstPartitions[0].PartitionID; 
                p_objReader.BaseStream.Position += 2;

                objFolder.Name = Encoding.BigEndianUnicode.GetString(p_objReader.ReadBytes(f_intNameLen)).Trim('\0');
                objFolder.Name = RemoveInvalidCharsFromFileName(objFolder.Name);
                strCurPath = objFolder.ShortName = objFolder.Name;

                p_objReader.BaseStream.Position += 8;

                objFolder.FolderID.FolderNodeNumber = ReadUInt32(p_objReader);
                if (!IDToObjMap.ContainsKey(objFolder.FolderID.FolderNodeNumber))
                {
                    {
                        objFolder.Created = this.FromHFSTime(ReadUInt32(p_objReader));
                        objFolder.Modified = this.FromHFSTime(ReadUInt32(p_objReader));
                        p_objReader.BaseStream.Position += 4;
                        objFolder.LastAccess = this.FromHFSTime(ReadUInt32(p_objReader));

                        // If the parent is not raised yet, GetParentName leaves strCurPath as the
                        // folder's own name, which the queuing test below relies on.
                        GetParentName((int)objFolder.ParentFolderID, ref strCurPath);
                        objFolder.FolderPath = strCurPath;

                        if (!IDToSubObjsMap.ContainsKey(objFolder.FolderID.FolderNodeNumber))
                        {
                            AddToCollection(objFolder);
                        }

                        IDToObjMap.Add(objFolder.FolderID.FolderNodeNumber, objFolder);
                        string strHeader = @"\" + Path.GetFileName(FilePath);
                        if (objFolder.FolderID.FolderNodeNumber == 2 && intCntPartition == 0)
                        {
                            PartitionInfo objPartInfo = new PartitionInfo();
                            objPartInfo.PartitionLabel = Common.DEVICE_NAME + m_shrtDeviceCountr;
                            m_strPartitionLevel = objPartInfo.PartitionLabel;
                            // The device counter is 0 during a scan, so this reads the only
                            // partition.
                            objPartInfo.PartitionID = LstPartitions[m_shrtDeviceCountr].PartitionID;
                            if (ePartitionFound != null)
                                ePartitionFound(objPartInfo);

                            //Creating device folder or the root folder for partition.
                            if (intCntPartition == 0)
                            {
                                SysFolder objRootFolder = new SysFolder();
                                objRootFolder.FolderType = SysFolderType.NONE;
                                objRootFolder.Name = Common.ROOT_NODE + (m_shrtDeviceCountr);
                                objRootFolder.FolderPath = strHeader + @"\" + LstPartitions[0].PartitionLabel + @"\" + objRootFolder.Name;
                                objRootFolder.ParentFolderID = LstPartitions[0].PartitionID.PartitionIdOrOffset;
                                FolderID objFolderID = new FolderID();
                                // The synthetic root's ID 123456789 is not put in IDToObjMap, so
                                // GetParentName walks stop below it. RaiseFolderFound and
                                // RaiseFileFound use the same number, and all three must agree.
                                objFolderID.FolderNodeNumber = 123456789;
                                objFolderID.PartitionID = LstPartitions[0].PartitionID;
                                objRootFolder.FolderID = objFolderID;
                                // This marks node 2, not the synthetic root, as raised, so folders
                                // and files under node 2 can build their paths.
                                if (!m_lstRaisedIds.Contains((int)objFolder.FolderID.FolderNodeNumber))
                                    m_lstRaisedIds.Add((int)objFolder.FolderID.FolderNodeNumber);

                                if (eFolderFound != null)
                                    eFolderFound(objRootFolder);
                            }
                            objFolder.FolderType = SysFolderType.NONE;

                            if (intCntPartition == 0)
                                objFolder.ParentFolderID = 123456789;
                            objFolder.FolderID.PartitionID = LstPartitions[0].PartitionID;
                            objFolder.FolderPath = strHeader + @"\" + m_strPartitionLevel + @"\" + Common.ROOT_NODE + (m_shrtDeviceCountr) + @"\" + objFolder.FolderPath;

                            intCntPartition++;

                        }
                        else
                        {
                            objFolder.FolderID.PartitionID = LstPartitions[0].PartitionID;
                            objFolder.FolderPath = strHeader + @"\" + m_strPartitionLevel + @"\" + Common.ROOT_NODE + (m_shrtDeviceCountr) + @"\" + objFolder.FolderPath;
                        }
                        // A folder is queued only when node 2 is not known yet, or when its catalog
                        // path is still just its own name because the parent was missing. All other
                        // folders are raised at once.
                        if (!((objFolder.FolderID.FolderNodeNumber == 2) || IDToObjMap.ContainsKey(2))
                           || (objFolder.FolderID.FolderNodeNumber != 2 && objFolder != null && !string.IsNullOrEmpty(objFolder.Name) && objFolder.Name.Equals(strCurPath)))
                        {
                            if (PendingFolders == null)
                                PendingFolders = new Queue<long>();

                            PendingFolders.Enqueue(objFolder.FolderID.FolderNodeNumber);
                        }
                        else
                        {
                            if (!m_lstRaisedIds.Contains((int)objFolder.FolderID.FolderNodeNumber))
                                m_lstRaisedIds.Add((int)objFolder.FolderID.FolderNodeNumber);
                            if (eFolderFound != null)
                                eFolderFound(objFolder);
                        }
                    }
                }
                else
                {
                    m_objLogFile.Error("Folder " + objFolder.Name + " found duplicate ignored");
                    objFolder = null;
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            return objFolder;

        }//End of function ReadFolder

        private static DateTime UnixEpoch
        {
            get { return new DateTime(1970, 1, 1); }
        }

        /// <summary>
        /// Converts seconds since the Unix epoch to DateTime 
        /// </summary>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        public static DateTime FromUnixTime(double unixTime)
        {
            // The epoch has DateTimeKind.Unspecified, unlike the UTC epoch used in
            // FromHFSTime(long).
            return UnixEpoch.AddSeconds(unixTime);
        }



        /// <summary>
        /// Converts DateTime to seconds since the Unix epoch
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static double ToUnixTime(DateTime dateTime)
        {
            // DateTime subtraction ignores Kind and compares only ticks, so a date one day after
            // the epoch gives 86400 whatever its Kind.
            return (dateTime - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// converts time from hex string to ticks for easy conversion to DateTime
        /// </summary>
        /// <param name="hexNumber"></param>
        /// <returns></returns>
        public static long ParseHexString_toticks(string hexNumber)
        {
            hexNumber = hexNumber.Replace("x", string.Empty);
            long value = 0;
            // A string that TryParse rejects leaves value at 0, and the method then returns
            // -2082844800.
            Int64.TryParse(hexNumber, System.Globalization.NumberStyles.HexNumber, null, out value);
            // The hex string is parsed straight back to the same value, which then has 2082844800
            // (1904 to 1970) taken off and is counted in seconds from 1970 UTC. For example, 2082844860 gives
            // 1970-01-01 00:01:00.
            value = value - 2082844800;
            return value; ;
        }

        /// <summary>
        /// Converting hex string DateTime format to relevant DateTime format
        /// </summary>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        internal DateTime FromHFSTime(long hfsTime)
        {
            // Callers pass unsigned 32-bit values, and all of them fall within the range
            // AddSeconds accepts; for example, 0 becomes -2082844800 seconds from the UTC epoch.
            // The result has DateTimeKind.Utc.
            DateTime dt = System.DateTime.MinValue;
            try
            {
                string hexString = hfsTime.ToString("x");
                long lngSeconds = ParseHexString_toticks(hexString);
                DateTime dtEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                dt = dtEpoch.AddSeconds(lngSeconds);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }

            return dt;
        }

        /// <summary>
        /// Read HFS header
        /// </summary>
        /// <param name="p_objReader"></param>
        /// <returns></returns>
        private DMGCommonStructure.HFSStruct ReadHFSHeader(BinaryReader p_objReader)
        {
            // Reads the fields in this fixed order with the big-endian helpers, 512 bytes in all:
            // 80 bytes of fixed fields, 32 bytes of finder info, and 5 fork records of 80 bytes
            // each (8 + 4 + 4 + 8 extents × 8). Changing the order or the width of a field shifts
            // everything after it. A short read leaves the remaining fields at their defaults.
            DMGCommonStructure.HFSStruct retVal = new DMGCommonStructure.HFSStruct();
            try
            {
                retVal.m_intHFSSig = ReadUInt16(p_objReader);
                retVal.m_intHFSVersion = ReadUInt16(p_objReader);
                retVal.m_intAttributes = ReadUInt32(p_objReader);
                retVal.m_intLastMountedVer = ReadUInt32(p_objReader);
                retVal.m_intJournalInfoBlk = ReadUInt32(p_objReader);
                retVal.m_dtCreated = this.FromHFSTime(ReadUInt32(p_objReader));
                retVal.m_dtModified = this.FromHFSTime(ReadUInt32(p_objReader));
                retVal.m_dtBackup = this.FromHFSTime(ReadUInt32(p_objReader));
                retVal.m_dtChecked = this.FromHFSTime(ReadUInt32(p_objReader));
                retVal.m_intFileCnt = ReadUInt32(p_objReader);
                retVal.m_intFoldrCnt = ReadUInt32(p_objReader);
                retVal.m_intBlkSize = ReadUInt32(p_objReader);
                retVal.m_intTotalBlk = ReadUInt32(p_objReader);
                retVal.m_intFreeBlks = ReadUInt32(p_objReader);
                retVal.m_intNextAlloc = ReadUInt32(p_objReader);
                retVal.m_intSrcClmpSize = ReadUInt32(p_objReader);
                retVal.m_intDataClmpSize = ReadUInt32(p_objReader);
                retVal.m_intNextCatID = ReadUInt32(p_objReader);
                retVal.m_intWriteCnt = ReadUInt32(p_objReader);
                retVal.m_intEncdngBtMp = ReadUInt64(p_objReader);

                retVal.m_intFinderInfo = new UInt32[8];
                for (int intCntr = 0; intCntr < 8; intCntr++)
                    retVal.m_intFinderInfo[intCntr] = ReadUInt32(p_objReader);

                retVal.m_BlkDataInfo = new DMGCommonStructure.HFSPlusForkData[5];
                for (int intCntrFork = 0; intCntrFork < 5; intCntrFork++)
                {
                    retVal.m_BlkDataInfo[intCntrFork].m_lngLogicalSize = ReadUInt64(p_objReader);
                    retVal.m_BlkDataInfo[intCntrFork].m_intClmpSize = ReadUInt32(p_objReader);
                    retVal.m_BlkDataInfo[intCntrFork].m_intTotalBlk = ReadUInt32(p_objReader);
                    retVal.m_BlkDataInfo[intCntrFork].m_DataBlks = new DMGCommonStructure.BlkInfo[8];

                    for (int intCntrBlk = 0; intCntrBlk < 8; intCntrBlk++)
                    {
                        retVal.m_BlkDataInfo[intCntrFork].m_DataBlks[intCntrBlk].m_intStartBlk = ReadUInt32(p_objReader);
                        retVal.m_BlkDataInfo[intCntrFork].m_DataBlks[intCntrBlk].m_intBlkCnt = ReadUInt32(p_objReader);
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            return retVal;
        }//End of function ReadHFSHeader

        /// <summary>
        /// Read partition.
        /// </summary>
        /// <param name="p_objReader"></param>
        /// <returns></returns>
        private DMGCommonStructure.PartitionMapInfo ReadPartInfo(BinaryReader p_objReader)
        {
            // Reads one 80-byte entry: 2 + 2 + 4 + 4 + 4 bytes of numbers, then 32-byte name and
            // type strings decoded as UTF-8 with trailing NULs removed. On a read failure the
            // partly filled object is returned.
            DMGCommonStructure.PartitionMapInfo retVal = null;
            try
            {
                retVal = new DMGCommonStructure.PartitionMapInfo();

                retVal.m_intSig = ReadUInt16(p_objReader);
                retVal.m_intReserved1 = ReadUInt16(p_objReader);
                retVal.m_intNoOfPart = ReadUInt32(p_objReader);
                retVal.m_intStartSect = ReadUInt32(p_objReader);
                retVal.m_intSizeOfPart = ReadUInt32(p_objReader);
                retVal.m_strName = Encoding.UTF8.GetString(p_objReader.ReadBytes(32)).TrimEnd('\0');
                retVal.m_strType = Encoding.UTF8.GetString(p_objReader.ReadBytes(32)).TrimEnd('\0');
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            return retVal;
        }//End of function ReadPartInfo

        /// <summary>
        /// Extract compressed file from DMG
        /// </summary>
        /// <returns></returns>
        private void ExtractFrmDmg()
        {
            // Opens the image with SevenZip. An ISO-format image is extracted directly. Otherwise
            // every entry that resolves inside the temporary folder is extracted there, the first
            // top-level file ending in "hfs" is opened as a second archive, and that archive's
            // contents are extracted, raising folders and files as they finish.
            string strTmpPath = null;
            string strTmpExtractPath = null;
            SevenZip.SevenZipExtractor objSevenZipExtrct = null;
            SevenZip.SevenZipExtractor objFileToExtrct = null;
            List<string> lstFileToDelete = null;
            try
            {
                objSevenZipExtrct = new SevenZipExtractor(FilePath);

                if (m_IsOLKFlag)
                {
                    // In OLK mode files go straight into TmpStorage, which Scan already gave a
                    // ReaderID subfolder; otherwise they go into TmpStorage\<_tempFolder>.
                    strTmpPath = TmpStorage;
                }
                else
                {
                    strTmpPath = TmpStorage + Path.DirectorySeparatorChar + Common._tempFolder;
                }
                if (objSevenZipExtrct.Format == SevenZip.InArchiveFormat.Iso)
                    ExtractFiles(ref strTmpExtractPath, ref objSevenZipExtrct);
                else
                {
                    lstFileToDelete = new List<string>();
                    if (!Directory.Exists(strTmpPath))
                        Directory.CreateDirectory(strTmpPath);
                    List<int> lstIndexes = new List<int>();
                    foreach (SevenZip.ArchiveFileInfo objEntry in objSevenZipExtrct.ArchiveFileData)
                    {
                        // Entries whose names would land outside strTmpPath, such as "..\x", are
                        // left out.
                        if (IsInsideFolder(strTmpPath, objEntry.FileName))
                            lstIndexes.Add(objEntry.Index);
                    }
                    objSevenZipExtrct.ExtractFiles(strTmpPath, lstIndexes.ToArray());
                    // Only top-level files are listed, including any that were already in the
                    // folder, and the finally block deletes all of them.
                    foreach (string path in Directory.GetFiles(strTmpPath))
                    {
                        if (m_StopScan)
                        {
                            m_StopScan=false;
                            return;
                        }
                        lstFileToDelete.Add(path);
                        // Only the first file ending in "hfs" is used. It is recorded in
                        // HFSFilePath until the cleanup below deletes it; ExtrctFrmArch then
                        // opens the image itself.
                        if (string.IsNullOrEmpty(HFSFilePath) && path.EndsWith("hfs",System.StringComparison.OrdinalIgnoreCase))
                        {
                            HFSFilePath = path;
                        }
                    }
                    objFileToExtrct = new SevenZipExtractor(HFSFilePath);
                    ExtractFiles(ref strTmpExtractPath, ref objFileToExtrct);
                }

                if (eUpdatePercent != null)
                    eUpdatePercent(100);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
            finally
            {
                if (objSevenZipExtrct != null)
                {
                    objSevenZipExtrct.Dispose();
                    objSevenZipExtrct = null;
                }
                if (objFileToExtrct!=null)
                {
                    objFileToExtrct.Dispose();
                    objFileToExtrct = null;
                }
                if (lstFileToDelete != null)
                {
                    foreach (string path in lstFileToDelete)
                    {
                        try
                        {
                            File.Delete(path);
                        }
                        catch { ;}
                    }
                    lstFileToDelete.Clear();
                    lstFileToDelete = null;
                    HFSFilePath = null;
                }
                // In OLK mode the extracted files are kept in TmpStorage. Otherwise the
                // OlKIdentity folder, if the image was opened and it was made, is emptied once
                // extraction and saving are done.
                if (!m_IsOLKFlag && Directory.Exists(strTmpPath))
                {
                    string[] arrPath = Directory.GetDirectories(strTmpPath);
                    if (arrPath != null)
                    {
                        foreach (string strDir in arrPath)
                        {
                            try
                            {
                                Directory.Delete(strDir, true);
                            }
                            catch { ;}
                        }
                    }
                    string[] arrFiles = Directory.GetFiles(strTmpPath);
                    if (arrFiles != null)
                    {
                        foreach (string strFile in arrFiles)
                        {
                            try
                            {
                                File.Delete(strFile);
                            }
                            catch { ;}
                        }
                    }
                }
            }
        }  


        /// <summary>
        /// To read supported extension in xml file. 
        /// </summary>
        private void readSupportedExtentionXML()
        {
            // Reads the extension list used in OLK mode. The file at Common.XML_File_PATH is
            // decrypted by FileProtection and loaded with XmlResolver set to null, so no external
            // resources are fetched. The non-empty inner text of each element named
            // Common.TAG_NAME is then appended. A missing file adds nothing. Each call appends
            // again, so repeated calls leave duplicates, which do not affect Contains.
            FileProtection objFileProtection = null;
            string strXMLData = null;
            XmlDocument objXmlDoc;
            XmlNodeList objNodeLst;
            try
            {
                if (File.Exists(Common.XML_File_PATH))
                {
                    objFileProtection = new FileProtection();
                    strXMLData = objFileProtection.DecryptXMLFile(Common.XML_File_PATH);
                    if (!string.IsNullOrEmpty(strXMLData))
                    {
                        objXmlDoc = new XmlDocument();
                        objXmlDoc.XmlResolver = null;
                        objXmlDoc.LoadXml(strXMLData);
                        objNodeLst = objXmlDoc.GetElementsByTagName(Common.TAG_NAME);
                        foreach (XmlNode objNode in objNodeLst)
                        {
                            if (objNode != null && !string.IsNullOrEmpty(objNode.InnerText))
                            {
                                m_ListOfSupportedExtension.Add(objNode.InnerText);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(ex.Message);
            }

        }

        /// <summary>
        /// Extracts the archive files to the temporary storage.
        /// </summary>
        /// <param name="p_strTmpPath">Receives the extraction path</param>
        /// <param name="p_objFileToExtrct">Archive to extract</param>
        private void ExtractFiles(ref string p_strTmpPath, ref SevenZipExtractor p_objFileToExtrct)
        {
            // Hooks Extractor_FileExtractionFinished and then extracts the chosen entries of
            // p_objFileToExtrct into the temporary folder, so folders and files are raised one by
            // one during the ExtractFiles call. In OLK mode only names whose extension is in the
            // XML list are chosen; otherwise every entry that stays inside the folder is. A
            // StopScan request returns before extraction begins.
            string[] arrFileNames = null;
            int intCount = 0; int intSelCount = 0;
            string strExtension = null;
            try
            {
                if (m_IsOLKFlag)
                {
                    p_strTmpPath = TmpStorage;
                }
                else
                {
                    p_strTmpPath = TmpStorage + Path.DirectorySeparatorChar + Common._tempFolder;
                }

                //Attach event to file extracton
                p_objFileToExtrct.FileExtractionFinished += new EventHandler<SevenZip.FileInfoEventArgs>(Extractor_FileExtractionFinished);
                if (m_IsOLKFlag)
                {
                    readSupportedExtentionXML();
                    foreach (string path in p_objFileToExtrct.ArchiveFileNames)
                    {
                        try
                        {
                            strExtension = Path.GetExtension(path);
                        }
                        catch (Exception) { }

                        if (m_ListOfSupportedExtension.Contains(strExtension) && !string.IsNullOrEmpty(strExtension) && IsInsideFolder(p_strTmpPath, path))
                            intSelCount++;
                    }
                    // The array is sized by the counting pass, and the filling pass uses the same
                    // test, which keeps intCount within the array.
                    arrFileNames = new string[(intSelCount)];

                    // Progress is measured against every entry in the archive, not only the
                    // selected ones.
                    TotalFiles = p_objFileToExtrct.FilesCount;

                    //Copy names of files to extract
                    foreach (string path in p_objFileToExtrct.ArchiveFileNames)
                    {
                        if (m_StopScan)
                        {
                            m_StopScan = false;
                            return;
                        }
                        try
                        {
                            strExtension = Path.GetExtension(path);
                        }
                        catch (Exception) { }

                        if (m_ListOfSupportedExtension.Contains(strExtension) && !string.IsNullOrEmpty(strExtension) && IsInsideFolder(p_strTmpPath, path))
                            arrFileNames[intCount++] = path;
                    }
                    if (m_StopScan)
                    {
                        m_StopScan = false;
                        return;
                    }
                    //Extract files
                    p_objFileToExtrct.ExtractFiles(p_strTmpPath, arrFileNames);
                }
                else
                {
                    // The array is sized for every entry and trimmed below, because entries that
                    // fall outside the folder leave trailing slots empty.
                    arrFileNames = new string[(int)p_objFileToExtrct.FilesCount];

                    TotalFiles = p_objFileToExtrct.FilesCount;

                    //Copy names of files to extract
                    foreach (string path in p_objFileToExtrct.ArchiveFileNames)
                    {
                        if (m_StopScan)
                        {
                            m_StopScan = false;
                            return;
                        }
                        if (IsInsideFolder(p_strTmpPath, path))
                            arrFileNames[intCount++] = path;

                    }
                    if (intCount < arrFileNames.Length)
                        Array.Resize(ref arrFileNames, intCount);
                    if (m_StopScan)
                    {
                        m_StopScan = false;
                        return;
                    }
                    //Extract files
                    p_objFileToExtrct.ExtractFiles(p_strTmpPath, arrFileNames);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }

        /// <summary>
        /// Checks whether a relative entry path resolves to a location within the given folder.
        /// </summary>
        private static bool IsInsideFolder(string p_strBaseFolder, string p_strEntryName)
        {
            // Both paths are made absolute and given a trailing separator before the prefix test,
            // so "C:\T\xy" does not count as inside "C:\T\x". With base "C:\T", the entry "a\b" is
            // inside, "..\y" resolves to "C:\y" and is not, and a rooted name like "D:\z" replaces
            // the base in Path.Combine and is not. A null or empty name counts as inside. The test
            // ignores case, and a path that GetFullPath rejects returns false.
            try
            {
                string strBase = Path.GetFullPath(p_strBaseFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string strTarget = Path.GetFullPath(Path.Combine(strBase, p_strEntryName ?? string.Empty));
                return (strTarget.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Raises file or folder event for files extracted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Extractor_FileExtractionFinished(object sender, SevenZip.FileInfoEventArgs e)
        {
            // SevenZip calls this for each extracted entry, in extraction order. The item is
            // raised first and its path-to-index entry is added afterwards, so a folder entry
            // cannot find itself as its own parent, while a child extracted before its parent
            // folder finds no parent.
            SevenZip.ArchiveFileInfo objFileInfo = e.FileInfo;
            try
            {

                if (objFileInfo.IsDirectory)
                    RaiseFolderFound(ref objFileInfo);
                else
                    RaiseFileFound(ref objFileInfo);
                if (!PathToIndexMap.ContainsKey(Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + objFileInfo.FileName))
                    PathToIndexMap.Add(Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + objFileInfo.FileName, objFileInfo.Index);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }

        /// <summary>
        /// Raises file information.
        /// </summary>
        /// <param name="p_objFileInfo"></param>
        private void RaiseFileFound(ref SevenZip.ArchiveFileInfo p_objFileInfo)
        {
            // Turns an extracted entry into a SysFile. Its archive index becomes the node number,
            // the text after the last backslash becomes its name, and the text before it is the
            // parent path looked up in PathToIndexMap. A top-level entry gets the synthetic root
            // 123456789 as its parent. The file then goes through the two-argument ApplyFilter,
            // and progress is sent as ScannedFiles out of TotalFiles, e.g. 25 of 200 gives 12.
            // Only values from 2 to 100 are sent.
            SysFile objFile = new SysFile();

            string strPrntFld = null;

            int intProgressVal = 0;
            try
            {
                objFile.ActualSize = (long)p_objFileInfo.Size;
                objFile.SizeOnDisk = objFile.ActualSize;
                objFile.Created = p_objFileInfo.CreationTime;
                objFile.FileID = new FileID();
                objFile.FileID.FileNodeNumber = p_objFileInfo.Index;
                objFile.FilePath = new List<string>();
                objFile.FilePath.Add(p_objFileInfo.FileName);
                objFile.LastAccess = p_objFileInfo.LastAccessTime;
                objFile.Modified = p_objFileInfo.LastWriteTime;

                if (!string.IsNullOrEmpty(p_objFileInfo.FileName) && p_objFileInfo.FileName.Contains(@"\"))
                    objFile.Name = p_objFileInfo.FileName.Substring(p_objFileInfo.FileName.LastIndexOf('\\') + 1);
                else
                    objFile.Name = p_objFileInfo.FileName;
                objFile.Name = RemoveInvalidCharsFromFileName(objFile.Name);
                if (!string.IsNullOrEmpty(p_objFileInfo.FileName) && p_objFileInfo.FileName.Contains(@"\"))
                    strPrntFld = p_objFileInfo.FileName.Substring(0, p_objFileInfo.FileName.LastIndexOf('\\'));
                else
                    strPrntFld = p_objFileInfo.FileName;
                // A top-level file hangs under the synthetic root folder. Without a matching parent
                // entry, the file gets no ParentFolderIDs. AddToCollection then fails on it, and
                // the catch logs the failure.
                if (strPrntFld == p_objFileInfo.FileName || PathToIndexMap.ContainsKey(Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + strPrntFld))
                {
                    objFile.ParentFolderIDs = new List<FolderID>();
                    FolderID objParntID = new FolderID();
                    objParntID.FolderNodeNumber = strPrntFld == p_objFileInfo.FileName ? 123456789 : PathToIndexMap[Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + strPrntFld];
                    objParntID.PartitionID = LstPartitions[0].PartitionID;
                    objFile.ParentFolderIDs.Add(objParntID);
                    objFile.FileID.ParentFolderID = objParntID;
                }
                ApplyFilter(objFile, p_objFileInfo);

                ScannedFiles++;
                intProgressVal = (int)(((float)ScannedFiles / (float)TotalFiles) * 100);
                if (intProgressVal > 1 && intProgressVal <= 100)
                {
                    if (eUpdatePercent != null)
                        eUpdatePercent(intProgressVal);
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }//End of function RaiseFileFound




        /// <summary>
        /// Raises folder information.
        /// </summary>
        /// <param name="p_objFileInfo"></param>
        private void RaiseFolderFound(ref SevenZip.ArchiveFileInfo p_objFileInfo)
        {
            // Turns a directory entry into a SysFolder whose node number is its archive index. Its
            // parent is the index found for the text before the last backslash, or its own index
            // when none is found, as happens for top-level folders. A parent ID of 0 while no
            // partition root exists, e.g. the top-level folder at index 0, raises the partition
            // and the synthetic root folder and places the folder under that root. Every folder
            // path gets the image/partition/root prefix.
            SysFolder objFolder = new SysFolder();
            string strPrntFld = null;

            try
            {
                objFolder.FolderID = new FolderID();
                objFolder.FolderID.FolderNodeNumber = p_objFileInfo.Index;
                objFolder.Created = p_objFileInfo.CreationTime;
                objFolder.FolderPath = p_objFileInfo.FileName;
                objFolder.LastAccess = p_objFileInfo.LastAccessTime;
                objFolder.Modified = p_objFileInfo.LastWriteTime;
                if (p_objFileInfo.FileName.Contains(@"\"))
                    strPrntFld = p_objFileInfo.FileName.Substring(0, p_objFileInfo.FileName.LastIndexOf('\\'));
                else
                    strPrntFld = p_objFileInfo.FileName;
                if (p_objFileInfo.FileName.Contains(@"\"))
                    objFolder.Name = p_objFileInfo.FileName.Substring(p_objFileInfo.FileName.LastIndexOf('\\') + 1);
                else
                    objFolder.Name = p_objFileInfo.FileName;
                objFolder.Name = RemoveInvalidCharsFromFileName(objFolder.Name);
                if (PathToIndexMap.ContainsKey(Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + strPrntFld))
                    objFolder.ParentFolderID = PathToIndexMap[Common.ROOT_NODE + (m_shrtDeviceCountr).ToString() + @"\" + strPrntFld];
                else
                    objFolder.ParentFolderID = p_objFileInfo.Index;

                string strHeader = @"\" + Path.GetFileName(FilePath);

                if (objFolder.ParentFolderID == 0 && intCntPartition == 0)
                {
                    PartitionInfo objPartInfo = new PartitionInfo();
                    objPartInfo.PartitionLabel = Common.DEVICE_NAME + m_shrtDeviceCountr;
                    m_strPartitionLevel = objPartInfo.PartitionLabel;
                    objPartInfo.PartitionID = LstPartitions[m_shrtDeviceCountr].PartitionID;
                    if (ePartitionFound != null)
                        ePartitionFound(objPartInfo);

                    //Creating device folder or the root folder for partition.
                    if (intCntPartition == 0)
                    {
                        SysFolder objRootFolder = new SysFolder();
                        objRootFolder.FolderType = SysFolderType.NONE;
                        objRootFolder.Name = Common.ROOT_NODE + (m_shrtDeviceCountr);
                        objRootFolder.FolderPath = strHeader + @"\" + LstPartitions[0].PartitionLabel + @"\" + objRootFolder.Name;
                        objRootFolder.ParentFolderID = LstPartitions[0].PartitionID.PartitionIdOrOffset;
                        FolderID objFolderID = new FolderID();
                        objFolderID.FolderNodeNumber = 123456789;
                        objFolderID.PartitionID = LstPartitions[0].PartitionID;
                        objRootFolder.FolderID = objFolderID;
                        if (eFolderFound != null)
                            eFolderFound(objRootFolder);
                        // Stores the synthetic root's name with index -1 unless the name is
                        // already present.
                        if (!PathToIndexMap.ContainsKey(objRootFolder.Name))
                            PathToIndexMap.Add(objRootFolder.Name, -1);
                    }
                    objFolder.FolderType = SysFolderType.NONE;

                    if (intCntPartition == 0)
                        objFolder.ParentFolderID = 123456789;
                    objFolder.FolderID.PartitionID = LstPartitions[0].PartitionID;
                    objFolder.FolderPath = strHeader + @"\" + m_strPartitionLevel + @"\" + Common.ROOT_NODE + (m_shrtDeviceCountr) + @"\" + objFolder.FolderPath;

                    intCntPartition++;

                }
                else
                {
                    objFolder.FolderID.PartitionID = LstPartitions[0].PartitionID;
                    objFolder.FolderPath = strHeader + @"\" + m_strPartitionLevel + @"\" + Common.ROOT_NODE + (m_shrtDeviceCountr) + @"\" + objFolder.FolderPath;
                }
                if (eFolderFound != null)
                    eFolderFound(objFolder);
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }//End of function RaiseFolderFound

        /// <summary>
        /// Removes invalid characters count is through Path.GetInvalidFileNameChars().
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        internal static string RemoveInvalidCharsFromFileName(string filename)
        {
            // Every character from Path.GetInvalidFileNameChars becomes '_', e.g. "a:b?.txt" gives
            // "a_b_.txt". On Windows the backslash is among them, so a sanitized name cannot add a
            // path level. A null argument throws NullReferenceException.
            string sanitisedNamePart = filename;
            foreach (char badChar in Path.GetInvalidFileNameChars())
            {
                sanitisedNamePart = sanitisedNamePart.Replace(badChar, '_');
            }

            //Dtsearch truncate the file names at the 255th character.
            //Truncating filenames till the 250 char as dtsearch limits to characters rather than bytes.
            if (sanitisedNamePart.Length > 250)
            {
                // Truncation can cut off the extension: a 260-character name keeps only its first
                // 250 characters.
                sanitisedNamePart = sanitisedNamePart.Substring(0, 250);
            }

            return sanitisedNamePart;
        }

        /// <summary>
        /// Search is done based on file name,file extension and content type.
        /// </summary>
        /// <param name="p_objSearchParams">List of folderids to search files from</param>
        public void Search(SearchReaderParams p_objSearchParams)
        {
            // For each folder in FoldersToSearch, tests the children whose type is exactly SysFile
            // or EDBFile. A FilterType of "created", "modified" or "lastaccess" (any case) picks
            // the date that must lie in [From, To], both ends included. The file is then reported
            // when its name contains the search text in any case, or when the text is empty. With
            // "none" only a name match is reported, so an empty text reports nothing. An element
            // of FoldersToSearch that is not a SysFolder throws in the foreach, and the catch ends
            // the search.
            List<Object> lstFolders = null;
            Object[] arrChildren = null;
            DateTime dtFilterDate = DateTime.MinValue;
            SysFile objTmpFile = null;
            EDBFile objEDBFile = null;
            try
            {
                if (p_objSearchParams == null || p_objSearchParams.FoldersToSearch == null)
                {
                    return;
                }
                lstFolders = p_objSearchParams.FoldersToSearch;
                foreach (SysFolder objFolder in lstFolders)
                {
                    arrChildren = null;
                    if (objFolder != null && objFolder.FolderID != null && IDToSubObjsMap.ContainsKey(objFolder.FolderID.FolderNodeNumber))
                        arrChildren = IDToSubObjsMap[objFolder.FolderID.FolderNodeNumber].ToArray();

                    if (arrChildren != null && arrChildren.Length != 0)
                    {
                        foreach (Object objChild in arrChildren)
                        {
                            if (objChild != null && objChild.GetType() == typeof(SysFile))
                            {
                                objTmpFile = (SysFile)objChild;
                                if (!p_objSearchParams.FilterType.ToString().ToLower().Equals("none"))
                                {
                                    if (p_objSearchParams.FilterType.ToString().ToLower().Equals("created"))
                                        dtFilterDate = objTmpFile.Created;
                                    else if (p_objSearchParams.FilterType.ToString().ToLower().Equals("modified"))
                                        dtFilterDate = objTmpFile.Modified;
                                    else if (p_objSearchParams.FilterType.ToString().ToLower().Equals("lastaccess"))
                                        dtFilterDate = objTmpFile.LastAccess;

                                    if (dtFilterDate >= p_objSearchParams.From && dtFilterDate <= p_objSearchParams.To)
                                    {
                                        if (!string.IsNullOrEmpty(objTmpFile.Name) && !string.IsNullOrEmpty(p_objSearchParams.TextToSearch) && objTmpFile.Name.ToLower().Contains(p_objSearchParams.TextToSearch.ToLower()))
                                        {
                                            if (eFileFound != null)
                                                eFileFound(objTmpFile);
                                        }
                                        else if (string.IsNullOrEmpty(p_objSearchParams.TextToSearch))
                                        {
                                            if (eFileFound != null)
                                                eFileFound(objTmpFile);
                                        }
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(objTmpFile.Name) && !string.IsNullOrEmpty(p_objSearchParams.TextToSearch) && objTmpFile.Name.ToLower().Contains(p_objSearchParams.TextToSearch.ToLower()))
                                    {
                                        if (eFileFound != null)
                                            eFileFound(objTmpFile);
                                    }
                                }

                            }
                            else if (objChild != null && objChild.GetType() == typeof(EDBFile))
                            {
                                objEDBFile = (EDBFile)objChild;
                                if (!p_objSearchParams.FilterType.ToString().ToLower().Equals("none"))
                                {
                                    if (p_objSearchParams.FilterType.ToString().ToLower().Equals("created"))
                                        dtFilterDate = objEDBFile.Created;
                                    else if (p_objSearchParams.FilterType.ToString().ToLower().Equals("modified"))
                                        dtFilterDate = objEDBFile.Modified;
                                    else if (p_objSearchParams.FilterType.ToString().ToLower().Equals("lastaccess"))
                                        dtFilterDate = objEDBFile.LastAccess;

                                    if (dtFilterDate >= p_objSearchParams.From && dtFilterDate <= p_objSearchParams.To)
                                    {
                                        if (!string.IsNullOrEmpty(objEDBFile.Name) && !string.IsNullOrEmpty(p_objSearchParams.TextToSearch) && objEDBFile.Name.ToLower().Contains(p_objSearchParams.TextToSearch.ToLower()))
                                        {
                                            if (eFileFound != null)
                                                eFileFound(objEDBFile);
                                        }
                                        else if (string.IsNullOrEmpty(p_objSearchParams.TextToSearch))
                                        {
                                            if (eFileFound != null)
                                                eFileFound(objEDBFile);
                                        }
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(objEDBFile.Name) && !string.IsNullOrEmpty(p_objSearchParams.TextToSearch) && objEDBFile.Name.ToLower().Contains(p_objSearchParams.TextToSearch.ToLower()))
                                    {
                                        if (eFileFound != null)
                                            eFileFound(objEDBFile);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(exp.Message);
                m_objLogFile.Error(exp.StackTrace);
            }
        }

        /// <summary>
        /// Serializes the image tree
        /// </summary>
        public bool Serialize(string p_filePath)
        {
            return false;
        }

        public void StopScan()
        {
            // Only raises the flag, which takes effect at the next check inside a scan loop. If no
            // loop is running, the flag stays set until a later loop reads it and stops at once.
            m_StopScan = true;
        }
        #endregion

        #region Events
        /// <summary>
        /// Handlers run synchronously on the thread that raises them, inside the scan loops, so a
        /// slow handler slows the scan. Each raise checks for null, so having no subscribers is
        /// allowed.
        /// </summary>
        public event FileFound eFileFound;
        public event FolderFound eFolderFound;
        public event UpdateProgress eUpdatePercent;
        public event PartitionFound ePartitionFound;
        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes all fields
        /// </summary>
        public DMGReader()
        {
            // Sets up only the reader ID and the segment name list. The logger, maps, partition
            // list and streams stay unset, and only the constructor that takes
            // FileSystemReaderParams creates them.
            intCntPartition = 0;
            ReaderID = System.Guid.NewGuid().ToString();
            m_objListFilename = new List<string>();
            FilePath = null;
        }//End of constructor

        /// <summary>
        /// Initializes all member fields and retrives information from input stream being passed as argument.
        /// </summary>
        /// <param name="p_objFSReaderParams">Input tree like structure or image</param>
        public DMGReader(FileSystemReaderParams p_objFSReaderParams)
        {
            // Opens the image for shared reading; an exception here is not caught and reaches the
            // caller. It then creates the logger and maps, builds the single partition, and stores
            // ReaderID and PartitionInfo on the parameters object.
            intCntPartition = 0;
            m_objLogFile = LogManager.GetLogger("DMGReader");
            m_objListFilename = new List<string>();
            FileSystemReaderManager objFSRdrManager = new FileSystemReaderManager();


            FilePath = p_objFSReaderParams.DriveFilePath;
            if (string.IsNullOrEmpty(p_objFSReaderParams.ReaderID))
            {
                ReaderID = System.Guid.NewGuid().ToString();
                p_objFSReaderParams.ReaderID = ReaderID;
            }
            else
                ReaderID = p_objFSReaderParams.ReaderID;
            

            // Data members required to keep track of all the files and folders.
            PathToIndexMap = new Dictionary<string, long>();
            IDToSubObjsMap = new Dictionary<long, List<object>>();
            IDToObjMap = new Dictionary<long, Object>();


            // Data members required to maintain assitant file stream and binary reader.
            FileStream = new FileStream(p_objFSReaderParams.DriveFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            m_objReader = new BinaryReader(FileStream);

            //Creating partition information.
            Random objRandom = new Random();
            LstPartitions = new List<PartitionInfo>();
            PartitionInfo partInfo = new PartitionInfo();
            PartitionId objPId = new PartitionId();
            objPId.ReaderId = ReaderID;
            // Random.Next returns a non-negative int. This number becomes the root folder's parent
            // ID in ReadFolder and the synthetic root's parent ID.
            objPId.PartitionIdOrOffset = Convert.ToInt64(objRandom.Next());
            partInfo.PartitionID = objPId;
            // The label uses counter value 0 and increments the counter. The reset below sets it
            // back to 0, so later labels also end in 0.
            partInfo.PartitionLabel = Common.DEVICE_NAME + m_shrtDeviceCountr++;
            m_strPartitionLevel = partInfo.PartitionLabel;
            LstPartitions.Add(partInfo);
            p_objFSReaderParams.PartitionInfo = partInfo;

            m_lstRaisedIds = new List<int>();
            m_lstWaiting = new List<SysFolder>();
            m_lstWaitingIds = new List<int>();

            objFSRdrManager = null;
            m_shrtDeviceCountr = 0;

        }//End of constructor
        #endregion
    }//End of class Implementation
}//End of namespace DMG
