namespace TORTEZA.SysMessagingItems
{
    /// <summary>Identifies a mailbox read by one reader.</summary>
    public class MailboxID
    {
    }
}
