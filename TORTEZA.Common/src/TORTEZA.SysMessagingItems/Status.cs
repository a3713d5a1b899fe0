namespace TORTEZA.SysMessagingItems
{
    /// <summary>State of a task.</summary>
    public enum Status
    {
        NotStarted,
        Inprogress,
        Completed
    }
}
