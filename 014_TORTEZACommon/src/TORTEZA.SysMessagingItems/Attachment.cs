namespace TORTEZA.SysMessagingItems
{
    public class Attachment
    {
        public bool AttachmentContactPhoto;
        public byte[] AsArray;
    }
}
