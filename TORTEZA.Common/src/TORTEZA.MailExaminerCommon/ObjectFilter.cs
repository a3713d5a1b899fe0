namespace TORTEZA.MailExaminerCommon
{
    /// <summary>Which item kinds a Get* request filters.</summary>
    public class ObjectFilter
    {
        public bool bIsEmailFilter;
        public bool bIsCalFilter;
        public bool bIsTaskFilter;
    }
}
