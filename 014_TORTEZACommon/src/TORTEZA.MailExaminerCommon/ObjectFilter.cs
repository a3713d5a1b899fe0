using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Which item kinds a Get* request filters, and the date range their items must fall in
    /// (bounds included).
    /// </summary>
    public class ObjectFilter
    {
        public bool bIsEmailFilter;
        public bool bIsCalFilter;
        public bool bIsTaskFilter;
        public DateTime dtFromDate = DateTime.MinValue;
        public DateTime dtToDate = DateTime.MaxValue;
    }
}
