using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>What a reader factory needs to create a reader.</summary>
    public class CreateParam
    {
        public string m_strSourcePath;
        public string m_strDestinationPath;
        public Guid m_ParentWrapperReaderID = Guid.Empty;
    }
}
