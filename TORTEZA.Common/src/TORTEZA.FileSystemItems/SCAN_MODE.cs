/*
 * Declares a scan mode enumeration whose only value is PRE_SORT_SCAN.
 */
namespace TORTEZA.FileSystemItems
{
    public enum SCAN_MODE
    {
        PRE_SORT_SCAN
    }
}
