/*
 * Holds one attachment as public fields. MailManipulator's reader fills AsArray with decoded
 * bytes, plus IsEmbeded and EmbeddedMessage for an attached message. Its writer skips any
 * attachment whose AsArray is null.
 */
namespace TORTEZA.SysMessagingItems
{
    public class Attachment
    {
        public bool AttachmentContactPhoto;
        public byte[] AsArray;
        public AttachmentID Attachment_ID;
        public string FileName;
        public string DisplayName;
        public string PathName;
        public string Attachment_Path;
        public string Extension;
        public string SourceFileName;
        public string ContentID;
        public int FileSize;
        public bool Hidden;
        public bool IsEmbeded;
        public Mail EmbeddedMessage;
    }
}
