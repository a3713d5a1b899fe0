/*
 * Asks the OLK factory for a reader on a store path, using a key the caller gives. It attaches a
 * printing handler to every reader event: mailboxes, folders, mails, attachments, progress,
 * calendar items, contacts, lists, journals, notes and tasks. It then runs one scan whose type and
 * mode come from the third and fourth arguments. Exit codes are 2 on a wrong argument count, 1
 * when the factory returns no reader or Scan returns false, and 0 otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OLKFileReader;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;

namespace Host
{
    static partial class Program
    {
        /// <summary>
        /// olk &lt;store folder or file&gt; &lt;dest folder&gt; &lt;quick|advance&gt; &lt;normal|eml&gt; &lt;reader key&gt;:
        /// asks the OLK factory for a reader with the key given, prints every event of its scan.
        /// </summary>
        static int Olk(string[] args)
        {
            // Exactly five arguments are required; four or six both print usage.
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: Host olk <store folder or file> <dest folder> <quick|advance> <normal|eml> <reader key>");
                return 2;
            }
            // The factory logs why it gives no reader (a refused key, a missing path); show that log.
            log4net.Config.BasicConfigurator.Configure();
            CreateParam param = new CreateParam { m_strSourcePath = args[0], m_strDestinationPath = args[1] };
            // A null reader means the factory refused; it is checked before any event is wired or
            // GetType is called on it.
            IReader2 reader = new OLKFileReaderFactory().CreateInstance(param, args[4]);
            if (reader == null)
            {
                Console.WriteLine("no reader: the factory refused (wrong key, missing path or no .olk14/.olk15 file)");
                return 1;
            }
            Console.WriteLine("reader: " + reader.GetType().Name + " (sub-type " + reader.GetReaderSubType() + ", id " + reader.GetReaderGuid() + ")");

            reader.eGetMailbox += (id, name) => Console.WriteLine("mailbox: " + name + " [" + id + "]");
            // The folder id prints as empty when m_objFolderID is null.
            reader.eGetFolder += f => Console.WriteLine("folder: " + f.m_folderPath + " name=" + f.m_strFolderName + " type=" + f.m_FolderType
                + " id=" + (f.m_objFolderID == null ? "" : f.m_objFolderID.m_strFolderID) + " parent=" + f.m_strParentFolderID);
            reader.eGetMail += m => Console.WriteLine("mail: subject=" + m.Subject + " from=" + m.SenderName + "<" + m.SenderEmailAddress + ">"
                + " to=" + m.To + " cc=" + m.CC + " bcc=" + m.BCC + " sent=" + m.SentOn + " received=" + m.ReceivedDateTime
                + " categories=" + m.Categories + " attachments=[" + Names(m.Attachments) + "] folder=" + m.FolderPath + " eml=" + m.m_strEMLFilePath);
            reader.eGetAttachment += a => Console.WriteLine("attachment: " + a.FileName + " (" + a.FileSize + " bytes)");
            reader.eGetPercentage += p => Console.WriteLine("progress: " + p + "%");
            reader.eFolderItemsCompletion += f => Console.WriteLine("folder done: " + f.m_folderPath + " items=" + f.FolderItemCount);
            reader.eventCalendarFound += e => Console.WriteLine("event: subject=" + e.Subject + " start=" + e.Start + " end=" + e.End
                + " timezone=" + (e.StartTimeZone ?? e.TimeZone) + " location=" + e.Location + " organizer=" + e.Organizer + " sender=" + e.SenderName
                + " required=" + e.RequiredAttendees + " optional=" + e.OptionalAttendees + " busy=" + e.BusyStatus + " body=" + e.Body
                + " recurrence=" + e.RecurrenceString + " categories=" + e.Categories + " attachments=[" + Names(e.Attachments) + "] folder=" + e.FolderPath);
            // The three addresses are joined with ';' and a null one leaves an empty slot, so a
            // contact with one address prints "a@x;;".
            reader.eventContactFound += c => Console.WriteLine("contact: name=" + c.FullName + " e-mails=" + string.Join(";", new[] { c.Email1Address, c.Email2Address, c.Email3Address })
                + " photo=" + PhotoSize(c.Attachments) + " bytes categories=" + c.Categories + " folder=" + c.FolderPath);
            reader.eventDistListFound += d => Console.WriteLine("distribution list: " + d);
            reader.eventJournalFound += j => Console.WriteLine("journal: " + j);
            // Body and HTMLBody are printed back to back with no separator.
            reader.eventNoteFound += n => Console.WriteLine("note: subject=" + n.Subject + " body=" + n.Body + n.HTMLBody + " created=" + n.CreationTime
                + " modified=" + n.LastModificationTime + " categories=" + n.Categories + " folder=" + n.FolderPath);
            reader.eventTaskFound += t => Console.WriteLine("task: subject=" + t.Subject + " body=" + t.Body + t.HTMLBody + " done=" + t.Complete + " start=" + t.StartDate + " due=" + t.DueDate
                + " status=" + t.Status + " complete=" + t.PercentComplete + "% priority=" + t.Priority + " categories=" + t.Categories + " folder=" + t.FolderPath);

            // Any third argument other than quick, in any case, picks ADVANCE_SCAN, and any fourth
            // other than eml picks Normal, so a mistyped word still runs a scan.
            ScanParams scan = new ScanParams
            {
                m_objScanType = args[2].Equals("quick", StringComparison.OrdinalIgnoreCase) ? ScanType.QUICK_SCAN : ScanType.ADVANCE_SCAN,
                m_objMode = args[3].Equals("eml", StringComparison.OrdinalIgnoreCase) ? Mode.GenerateEml : Mode.Normal
            };
            bool done = reader.Scan(scan);
            Console.WriteLine("scan returned " + done);
            return done ? 0 : 1;
        }

        /// <summary>
        /// Lists the file name of each Attachment in the ArrayList and skips other objects; an
        /// attachment holding a message also shows that message's subject, e.g. "a.txt, fwd.msg
        /// (message: Hi)". A null list gives an empty string.
        /// </summary>
        static string Names(ArrayList attachments)
        {
            List<string> names = new List<string>();
            if (attachments != null)
                foreach (object o in attachments)
                    if (o is Attachment a)
                        names.Add(a.FileName + (a.EmbeddedMessage != null ? " (message: " + a.EmbeddedMessage.Subject + ")" : ""));
            return string.Join(", ", names);
        }

        /// <summary>
        /// Returns the byte length of the first attachment that is flagged as a contact photo and
        /// has data; returns 0 when there is none or the list is null, and later photos are
        /// ignored.
        /// </summary>
        static int PhotoSize(ArrayList attachments)
        {
            if (attachments != null)
                foreach (object o in attachments)
                    if (o is Attachment a && a.AttachmentContactPhoto && a.AsArray != null)
                        return a.AsArray.Length;
            return 0;
        }
    }
}
