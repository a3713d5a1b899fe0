namespace TORTEZA.SysMessagingItems
{
    /// <summary>Format of an item's body.</summary>
    public enum BodyFormat
    {
        Plain = 1,
        HTML = 2,
        RTF = 3
    }
}
