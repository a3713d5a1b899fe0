namespace TORTEZA.SysMessagingItems
{
    /// <summary>How often a recurring appointment repeats.</summary>
    public enum RecType
    {
        Daily,
        Weekly,
        Monthly,
        Yearly
    }
}
