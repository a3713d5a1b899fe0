namespace TORTEZA.Reader
{
    /// <summary>Raised once per scan with the id and name of the mailbox being read.</summary>
    public delegate void MailboxFound(string p_strMailboxID, string p_strMailboxName);
}
