using System.Collections.Generic;
using TORTEZA.FileSystemItems;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.Storage
{
    public delegate void FileFound(SysFile p_objFile);

    public delegate void FolderFound(SysFolder p_objFolder);

    public delegate void UpdateProgress(int p_intPercent);

    public delegate void PartitionFound(PartitionInfo p_objPartition);

    /// <summary>
    /// A storage (image) reader as a host uses it: Scan reports partitions, folders and files
    /// through the events; the files' bytes are then read, their folders listed and searched.
    /// </summary>
    public interface IStorageReader
    {
        List<PartitionInfo> LstPartitions { get; set; }

        List<ReaderDetails> ReaderDetails { get; set; }

        string ReaderID { get; set; }

        bool Scan(FSReaderScanParams p_objScanParams);

        void StopScan();

        PartitionInfo[] GetPartitions();

        void GetAllFiles();

        void GetRootDirectoryFiles();

        SysFile[] GetFiles(FileID[] p_objFileIDs);

        bool GetFolderFiles(FolderID p_objFolderID);

        List<SysFolder> GetSubFolders(FolderID p_objFolderID);

        int Read(out byte[] p_btBuffer, long p_lngOffset, int p_intSize);

        int Read(FileID p_objFileID, out byte[] p_btBuffer, long p_lngOffset, int p_intSize);

        void Search(SearchReaderParams p_objSearchParams);

        bool Serialize(string p_filePath);

        event FileFound eFileFound;

        event FolderFound eFolderFound;

        event UpdateProgress eUpdatePercent;

        event PartitionFound ePartitionFound;
    }
}
