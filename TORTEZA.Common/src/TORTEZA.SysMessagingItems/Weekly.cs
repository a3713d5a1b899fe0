namespace TORTEZA.SysMessagingItems
{
    /// <summary>A weekly recurrence; WeekDays lists its day numbers (0 = Sunday) joined by ';'.</summary>
    public class Weekly : Daily
    {
        public string WeekDays;
    }
}
