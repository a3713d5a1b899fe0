namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Reads the program's protected XML files. The program's own hidden resources are not decoded
    /// here: DecryptXMLFile decrypts nothing and returns null, so a caller finds no XML.
    /// </summary>
    public class FileProtection
    {
        public string DecryptXMLFile(string p_strFilePath)
        {
            return null;
        }
    }
}
