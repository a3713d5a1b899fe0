namespace TORTEZA.SysMessagingItems
{
    /// <summary>A daily recurrence: every Interval days, ending never, after Occurrence times or by the end date.</summary>
    public class Daily
    {
        public int Interval;
        public int Occurrence;
        public bool NoEndDate;
        public bool EndAfter;
        public bool EndBy;
    }
}
