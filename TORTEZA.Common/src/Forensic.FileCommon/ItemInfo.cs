/*
 * Holds one error message string; ExportSuccess and ExportFailure handlers receive it.
 */
namespace Forensic.FileCommon
{
    public class ItemInfo
    {
        public string ErrorMsg;
    }
}
