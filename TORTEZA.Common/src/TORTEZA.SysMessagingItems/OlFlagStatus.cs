namespace TORTEZA.SysMessagingItems
{
    /// <summary>Follow-up flag of a mail; 0 when unflagged.</summary>
    public enum OlFlagStatus
    {
        olFlagComplete = 1,
        olFlagMarked = 2
    }
}
