/*
 * Converts between .eml files and Mail objects with MimeKit, and renders an appointment's
 * recurrence as text. Reading runs MailHeaderPropertiesMappingUsingChilkat, then MimeMessage.Load,
 * then mapMessage, which calls itself for attached messages and uses joinAddresses for recipients.
 * The result is left in m_objMail, the only state the class keeps, so a caller must read it after
 * each call and before the next. Writing runs convertEmailItemToEml, which parses recipient
 * strings with addAddresses; that parser accepts the "name<address>" entries joinAddresses
 * produces. SetRecurrenceString works on its own and uses getDayNames for weekly patterns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// Turns .eml files into Mail objects and back, and writes the text of a recurrence.
    /// </summary>
    public class MailManipulator
    {
        /// <summary>The mail read by the last MailHeaderPropertiesMappingUsingChilkat; null when it failed.</summary>
        public Mail m_objMail;

        /// <summary>
        /// Reads the .eml file at p_strEmlFilePath into m_objMail: headers, sender and recipients
        /// ("name&lt;address&gt;" joined by ';'), bodies and attachments; an attached message is also
        /// read into its attachment's EmbeddedMessage. m_objMail stays null when the file cannot be
        /// read.
        /// </summary>
        public void MailHeaderPropertiesMappingUsingChilkat(string p_strEmlFilePath, string p_strDestFolderPath, string p_strTempFolderPath)
        {
            // Cleared first, so a failed load leaves null instead of the mail from the previous
            // call.
            m_objMail = null;
            MimeMessage l_objMessage;
            // Any load error ends the call without an exception; the caller learns of it only
            // because m_objMail stays null.
            try
            {
                l_objMessage = MimeMessage.Load(p_strEmlFilePath);
            }
            catch (Exception)
            {
                return;
            }
            m_objMail = mapMessage(l_objMessage);
            // Only the top-level mail gets a path and size here; mails that mapMessage builds for
            // attached messages keep both unset.
            m_objMail.m_strEMLFilePath = p_strEmlFilePath;
            // Size is an int, so it holds the file length for files up to int.MaxValue bytes.
            m_objMail.Size = (int)new FileInfo(p_strEmlFilePath).Length;
        }

        /// <summary>
        /// Writes p_objMail as an RFC 822 message to p_strDestEmlPath: sender, recipients, dates,
        /// subject, the plain and HTML bodies and every attachment that holds its bytes.
        /// </summary>
        public void convertEmailItemToEml(ref Mail p_objMail, string p_strDestEmlPath, string p_strTempFolderPath)
        {
            MimeMessage l_objMessage = new MimeMessage();
            // A From header is added when either part is present; the missing part becomes an
            // empty string, because MailboxAddress is always given both.
            if (!string.IsNullOrEmpty(p_objMail.SenderEmailAddress) || !string.IsNullOrEmpty(p_objMail.SenderName))
                l_objMessage.From.Add(new MailboxAddress(p_objMail.SenderName ?? string.Empty, p_objMail.SenderEmailAddress ?? string.Empty));
            // addAddresses adds nothing for null or empty strings, so unset recipient fields
            // produce no entries.
            addAddresses(l_objMessage.To, p_objMail.To);
            addAddresses(l_objMessage.Cc, p_objMail.CC);
            addAddresses(l_objMessage.Bcc, p_objMail.BCC);
            l_objMessage.Subject = p_objMail.Subject ?? string.Empty;
            // DateTime.MinValue marks an unset date, so the mail's SentOn is then not copied. A
            // DateTime of Unspecified kind converts to DateTimeOffset as local time, which matches
            // the LocalDateTime that mapMessage reads.
            if (p_objMail.SentOn != DateTime.MinValue)
                l_objMessage.Date = p_objMail.SentOn;
            if (!string.IsNullOrEmpty(p_objMail.InternetMessageID))
                l_objMessage.MessageId = p_objMail.InternetMessageID.Trim().Trim('<', '>');

            BodyBuilder l_objBody = new BodyBuilder();
            // BodyBuilder builds the body from whatever is set: text and HTML together become
            // multipart/alternative, attachments wrap that in multipart/mixed, and a null body is
            // left out.
            l_objBody.TextBody = p_objMail.Body;
            l_objBody.HtmlBody = p_objMail.HTMLBody;
            if (p_objMail.Attachments != null)
            {
                // Attachments is an ArrayList of object, so every item is type-checked. Items that
                // are not Attachment are skipped, and so are attachments without bytes in AsArray,
                // such as one known only by its path.
                foreach (object l_objItem in p_objMail.Attachments)
                {
                    Attachment l_objAttachment = l_objItem as Attachment;
                    if (l_objAttachment == null || l_objAttachment.AsArray == null)
                        continue;
                    // A missing name falls back to "attachment"; BodyBuilder takes the MIME type
                    // from the file name's extension.
                    string l_strName = string.IsNullOrEmpty(l_objAttachment.FileName) ? "attachment" : l_objAttachment.FileName;
                    l_objBody.Attachments.Add(l_strName, l_objAttachment.AsArray);
                }
            }
            l_objMessage.Body = l_objBody.ToMessageBody();
            l_objMessage.WriteTo(p_strDestEmlPath);
        }

        /// <summary>
        /// Writes the text of p_objAppointment's recurrence (a Recurrence in RecurrenceObject) into
        /// RecurrenceString, for example "Every 2 week(s) on Monday, Thursday, effective 03/04/2024
        /// until 05/30/2024". Leaves it unchanged when there is no recurrence.
        /// </summary>
        public void SetRecurrenceString(ref AppointmentItem p_objAppointment)
        {
            // RecurrenceObject is typed object. A null value or anything other than a Recurrence
            // ends the call and leaves RecurrenceString unchanged.
            Recurrence l_objRecurrence = p_objAppointment.RecurrenceObject as Recurrence;
            if (l_objRecurrence == null)
                return;

            StringBuilder l_strText = new StringBuilder();
            // Weekly, Monthly and Yearly are each assigned to this variable, so each converts to
            // Daily. That lets the end clause after the switch read EndAfter, EndBy and Occurrence
            // the same way for every kind of pattern.
            Daily l_objPattern = null;
            // A RecurrencePattern value not handled here leaves the text empty, which ends the
            // call below.
            switch (l_objRecurrence.RecurrencePattern)
            {
                case RecType.Daily:
                    l_objPattern = l_objRecurrence.DailyRecurrence;
                    if (l_objPattern != null)
                        l_strText.Append("Every " + l_objPattern.Interval + " day(s)");
                    break;
                case RecType.Weekly:
                    Weekly l_objWeekly = l_objRecurrence.WeeklyRecurrence;
                    l_objPattern = l_objWeekly;
                    if (l_objWeekly != null)
                        l_strText.Append("Every " + l_objWeekly.Interval + " week(s) on " + getDayNames(l_objWeekly.WeekDays));
                    break;
                case RecType.Monthly:
                    Monthly l_objMonthly = l_objRecurrence.MonthlyRecurrence;
                    l_objPattern = l_objMonthly;
                    if (l_objMonthly == null)
                        break;
                    // RecSubType.Yearly selects the relative form built from RepeatforUnit and
                    // Week_Day. Any other subtype gives the fixed-day form: DayOfMonth 15 with
                    // Interval 3 gives "Day 15 of every 3 month(s)".
                    if (l_objMonthly.RecSubType == RecSubType.Yearly)
                        l_strText.Append("The " + l_objMonthly.RepeatforUnit + " " + l_objMonthly.Week_Day + " of every " + l_objMonthly.Interval + " month(s)");
                    else
                        l_strText.Append("Day " + l_objMonthly.DayOfMonth + " of every " + l_objMonthly.Interval + " month(s)");
                    break;
                case RecType.Yearly:
                    Yearly l_objYearly = l_objRecurrence.YearlyRecurrence;
                    l_objPattern = l_objYearly;
                    if (l_objYearly == null)
                        break;
                    // This uses the same subtype test as the monthly case. RecSubType.Yearly gives
                    // the form built from WeekEnum, WeekDaysEnum and MonthOfYearEnum as they
                    // print. Any other subtype gives the month followed by DayOfMonth.
                    if (l_objYearly.RecSubType == RecSubType.Yearly)
                        l_strText.Append("Every year on the " + l_objYearly.WeekEnum + " " + l_objYearly.WeekDaysEnum + " of " + l_objYearly.MonthOfYearEnum);
                    else
                        l_strText.Append("Every year on " + l_objYearly.MonthOfYearEnum + " " + l_objYearly.DayOfMonth);
                    break;
            }
            // Empty text means either an unhandled kind or a null pattern object. Returning here
            // is also what keeps l_objPattern non-null when EndAfter is read below.
            if (l_strText.Length == 0)
                return;

            // MinValue marks an unset start date, so the "effective" clause is left out. The "/"
            // in the format is the culture's date separator, so 4 March 2024 prints as 03/04/2024
            // only under cultures that use "/".
            if (l_objRecurrence.RecurrenceStartDate != DateTime.MinValue)
                l_strText.Append(", effective " + l_objRecurrence.RecurrenceStartDate.ToString("MM/dd/yyyy"));
            // EndAfter takes precedence over EndBy: an Occurrence of 10 gives ", for 10
            // occurrence(s)". EndBy also needs a set end date, and with neither flag no end clause
            // is written.
            if (l_objPattern.EndAfter)
                l_strText.Append(", for " + l_objPattern.Occurrence + " occurrence(s)");
            else if (l_objPattern.EndBy && l_objRecurrence.RecurrenceEndDate != DateTime.MinValue)
                l_strText.Append(" until " + l_objRecurrence.RecurrenceEndDate.ToString("MM/dd/yyyy"));
            p_objAppointment.RecurrenceString = l_strText.ToString();
        }

        /// <summary>Turns day numbers joined by ';' (0 = Sunday) into day names joined by ", ".</summary>
        private static string getDayNames(string p_strDayNumbers)
        {
            // Entries that are not whole numbers from 0 to 6 are dropped, and null input counts as
            // empty. For example, "1; 4;9;x" gives "Monday, Thursday", and empty input gives an
            // empty string. Names are enum names, so they are English whatever the culture.
            List<string> l_lstNames = new List<string>();
            foreach (string l_strNumber in (p_strDayNumbers ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int l_iDay;
                if (int.TryParse(l_strNumber.Trim(), out l_iDay) && l_iDay >= 0 && l_iDay < 7)
                    l_lstNames.Add(((DayOfWeek)l_iDay).ToString());
            }
            return string.Join(", ", l_lstNames.ToArray());
        }

        /// <summary>
        /// Builds a Mail from a parsed message and calls itself for each attached message, so the
        /// nesting follows the message's own depth. It never sets the id, path or size; the caller
        /// fills those for the top-level mail.
        /// </summary>
        private static Mail mapMessage(MimeMessage p_objMessage)
        {
            Mail l_objMail = new Mail();
            l_objMail.m_objIPMClassType = IPMClassType.Email;
            l_objMail.Subject = p_objMessage.Subject ?? string.Empty;
            MailboxAddress l_objFrom = null;
            // Only the first mailbox in From is used. With no From, SenderName and
            // SenderEmailAddress stay null.
            foreach (MailboxAddress l_objMailbox in p_objMessage.From.Mailboxes)
            {
                l_objFrom = l_objMailbox;
                break;
            }
            if (l_objFrom != null)
            {
                // When the mailbox has no display name, its address stands in as the sender name.
                l_objMail.SenderName = string.IsNullOrEmpty(l_objFrom.Name) ? l_objFrom.Address : l_objFrom.Name;
                l_objMail.SenderEmailAddress = l_objFrom.Address;
            }
            l_objMail.To = joinAddresses(p_objMessage.To);
            l_objMail.CC = joinAddresses(p_objMessage.Cc);
            l_objMail.BCC = joinAddresses(p_objMessage.Bcc);
            // LocalDateTime converts the header's offset to this machine's time zone, so the
            // stored SentOn depends on where the code runs.
            l_objMail.SentOn = p_objMessage.Date.LocalDateTime;
            l_objMail.InternetMessageID = p_objMessage.MessageId;
            // The message's own headers come first, then the body part's MIME headers. Each header
            // is written as its ToString prints it, followed by CRLF.
            l_objMail.TransportMessageHeader = string.Concat(p_objMessage.Headers.Concat(p_objMessage.Body.Headers).Select(h => h + "\r\n"));
            l_objMail.Body = p_objMessage.TextBody;
            l_objMail.HTMLBody = p_objMessage.HtmlBody;
            // HTML is chosen whenever an HTML body exists, even when a text body exists too.
            // ByteArrHtmlBody then holds the UTF-8 bytes of the HTML body.
            l_objMail.BodyFormat = string.IsNullOrEmpty(l_objMail.HTMLBody) ? BodyFormat.Plain : BodyFormat.HTML;
            if (l_objMail.HTMLBody != null)
                l_objMail.ByteArrHtmlBody = Encoding.UTF8.GetBytes(l_objMail.HTMLBody);

            // MimeKit's Attachments lists only the parts whose disposition marks them as
            // attachments, so inline parts without that marking are not copied.
            foreach (MimeEntity l_objEntity in p_objMessage.Attachments)
            {
                Attachment l_objAttachment = new Attachment();
                using (MemoryStream l_objStream = new MemoryStream())
                {
                    MessagePart l_objMessagePart = l_objEntity as MessagePart;
                    MimePart l_objPart = l_objEntity as MimePart;
                    // An attached message is kept twice: its raw bytes go into AsArray, and a
                    // recursive mapping goes into EmbeddedMessage.
                    if (l_objMessagePart != null)
                    {
                        l_objMessagePart.Message.WriteTo(l_objStream);
                        l_objAttachment.IsEmbeded = true;
                        l_objAttachment.EmbeddedMessage = mapMessage(l_objMessagePart.Message);
                        // The name comes from the disposition's filename, else from the inner
                        // subject plus ".eml", else it is "message.eml". For example, subject
                        // "Report" gives "Report.eml".
                        l_objAttachment.FileName = (l_objMessagePart.ContentDisposition != null ? l_objMessagePart.ContentDisposition.FileName : null)
                            ?? (l_objMessagePart.Message.Subject ?? "message") + ".eml";
                    }
                    else if (l_objPart != null && l_objPart.Content != null)
                    {
                        l_objPart.Content.DecodeTo(l_objStream);
                        l_objAttachment.FileName = l_objPart.FileName;
                    }
                    // This runs for every entity, so a part that is neither kind, or has no
                    // content, ends with an empty array instead of null. FileSize below relies on
                    // that.
                    l_objAttachment.AsArray = l_objStream.ToArray();
                }
                l_objAttachment.DisplayName = l_objAttachment.FileName;
                // Extension keeps the leading dot ("a.pdf" gives ".pdf"); an attachment without a
                // name gets an empty string.
                l_objAttachment.Extension = string.IsNullOrEmpty(l_objAttachment.FileName) ? string.Empty : Path.GetExtension(l_objAttachment.FileName);
                l_objAttachment.ContentID = l_objEntity.ContentId;
                l_objAttachment.FileSize = l_objAttachment.AsArray.Length;
                // Mail creates its Attachments list itself, so Add needs no null check here.
                l_objMail.Attachments.Add(l_objAttachment);
            }
            return l_objMail;
        }

        /// <summary>
        /// Writes each mailbox as Name&lt;Address&gt;, joined by ";" with no space. A mailbox
        /// without a name gives just "&lt;Address&gt;", and an empty list gives an empty string.
        /// </summary>
        private static string joinAddresses(InternetAddressList p_objList)
        {
            List<string> l_lstAddresses = new List<string>();
            foreach (MailboxAddress l_objMailbox in p_objList.Mailboxes)
                l_lstAddresses.Add(l_objMailbox.Name + "<" + l_objMailbox.Address + ">");
            return string.Join(";", l_lstAddresses.ToArray());
        }

        /// <summary>Adds the addresses of a reader's list ("name&lt;address&gt;" or plain addresses, joined by ';' or ',').</summary>
        private static void addAddresses(InternetAddressList p_objList, string p_strAddresses)
        {
            // Each entry is split on ";" or "," and trimmed, and blank entries are skipped. The
            // last "<" with a ">" after it separates the name from the address, and quotes around
            // the name are dropped. An entry without such a pair becomes an address with an empty
            // name.
            if (string.IsNullOrEmpty(p_strAddresses))
                return;
            foreach (string l_strEntry in p_strAddresses.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string l_strText = l_strEntry.Trim();
                if (l_strText.Length == 0)
                    continue;
                int l_iOpen = l_strText.LastIndexOf('<');
                int l_iClose = l_strText.LastIndexOf('>');
                if (l_iOpen >= 0 && l_iClose > l_iOpen)
                    p_objList.Add(new MailboxAddress(l_strText.Substring(0, l_iOpen).Trim().Trim('"'), l_strText.Substring(l_iOpen + 1, l_iClose - l_iOpen - 1).Trim()));
                else
                    p_objList.Add(new MailboxAddress(string.Empty, l_strText));
            }
        }
    }
}
