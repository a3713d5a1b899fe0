/*
 * Defines attachment property keys as static strings; each field holds text spelled exactly like
 * the field's own name.
 */
namespace OLKFileReader
{
    public class AttachmentProp
    {
        public static string AttachmentType = "AttachmentType";
        public static string AttachmentName = "AttachmentName";
        public static string AttachmentId = "AttachmentId";
        public static string AttachmentFileName = "AttachmentFileName";
        public static string AttachmentSourceFileNo = "AttachmentSourceFileNo";
    }
}
