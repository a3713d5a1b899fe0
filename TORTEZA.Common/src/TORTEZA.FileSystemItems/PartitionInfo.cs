namespace TORTEZA.FileSystemItems
{
    /// <summary>A partition found in an image.</summary>
    public class PartitionInfo
    {
        public string PartitionLabel;
        public PartitionId PartitionID;
    }
}
