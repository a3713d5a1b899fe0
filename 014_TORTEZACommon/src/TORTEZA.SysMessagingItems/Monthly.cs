namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A monthly recurrence: on day DayOfMonth (RecSubType Monthly) or on the Week-th Week_Day
    /// (RecSubType Yearly) of every RepeatforUnit months.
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
