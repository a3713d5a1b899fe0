namespace TORTEZA.SysMessagingItems
{
    /// <summary>Importance of a mail or task.</summary>
    public enum Importance
    {
        Low,
        Normal,
        High
    }
}
