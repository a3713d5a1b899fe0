namespace TORTEZA.FileSystemItems
{
    /// <summary>The image a reader opens; the reader fills in its id and partition.</summary>
    public class FileSystemReaderParams
    {
        public string DriveFilePath;
        public string ReaderID;
        public PartitionInfo PartitionInfo;
    }
}
