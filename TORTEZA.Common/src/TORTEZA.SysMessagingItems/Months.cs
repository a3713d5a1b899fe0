namespace TORTEZA.SysMessagingItems
{
    /// <summary>Month of the year a yearly recurrence falls in.</summary>
    public enum Months
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
