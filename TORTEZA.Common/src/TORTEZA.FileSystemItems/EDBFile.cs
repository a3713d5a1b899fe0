namespace TORTEZA.FileSystemItems
{
    /// <summary>A file found in an image that is reported as an EDB file.</summary>
    public class EDBFile : SysFile
    {
    }
}
