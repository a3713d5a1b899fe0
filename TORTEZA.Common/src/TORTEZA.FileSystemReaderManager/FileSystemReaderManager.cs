namespace TORTEZA.FileSystemReaderManager
{
    /// <summary>Manages the file-system readers of an image; a storage reader creates one.</summary>
    public class FileSystemReaderManager
    {
    }
}
