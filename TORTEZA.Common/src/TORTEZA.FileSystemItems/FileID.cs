namespace TORTEZA.FileSystemItems
{
    /// <summary>Identifies a file of an image by its node number and parent folder.</summary>
    public class FileID
    {
        public long FileNodeNumber;
        public FolderID ParentFolderID;
    }
}
