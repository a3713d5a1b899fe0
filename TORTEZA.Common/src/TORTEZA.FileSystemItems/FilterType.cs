namespace TORTEZA.FileSystemItems
{
    /// <summary>Which date of a file a search compares with its range.</summary>
    public enum FilterType
    {
        NONE,
        CREATED,
        MODIFIED,
        LASTACCESS
    }
}
