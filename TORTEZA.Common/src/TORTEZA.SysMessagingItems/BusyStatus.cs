namespace TORTEZA.SysMessagingItems
{
    /// <summary>How an appointment shows its time.</summary>
    public enum BusyStatus
    {
        Free,
        Tentative,
        Busy,
        OutOfOffice
    }
}
