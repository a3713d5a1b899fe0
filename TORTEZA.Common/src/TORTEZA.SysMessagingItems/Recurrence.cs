using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>How a recurring calendar item repeats: the pattern and the part of it that applies.</summary>
    public class Recurrence
    {
        public RecType RecurrencePattern;
        public DateTime RecurrenceStartDate;
        public DateTime RecurrenceEndDate;
        public Daily DailyRecurrence;
        public Weekly WeeklyRecurrence;
        public Monthly MonthlyRecurrence;
        public Yearly YearlyRecurrence;
    }
}
