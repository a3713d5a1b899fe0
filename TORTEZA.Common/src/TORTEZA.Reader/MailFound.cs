/*
 * Declares a callback type that receives one Mail and returns nothing.
 */
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
    public delegate void MailFound(Mail p_objMail);
}
