namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Kind of monthly or yearly recurrence, by the store's code: Monthly (2) repeats on a day of
    /// the month, Yearly (3) on the Nth weekday of the month; 0 when unknown.
    /// </summary>
    public enum RecSubType
    {
        Monthly = 2,
        Yearly = 3
    }
}
