namespace TORTEZA.SysMessagingItems
{
    /// <summary>Day, or kind of day, a recurrence falls on.</summary>
    public enum WeekDays
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Workday,
        Weekend,
        AllWeekDays
    }
}
