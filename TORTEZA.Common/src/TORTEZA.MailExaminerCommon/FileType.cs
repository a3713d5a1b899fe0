/*
 * Lists two file type values, UNKNOWN_FILE_TYPE being the default of unset fields.
 */
namespace TORTEZA.MailExaminerCommon
{
    public enum FileType
    {
        UNKNOWN_FILE_TYPE,
        UNSUPPORTED_FILE_TYPE
    }
}
