namespace TORTEZA.MailExaminerCommon
{
    /// <summary>Parameters of a Get* request; the object filter is optional.</summary>
    public class GetParams
    {
        public ObjectFilter ObjectFilter;
    }
}
