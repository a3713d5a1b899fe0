/*
 * Declares an empty ItemInfo, unlike Forensic.FileCommon's, which carries ErrorMsg.
 */
namespace TORTEZA.Writer
{
    public class ItemInfo
    {
    }
}
