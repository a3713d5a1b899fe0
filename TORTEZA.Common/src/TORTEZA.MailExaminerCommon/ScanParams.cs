namespace TORTEZA.MailExaminerCommon
{
    /// <summary>How a reader's Scan reads its source.</summary>
    public class ScanParams
    {
        public ScanType m_objScanType;
        public Mode m_objMode;
    }
}
