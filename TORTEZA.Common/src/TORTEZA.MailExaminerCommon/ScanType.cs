/*
 * Names two scan kinds; QUICK_SCAN comes first, so it is the default.
 */
namespace TORTEZA.MailExaminerCommon
{
    public enum ScanType
    {
        QUICK_SCAN,
        ADVANCE_SCAN
    }
}
