namespace TORTEZA.FileSystemItems
{
    /// <summary>Identifies a partition by the reader that found it and its id or offset.</summary>
    public class PartitionId
    {
        public string ReaderId;
        public long PartitionIdOrOffset;
    }
}
