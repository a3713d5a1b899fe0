/*
 * Declares a callback type that receives one Attachment and returns nothing.
 */
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
    public delegate void AttachmentFound(Attachment p_objAttachment);
}
