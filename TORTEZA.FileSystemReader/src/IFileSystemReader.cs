/*
 * Defines the contract for a file system reader: scanning, reading files by ID, listing folders,
 * serializing state and saving files, plus an abstract factory that builds readers from
 * parameters. Found files and folders and progress percentages go out through events, while the
 * buffer and offset events return data from their handlers.
 */
namespace TORTEZA.FileSystemReader
{
    #region Refererences

    using System.Collections.Generic;
    using TORTEZA.FileSystemItems;

    #endregion Refererences

    #region Delegates

    public delegate void DelFileFound(SysFile objFile);

    public delegate void DelFolderFound(SysFolder objFolder);

    /// <summary>
    /// The handler returns the translated offset; with several subscribers only the last handler's
    /// return value reaches the raiser.
    /// </summary>
    public delegate long DelGetActualOffset(long lngOffset);

    /// <summary>
    /// The handler must assign btBuffer; with several subscribers, the raiser sees only the last
    /// handler's buffer and return value.
    /// </summary>
    public delegate int DelGetBuffer(out byte[] btBuffer, long lngOffset, long lngSize);

    public delegate void UpdatePercent(int Percent);

    #endregion Delegates

    public interface IFileSystemReader
    {
        #region Properties

        #region public

        long PartitionOffset { get; set; }

        #endregion public

        #endregion Properties

        #region Methods

        #region public

        bool NormalScan(FSReaderScanParams p_objScanParams);

        bool FormattedScan(FSReaderScanParams p_objScanParams);

        SysFile[] ReadFileNodes(FileID[] p_objFileIDs);

        void GetAllFiles();

        void StopScan();

        bool Serialize(string p_filePath);

        bool DeSerialize(string p_filePath);

        object[] GetFolderObjects(FolderID p_objFolderID);

        /// <summary>
        /// The offset is a long but the requested size is an int.
        /// </summary>
        int Read(FileID p_objFileID, out byte[] p_btBuffer,
          long p_lngOffset, int p_intSize);

        PartitionInfo GetPartitionInfo(
          byte[] p_btBootSector, long p_lngRelativeOffset);

        bool SaveFile(object p_objParam);

        List<SysFile> GetRootDirectoryFiles();

        #endregion public

        #endregion Methods

        #region Events

        #region public

        event DelFileFound eFileFoundEvent;

        event DelFolderFound eFolderFoundEvent;

        event DelGetBuffer eGetBufferEvent;

        event UpdatePercent eUpdatePercent;

        event DelGetActualOffset eGetActualOffset;

        #endregion public

        #endregion Events
    }

    public abstract class IFileSystemReaderFactory
    {
        #region Methods

        #region public

        /// <summary>
        /// Subclasses decide which concrete reader to build from the supplied parameters.
        /// </summary>
        public abstract IFileSystemReader CreateInstance(
          FileSystemReaderParams p_objFileSystemReaderParams);

        #endregion public

        #endregion Methods
    }
}
