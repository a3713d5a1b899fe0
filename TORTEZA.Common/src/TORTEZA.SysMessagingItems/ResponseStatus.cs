namespace TORTEZA.SysMessagingItems
{
    /// <summary>The user's part in a meeting; 0 when unknown.</summary>
    public enum ResponseStatus
    {
        Organized = 1,
        ACCEPTED = 3
    }
}
