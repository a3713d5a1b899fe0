/*
 * Declares an empty class that ExportFileNameChanged handlers receive as their argument.
 */
namespace Forensic.FileCommon
{
    public class ExportFileInfo
    {
    }
}
