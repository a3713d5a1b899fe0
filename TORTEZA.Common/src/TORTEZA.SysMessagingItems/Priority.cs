namespace TORTEZA.SysMessagingItems
{
    /// <summary>Priority of a task.</summary>
    public enum Priority
    {
        Low,
        Normal,
        High
    }
}
