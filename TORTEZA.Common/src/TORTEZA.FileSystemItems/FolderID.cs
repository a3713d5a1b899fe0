namespace TORTEZA.FileSystemItems
{
    /// <summary>Identifies a folder of an image by its node number and partition.</summary>
    public class FolderID
    {
        public long FolderNodeNumber;
        public PartitionId PartitionID;
    }
}
