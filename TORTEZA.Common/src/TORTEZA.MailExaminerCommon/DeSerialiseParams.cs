namespace TORTEZA.MailExaminerCommon
{
    /// <summary>Parameters for re-creating a reader from a saved session.</summary>
    public class DeSerialiseParams
    {
    }
}
