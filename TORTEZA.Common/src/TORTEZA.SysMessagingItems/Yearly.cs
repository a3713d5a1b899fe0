namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A yearly recurrence in MonthOfYearEnum every Interval years: on day DayOfMonth (RecSubType
    /// Monthly) or on the WeekEnum WeekDaysEnum (RecSubType Yearly).
    /// </summary>
    public class Yearly : Daily
    {
        public RecSubType RecSubType;
        public string RepeatforUnit;
        public string DayOfMonth;
        public Weeks WeekEnum;
        public WeekDays WeekDaysEnum;
        public Months MonthOfYearEnum;
    }
}
