using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using OLKFileReader;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One .olk15 record file: 40 ignored bytes, the descriptor count at 0x28, 8 bytes, descriptors
    /// [id][2 bytes][type][Int32 size], then the values in the same order.
    /// </summary>
    sealed class Olk15Record
    {
        readonly MemoryStream m_objDescriptors = new MemoryStream();
        readonly MemoryStream m_objValues = new MemoryStream();
        int m_iCount;

        public Olk15Record Add(int p_iType, int p_iId, byte[] p_btValue)
        {
            m_objDescriptors.Write(new byte[] { (byte)p_iId, 0, 0, (byte)p_iType }, 0, 4);
            m_objDescriptors.Write(BitConverter.GetBytes(p_btValue.Length), 0, 4);
            m_objValues.Write(p_btValue, 0, p_btValue.Length);
            m_iCount++;
            return this;
        }
        public Olk15Record Int(int p_iId, int p_iValue) { return Add(0x03, p_iId, BitConverter.GetBytes(p_iValue)); }
        public Olk15Record Short(int p_iId, short p_iValue) { return Add(0x02, p_iId, BitConverter.GetBytes(p_iValue)); }
        public Olk15Record Text(int p_iId, string p_strValue) { return Add(0x1F, p_iId, Encoding.Unicode.GetBytes(p_strValue)); }
        public Olk15Record Ascii(int p_iId, string p_strValue) { return Add(0x1E, p_iId, Encoding.ASCII.GetBytes(p_strValue)); }
        public Olk15Record Bool(int p_iId, byte p_btValue) { return Add(0x0B, p_iId, new byte[] { p_btValue }); }
        public Olk15Record Blob(int p_iId, byte[] p_btValue) { return Add(0x0D, p_iId, p_btValue); }
        public Olk15Record Date(int p_iId, DateTime p_dtValue)
        {
            return Add(0x4D, p_iId, BitConverter.GetBytes((p_dtValue - new DateTime(2001, 1, 1)).TotalSeconds));
        }
        /// <summary>Minutes since 1601-01-01, the event start/end form.</summary>
        public Olk15Record Minutes(int p_iId, DateTime p_dtValue)
        {
            return Int(p_iId, (int)(uint)(p_dtValue - new DateTime(1601, 1, 1)).TotalMinutes);
        }

        /// <summary>A sub-record as the event's time zone and recurrence use: Int32 count, p_iGap bytes, descriptors, values.</summary>
        public byte[] SubRecord(int p_iGap)
        {
            return Join(BitConverter.GetBytes(m_iCount), new byte[p_iGap], m_objDescriptors.ToArray(), m_objValues.ToArray());
        }
        /// <summary>One entry of a people list: UInt16 count, 10 bytes, descriptors, values.</summary>
        public byte[] Entry()
        {
            return Join(BitConverter.GetBytes((ushort)m_iCount), new byte[10], m_objDescriptors.ToArray(), m_objValues.ToArray());
        }
        public void Save(string p_strPath)
        {
            byte[] l_btHeader = new byte[0x28];
            Olk16Store.Write(p_strPath, Join(l_btHeader, BitConverter.GetBytes(m_iCount), new byte[8], m_objDescriptors.ToArray(), m_objValues.ToArray()));
        }

        public static byte[] Join(params byte[][] p_arrParts)
        {
            return p_arrParts.SelectMany(b => b).ToArray();
        }
    }

    /// <summary>
    /// Writes a small .olk15 store: folders Inbox/Work, Calendar, Contacts; a category; two mails
    /// (one in Work with an attachment and a message source, one whose folder is unknown); an
    /// event with time zone, weekly recurrence, an attendee and an attachment; a contact with a
    /// photo; a note; a task.
    /// </summary>
    static class Olk16Store
    {
        public const string Key = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";
        public static readonly DateTime Sent = new DateTime(2024, 3, 1, 8, 30, 0);
        public static readonly DateTime EventStart = new DateTime(2024, 3, 4, 9, 0, 0);
        public static readonly byte[] Photo = Encoding.ASCII.GetBytes("\x89PNG photo bytes");

        public static void Write(string p_strPath, byte[] p_btData)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(p_strPath));
            File.WriteAllBytes(p_strPath, p_btData);
        }

        /// <summary>16 bytes whose first byte is the numbered sub-folder the file lies in.</summary>
        static byte[] Guid(byte p_btLast)
        {
            byte[] l_btGuid = new byte[16];
            l_btGuid[0] = 1;
            l_btGuid[15] = p_btLast;
            return l_btGuid;
        }
        static string FileName(byte[] p_btGuid, string p_strExt)
        {
            return BitConverter.ToString(p_btGuid).Replace("-", "").Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-") + p_strExt;
        }
        /// <summary>Reference of a side file: 4 bytes whose last is the sub-folder, then the 16-byte name.</summary>
        static byte[] Reference(byte[] p_btGuid)
        {
            return Olk15Record.Join(new byte[4], p_btGuid);
        }

        /// <summary>A mail people list: Int32 count, 1 byte, then Int16 size and entry for each person.</summary>
        public static byte[] People(params string[] p_arrNameAddress)
        {
            List<byte[]> l_lstParts = new List<byte[]> { BitConverter.GetBytes(p_arrNameAddress.Length / 2), new byte[1] };
            for (int i = 0; i < p_arrNameAddress.Length; i += 2)
            {
                byte[] l_btEntry = new Olk15Record().Ascii(1, p_arrNameAddress[i + 1]).Text(1, p_arrNameAddress[i]).Entry();
                l_lstParts.Add(BitConverter.GetBytes((short)l_btEntry.Length));
                l_lstParts.Add(l_btEntry);
            }
            return Olk15Record.Join(l_lstParts.ToArray());
        }

        static byte[] Attachments(string p_strName, byte[] p_btGuid)
        {
            byte[] l_btName = Encoding.Unicode.GetBytes(p_strName);
            byte[] l_btRef = Reference(p_btGuid);
            byte[] l_btEntry = Olk15Record.Join(BitConverter.GetBytes(2), new byte[6],
                new byte[] { 0, 0, 0x01, 0, 0, 0x1F }, BitConverter.GetBytes((short)l_btName.Length),
                new byte[] { 0, 0, 0x2C, 0, 0, 0x14 }, BitConverter.GetBytes((short)l_btRef.Length),
                new byte[2], l_btName, l_btRef);
            return Olk15Record.Join(BitConverter.GetBytes(1), BitConverter.GetBytes((ushort)l_btEntry.Length), l_btEntry);
        }

        /// <summary>The one-attachment form of a .olk15CalAttachment file, laid out where the reader looks for name and body.</summary>
        static byte[] CalendarAttachment(string p_strName, string p_strText)
        {
            string l_strName = Convert.ToBase64String(Encoding.UTF8.GetBytes(p_strName));
            string l_strText = "content-type: text/plain; name=\"" + l_strName + "\";" + new string(' ', 10) + "\r\ncontent-transfer-encoding: base64\r\n"
                + "content-disposition: attachment; filename=\"         " + l_strName + "\"\r\n\r\n"
                + Convert.ToBase64String(Encoding.UTF8.GetBytes(p_strText)) + "\r\n";
            return Encoding.ASCII.GetBytes(l_strText);
        }

        public static string Create(string p_strParent)
        {
            string root = Path.Combine(p_strParent, "Main Profile");
            Func<string, string> at = p => Path.Combine(new[] { root }.Concat(p.Split('/')).ToArray());
            // folders: 03/00 id, 03/52 parent, 03/01 type, 1F/01 name
            new Olk15Record().Int(0, 100).Int(0x52, -2).Int(1, 2).Text(1, "Inbox").Save(at("Folders/1/100.olk15Folder"));
            new Olk15Record().Int(0, 101).Int(0x52, 100).Int(1, 2).Text(1, "Work").Save(at("Folders/1/101.olk15Folder"));
            new Olk15Record().Int(0, 102).Int(0x52, -2).Int(1, 1).Text(1, "Calendar").Save(at("Folders/1/102.olk15Folder"));
            new Olk15Record().Int(0, 103).Int(0x52, -2).Int(1, 5).Text(1, "Contacts").Save(at("Folders/1/103.olk15Folder"));
            new Olk15Record().Int(0, 7).Text(0x35, "Red").Save(at("Categories/1/7.olk15Category"));

            byte[] source = Guid(1), attachment = Guid(2), calAttachment = Guid(3), image = Guid(4);
            new Olk15Record().Int(0, 1).Int(0x52, 101).Add(0x03, 7, Reference(source))
                .Text(2, "Quarterly report").Text(1, "See attached.").Ascii(4, "<q1@example.org>")
                .Blob(1, People("Ann Smith", "ann@example.org")).Blob(0x0B, People("Bob Brown", "bob@example.org"))
                .Blob(0x0C, People("Carl", "carl@example.org")).Blob(0x21, Attachments("report.txt", attachment))
                .Blob(0x80, BitConverter.GetBytes(7)).Date(1, Sent).Date(2, Sent.AddMinutes(5))
                .Bool(0x7D, 1).Short(0x81, 2).Save(at("Messages/1/1.olk15Message"));
            new Olk15Record().Int(0, 2).Int(0x52, 999).Text(2, "Lost mail").Text(1, "Where am I?")
                .Blob(1, People("Dora", "dora@example.org")).Blob(0x0B, People("Ann Smith", "ann@example.org"))
                .Date(1, Sent).Bool(0x7D, 0).Save(at("Messages/2/2.olk15Message"));
            Write(at("Message Sources/1/" + FileName(source, ".olk15MsgSource")), Olk15Record.Join(new byte[40], Encoding.ASCII.GetBytes(
                "From: Ann Smith <ann@example.org>\r\nTo: Bob Brown <bob@example.org>\r\nCc: Carl <carl@example.org>\r\n"
                + "Subject: Quarterly report\r\nMessage-ID: <q1@example.org>\r\nDate: Fri, 01 Mar 2024 08:30:00 +0000\r\n"
                + "Content-Type: text/plain; charset=utf-8\r\n\r\nSee attached.\r\n")));
            Write(at("Message Attachments/1/" + FileName(attachment, ".olk15MsgAttachment")), Encoding.ASCII.GetBytes(
                "Content-type: text/plain\rContent-transfer-encoding: base64\r\r" + Convert.ToBase64String(Encoding.ASCII.GetBytes("numbers for Q1"))));

            byte[] timeZone = new Olk15Record().Add(0x43, 0x7A, Encoding.ASCII.GetBytes("Europe/Berlin")).SubRecord(8);
            byte[] weekly = new Olk15Record().Short(0, unchecked((short)0x200B)).Int(2, 1).Int(3, 0x2002).Int(4, 5).Int(7, 0x0A)
                .Minutes(15, EventStart.Date).SubRecord(8);
            byte[] attendee = new Olk15Record().Int(1, 0).Ascii(1, "bob@example.org").Text(1, "Bob Brown").Entry();
            new Olk15Record().Int(0, 11).Int(0x52, 102).Text(2, "Team meeting").Text(1, "Weekly sync").Text(4, "Room 1")
                .Ascii(1, "ann@example.org").Minutes(0x17, EventStart).Minutes(0x18, EventStart.AddHours(1)).Int(0x13, 0).Int(0x14, 60).Bool(3, 1)
                .Blob(9, timeZone).Blob(2, weekly).Int(0x1D, 0).Blob(0x80, BitConverter.GetBytes(7))
                .Blob(0x0B, Olk15Record.Join(BitConverter.GetBytes(1), BitConverter.GetBytes((short)attendee.Length), attendee))
                .Blob(0x82, Reference(calAttachment)).Save(at("Events/1/11.olk15Event"));
            Write(at("Calendar Attachments/1/" + FileName(calAttachment, ".olk15CalAttachment")), CalendarAttachment("agenda.txt", "1. budget"));

            new Olk15Record().Int(0, 21).Int(0x52, 103).Text(1, "Bob").Text(2, "Brown").Text(20, "Acme").Text(16, "bob@home.example").Text(17, "bob@acme.example")
                .Add(0x03, 232, Reference(image)).Save(at("Contacts/1/21.olk15Contact"));
            Write(at("Images/1/" + FileName(image, ".olk15Image")), Olk15Record.Join(new byte[40], Photo));

            new Olk15Record().Int(0, 31).Int(0x52, 100).Text(0x37, "Shopping").Text(0x38, "<p>milk</p>")
                .Blob(0x80, BitConverter.GetBytes(7)).Date(0x31, Sent).Date(4, Sent.AddDays(1)).Save(at("Notes/1/31.olk15Note"));
            new Olk15Record().Int(0, 41).Int(82, 100).Text(1, "File taxes").Text(11, "<p>before April</p>")
                .Blob(128, BitConverter.GetBytes(7)).Date(9, Sent).Date(11, Sent.AddDays(30)).Short(0x81, 2)
                .Bool(8, 1).Save(at("Tasks/1/41.olk15Task"));
            return root;
        }
    }

    /// <summary>What one scan raised, collected from the reader's events.</summary>
    sealed class Olk16Scan
    {
        public readonly List<string> Mailboxes = new List<string>();
        public readonly List<Folder> Folders = new List<Folder>();
        public readonly List<Mail> Mails = new List<Mail>();
        public readonly List<AppointmentItem> Events = new List<AppointmentItem>();
        public readonly List<ContactItem> Contacts = new List<ContactItem>();
        public readonly List<NoteItem> Notes = new List<NoteItem>();
        public readonly List<TaskItem> Tasks = new List<TaskItem>();
        public readonly List<short> Progress = new List<short>();
        public IReader2 Reader;
        public bool Result;

        /// <summary>Creates the reader through the factory as the host does and scans.</summary>
        public Olk16Scan(string p_strSource, string p_strDest, ScanType p_objType, Mode p_objMode)
        {
            Directory.CreateDirectory(p_strDest);
            Reader = new OLKFileReaderFactory().CreateInstance(new CreateParam { m_strSourcePath = p_strSource, m_strDestinationPath = p_strDest }, Olk16Store.Key);
            Reader.eGetMailbox += (id, name) => Mailboxes.Add(name);
            Reader.eGetFolder += Folders.Add;
            Reader.eGetMail += Mails.Add;
            Reader.eGetPercentage += Progress.Add;
            Reader.eventCalendarFound += Events.Add;
            Reader.eventContactFound += Contacts.Add;
            Reader.eventNoteFound += Notes.Add;
            Reader.eventTaskFound += Tasks.Add;
            Result = Reader.Scan(new ScanParams { m_objScanType = p_objType, m_objMode = p_objMode });
        }
    }

    public class Olk16Tests : IDisposable
    {
        readonly string m_strTemp = Path.Combine(Path.GetTempPath(), "olk16-" + Guid.NewGuid().ToString("N"));
        public void Dispose() { try { Directory.Delete(m_strTemp, true); } catch (IOException) { } }

        Olk16Scan Scan(ScanType p_objType, Mode p_objMode = Mode.Normal)
        {
            return new Olk16Scan(Olk16Store.Create(m_strTemp), Path.Combine(m_strTemp, "out"), p_objType, p_objMode);
        }
    }
}
