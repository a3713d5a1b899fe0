/*
 * Holds one FileItems.Record in a public field, passed as one parameter object.
 */
namespace Forensic.FileCommon
{
    public class AddItemParams
    {
        public FileItems.Record objRecord;
    }
}
