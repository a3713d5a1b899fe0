namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A monthly recurrence every Interval months: on day DayOfMonth (RecSubType Monthly) or on the
    /// RepeatforUnit week ("First", "Second", …; Week holds its number) Week_Day (RecSubType Yearly).
    /// </summary>
    public class Monthly : Daily
    {
        public RecSubType RecSubType;
        public int Week;
        public string RepeatforUnit;
        public string DayOfMonth;
        public string Week_Day;
    }
}
