namespace TORTEZA.MailExaminerCommon
{
    /// <summary>A reader's name, the file extensions it takes (e.g. "*.pst,*.ost") and their type.</summary>
    public class ReaderDetails
    {
        public string strFileExtension;
        public string strReaderName;
        public FileType Ftype;
    }
}
