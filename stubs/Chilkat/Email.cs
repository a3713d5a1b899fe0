// Stands in for Chilkat.Email (the e-mail object of the Chilkat .NET library, which is not served
// here and wraps Windows code): only the members the OLK readers call, parsing the .eml file
// through MimeKit.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Chilkat
{
    /// <summary>An e-mail loaded from an .eml file.</summary>
    public class Email
    {
        private MimeMessage m_objMessage;
        private List<MimeEntity> m_lstAttachments;
        private int m_iSize;

        /// <summary>Reads and parses the .eml file; false when it cannot be read.</summary>
        public bool LoadEml(string p_strEmlPath)
        {
            try
            {
                m_objMessage = MimeMessage.Load(p_strEmlPath);
                m_lstAttachments = new List<MimeEntity>(m_objMessage.Attachments);
                m_iSize = (int)new FileInfo(p_strEmlPath).Length;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public int Size
        {
            get { return m_iSize; }
        }

        public string Subject
        {
            get { return m_objMessage.Subject; }
        }

        /// <summary>The whole From header value, for example "Ann &lt;ann@example.org&gt;".</summary>
        public string From
        {
            get { return m_objMessage.From.ToString(); }
        }

        public string FromAddress
        {
            get { MailboxAddress l_objFrom = firstSender(); return l_objFrom == null ? null : l_objFrom.Address; }
        }

        public string FromName
        {
            get { MailboxAddress l_objFrom = firstSender(); return l_objFrom == null ? null : l_objFrom.Name; }
        }

        /// <summary>The message's header block as text, one "Name: value" line per header.</summary>
        public string Header
        {
            get { return string.Concat(m_objMessage.Headers.Concat(m_objMessage.Body.Headers).Select(h => h + "\r\n")); }
        }

        public int NumTo
        {
            get { return mailboxes(m_objMessage.To).Count; }
        }

        public int NumCC
        {
            get { return mailboxes(m_objMessage.Cc).Count; }
        }

        public int NumBcc
        {
            get { return mailboxes(m_objMessage.Bcc).Count; }
        }

        /// <summary>The index-th To recipient as "name &lt;address&gt;" (or the bare address).</summary>
        public string GetTo(int p_iIndex)
        {
            return mailboxes(m_objMessage.To)[p_iIndex].ToString();
        }

        public string GetCC(int p_iIndex)
        {
            return mailboxes(m_objMessage.Cc)[p_iIndex].ToString();
        }

        public string GetBcc(int p_iIndex)
        {
            return mailboxes(m_objMessage.Bcc)[p_iIndex].ToString();
        }

        public bool HasPlainTextBody()
        {
            return m_objMessage.TextBody != null;
        }

        public string GetPlainTextBody()
        {
            return m_objMessage.TextBody;
        }

        public bool HasHtmlBody()
        {
            return m_objMessage.HtmlBody != null;
        }

        public string GetHtmlBody()
        {
            return m_objMessage.HtmlBody;
        }

        public int NumAttachments
        {
            get { return m_lstAttachments.Count; }
        }

        /// <summary>The attachment's file name; an attached message without one is named after its subject.</summary>
        public string GetAttachmentFilename(int p_iIndex)
        {
            MimeEntity l_objEntity = m_lstAttachments[p_iIndex];
            MimePart l_objPart = l_objEntity as MimePart;
            if (l_objPart != null)
                return l_objPart.FileName;
            string l_strName = l_objEntity.ContentDisposition == null ? null : l_objEntity.ContentDisposition.FileName;
            MessagePart l_objMessagePart = l_objEntity as MessagePart;
            if (l_strName == null && l_objMessagePart != null)
                l_strName = (l_objMessagePart.Message.Subject ?? "message") + ".eml";
            return l_strName;
        }

        /// <summary>The attachment's decoded bytes; an attached message gives its RFC 822 text.</summary>
        public byte[] GetAttachmentData(int p_iIndex)
        {
            MimeEntity l_objEntity = m_lstAttachments[p_iIndex];
            using (MemoryStream l_objStream = new MemoryStream())
            {
                MimePart l_objPart = l_objEntity as MimePart;
                MessagePart l_objMessagePart = l_objEntity as MessagePart;
                if (l_objPart != null && l_objPart.Content != null)
                    l_objPart.Content.DecodeTo(l_objStream);
                else if (l_objMessagePart != null)
                    l_objMessagePart.Message.WriteTo(l_objStream);
                return l_objStream.ToArray();
            }
        }

        public string GetAttachmentContentID(int p_iIndex)
        {
            return m_lstAttachments[p_iIndex].ContentId;
        }

        private MailboxAddress firstSender()
        {
            foreach (MailboxAddress l_objMailbox in m_objMessage.From.Mailboxes)
                return l_objMailbox;
            return null;
        }

        private static List<MailboxAddress> mailboxes(InternetAddressList p_objList)
        {
            return new List<MailboxAddress>(p_objList.Mailboxes);
        }
    }
}
