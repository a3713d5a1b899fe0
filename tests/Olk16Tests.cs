/*
 * Test fixtures here build a small store of .olk15 record files byte by byte, point the reader at
 * it through its factory, and collect everything it raises. Olk15Record encodes one record; its
 * descriptors and values sit in two buffers that are only joined when the record is saved or
 * nested. Olk16Store.Create uses these records to lay out a whole profile folder with side files
 * that the records reference. Olk16Scan hooks every reader event before it scans. Each test then
 * checks the collected items, or calls the reader again after that first scan.
 */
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
        /// <summary>
        /// Descriptors and values go to separate buffers so that every value can follow all
        /// descriptors in the order they were added, however the calls are chained.
        /// </summary>
        readonly MemoryStream m_objDescriptors = new MemoryStream();
        readonly MemoryStream m_objValues = new MemoryStream();
        /// <summary>
        /// Number of fields added so far. It is written as the record's count when the record is
        /// saved, nested or turned into a list entry.
        /// </summary>
        int m_iCount;

        public Olk15Record Add(int p_iType, int p_iId, byte[] p_btValue)
        {
            // Each descriptor takes 4 bytes: the id cast to one byte, two zero bytes, then the
            // type byte. Ids above 255 keep only their low 8 bits, so 232 and 0x99 still fit.
            m_objDescriptors.Write(new byte[] { (byte)p_iId, 0, 0, (byte)p_iType }, 0, 4);
            // The value length follows the descriptor as an Int32, so 4 bytes of UTF-16 text
            // record a size of 4. A value of any length can be added this way.
            m_objDescriptors.Write(BitConverter.GetBytes(p_btValue.Length), 0, 4);
            m_objValues.Write(p_btValue, 0, p_btValue.Length);
            // The count is only ever incremented, so a record can keep growing after it has been
            // nested or saved.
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
            // The stored value is the double returned by TotalSeconds, measured from the base date
            // in this line. A time one day after that base is written as the 8-byte double
            // 86400.0.
            return Add(0x4D, p_iId, BitConverter.GetBytes((p_dtValue - new DateTime(2001, 1, 1)).TotalSeconds));
        }
        /// <summary>Minutes since 1601-01-01, the event start/end form.</summary>
        public Olk15Record Minutes(int p_iId, DateTime p_dtValue)
        {
            // TotalMinutes is cast through uint before it is stored as an Int32. A time two hours
            // after the base is written as 120.
            return Int(p_iId, (int)(uint)(p_dtValue - new DateTime(1601, 1, 1)).TotalMinutes);
        }

        /// <summary>A sub-record as the event's time zone and recurrence use: Int32 count, p_iGap bytes, descriptors, values.</summary>
        public byte[] SubRecord(int p_iGap)
        {
            // For example, one Int field with a gap of 8 gives 4 + 8 + 8 + 4 = 24 bytes.
            return Join(BitConverter.GetBytes(m_iCount), new byte[p_iGap], m_objDescriptors.ToArray(), m_objValues.ToArray());
        }
        /// <summary>One entry of a people list: UInt16 count, 10 bytes, descriptors, values.</summary>
        public byte[] Entry()
        {
            // The count here is 2 bytes wide, unlike the Int32 count in SubRecord and Save.
            return Join(BitConverter.GetBytes((ushort)m_iCount), new byte[10], m_objDescriptors.ToArray(), m_objValues.ToArray());
        }
        public void Save(string p_strPath)
        {
            // The 40 header bytes are all zero. The count therefore lands at 0x28, the 8 zero
            // bytes follow, and descriptors start at 0x34.
            byte[] l_btHeader = new byte[0x28];
            // A record with one Int field saves as 40 + 4 + 8 + 8 + 4 = 64 bytes.
            Olk16Store.Write(p_strPath, Join(l_btHeader, BitConverter.GetBytes(m_iCount), new byte[8], m_objDescriptors.ToArray(), m_objValues.ToArray()));
        }

        public static byte[] Join(params byte[][] p_arrParts)
        {
            // Joins the parts end to end in argument order, with no lengths or separators added.
            return p_arrParts.SelectMany(b => b).ToArray();
        }
    }

    /// <summary>
    /// Writes a small .olk15 store: folders Inbox/Work, Calendar, Contacts, Notes, Tasks; a
    /// category; two mails (one in Work with an attachment, an invitation and a message source,
    /// one whose folder is unknown, with an invitation only); an event with time zone, weekly
    /// recurrence, an attendee and an attachment; a contact with a photo; a note; a task.
    /// </summary>
    static class Olk16Store
    {
        /// <summary>
        /// Passed to the reader factory when the reader is created. The string is used only as it
        /// stands.
        /// </summary>
        public const string Key = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";
        /// <summary>
        /// Mail, note and task dates in the store are all derived from this value, which is why
        /// assertions can compute their expected values from it.
        /// </summary>
        public static readonly DateTime Sent = new DateTime(2024, 3, 1, 8, 30, 0);
        public static readonly DateTime EventStart = new DateTime(2024, 3, 4, 9, 0, 0);
        public static readonly byte[] Photo = Encoding.ASCII.GetBytes("\x89PNG photo bytes");

        public static void Write(string p_strPath, byte[] p_btData)
        {
            // Creates every missing parent directory, so any nested path can be passed in.
            Directory.CreateDirectory(Path.GetDirectoryName(p_strPath));
            File.WriteAllBytes(p_strPath, p_btData);
        }

        /// <summary>16 bytes whose first byte is the numbered sub-folder the file lies in.</summary>
        static byte[] Guid(byte p_btLast)
        {
            byte[] l_btGuid = new byte[16];
            // Byte 0 is always 1, which is why every side file written by Create lies in a
            // sub-folder named 1.
            l_btGuid[0] = 1;
            // Only the last byte tells the side files apart. For example, Guid(2) is named
            // 01000000-0000-0000-0000-000000000002 by FileName.
            l_btGuid[15] = p_btLast;
            return l_btGuid;
        }
        static string FileName(byte[] p_btGuid, string p_strExt)
        {
            // BitConverter.ToString gives 32 hex digits once the dashes are removed. Each Insert
            // counts positions after the previous insert, so the dashes end up in 8-4-4-4-12
            // groups.
            return BitConverter.ToString(p_btGuid).Replace("-", "").Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-") + p_strExt;
        }
        /// <summary>Reference of a side file: 4 zero bytes, then the 16-byte name; the sub-folder is the name's first byte (mail references read it as the end of a big-endian number at bytes 1-4).</summary>
        static byte[] Reference(byte[] p_btGuid)
        {
            // The result is always 20 bytes. Read big-endian, bytes 1 to 4 are 0, 0, 0 and the
            // name's first byte 1, so the value is 1, matching the sub-folder 1 in the Message
            // Sources path.
            return Olk15Record.Join(new byte[4], p_btGuid);
        }

        /// <summary>A mail people list: Int32 count, 1 byte, then Int16 size and entry for each person.</summary>
        public static byte[] People(params string[] p_arrNameAddress)
        {
            // Arguments are taken in pairs of name and address, so the count is half the argument
            // count. The single zero byte follows the count.
            List<byte[]> l_lstParts = new List<byte[]> { BitConverter.GetBytes(p_arrNameAddress.Length / 2), new byte[1] };
            for (int i = 0; i < p_arrNameAddress.Length; i += 2)
            {
                // The address is added before the name, both under id 1, once as ASCII and once as
                // UTF-16.
                byte[] l_btEntry = new Olk15Record().Ascii(1, p_arrNameAddress[i + 1]).Text(1, p_arrNameAddress[i]).Entry();
                // The Int16 size lets each entry be skipped without reading into it.
                l_lstParts.Add(BitConverter.GetBytes((short)l_btEntry.Length));
                l_lstParts.Add(l_btEntry);
            }
            return Olk15Record.Join(l_lstParts.ToArray());
        }

        /// <summary>A mail attachment list: Int32 count, UInt16 size of each entry, the entries; the first has a name and a file reference, the others a name only.</summary>
        public static byte[] Attachments(string p_strName, byte[] p_btGuid, params string[] p_arrNameOnly)
        {
            byte[] l_btName = Encoding.Unicode.GetBytes(p_strName);
            byte[] l_btRef = Reference(p_btGuid);
            // The first entry has two fields. Its two 6-byte descriptors each end in a type byte
            // and are each followed by an Int16 size. Two zero bytes then separate them from the
            // name and the 20-byte reference.
            List<byte[]> l_lstEntries = new List<byte[]> { Olk15Record.Join(BitConverter.GetBytes(2), new byte[6],
                new byte[] { 0, 0, 0x01, 0, 0, 0x1F }, BitConverter.GetBytes((short)l_btName.Length),
                new byte[] { 0, 0, 0x2C, 0, 0, 0x14 }, BitConverter.GetBytes((short)l_btRef.Length),
                new byte[2], l_btName, l_btRef) };
            // Name-only entries have the same layout but a field count of 1 and no reference
            // descriptor.
            foreach (byte[] l_btOnly in p_arrNameOnly.Select(Encoding.Unicode.GetBytes))
                l_lstEntries.Add(Olk15Record.Join(BitConverter.GetBytes(1), new byte[6],
                    new byte[] { 0, 0, 0x01, 0, 0, 0x1F }, BitConverter.GetBytes((short)l_btOnly.Length), new byte[2], l_btOnly));
            // All UInt16 entry sizes come before the entries themselves, in the same order as the
            // entries.
            return Olk15Record.Join(new[] { BitConverter.GetBytes(l_lstEntries.Count) }
                .Concat(l_lstEntries.Select(e => BitConverter.GetBytes((ushort)e.Length))).Concat(l_lstEntries).ToArray());
        }

        /// <summary>The one-attachment form of a .olk15CalAttachment file, laid out where the reader looks for name and body.</summary>
        static byte[] CalendarAttachment(string p_strName, string p_strText)
        {
            // The file name is stored in Base64 in both header lines, and the fixed runs of spaces
            // keep those lines at the positions the reader uses.
            string l_strName = Convert.ToBase64String(Encoding.UTF8.GetBytes(p_strName));
            string l_strText = "content-type: text/plain; name=\"" + l_strName + "\";" + new string(' ', 10) + "\r\ncontent-transfer-encoding: base64\r\n"
                + "content-disposition: attachment; filename=\"         " + l_strName + "\"\r\n\r\n"
                + Convert.ToBase64String(Encoding.UTF8.GetBytes(p_strText)) + "\r\n";
            // ASCII encoding is enough because everything apart from the header words is Base64.
            return Encoding.ASCII.GetBytes(l_strText);
        }

        public static string Create(string p_strParent)
        {
            // The profile folder name becomes the mailbox name the tests expect.
            string root = Path.Combine(p_strParent, "Main Profile");
            // The path is split on '/' and rebuilt with Path.Combine, so the slash paths below
            // work with either directory separator.
            Func<string, string> at = p => Path.Combine(new[] { root }.Concat(p.Split('/')).ToArray());
            // folders: 03/00 id, 03/52 parent, 03/01 type, 1F/01 name
            new Olk15Record().Int(0, 100).Int(0x52, -2).Int(1, 2).Text(1, "Inbox").Save(at("Folders/1/100.olk15Folder"));
            // Work's parent is 100, which nests it as Inbox\Work. The other folders use parent -2
            // and sit at the top level.
            new Olk15Record().Int(0, 101).Int(0x52, 100).Int(1, 2).Text(1, "Work").Save(at("Folders/1/101.olk15Folder"));
            new Olk15Record().Int(0, 102).Int(0x52, -2).Int(1, 1).Text(1, "Calendar").Save(at("Folders/1/102.olk15Folder"));
            new Olk15Record().Int(0, 103).Int(0x52, -2).Int(1, 5).Text(1, "Contacts").Save(at("Folders/1/103.olk15Folder"));
            new Olk15Record().Int(0, 104).Int(0x52, -2).Int(1, 6).Text(1, "Notes").Save(at("Folders/1/104.olk15Folder"));
            new Olk15Record().Int(0, 105).Int(0x52, -2).Int(1, 7).Text(1, "Tasks").Save(at("Folders/1/105.olk15Folder"));
            // Category 7 is named Red here. Every item below that stores the Int32 7 under id
            // 0x80, or 128, is expected to show Categories "Red".
            new Olk15Record().Int(0, 7).Text(0x35, "Red").Save(at("Categories/1/7.olk15Category"));

            // Each side file is named by FileName from one of these arrays, and the record that
            // uses it holds its Reference.
            byte[] source = Guid(1), attachment = Guid(2), calAttachment = Guid(3), image = Guid(4);
            // The reference to the message source goes in as a 20-byte value under type 0x03 and
            // id 7, not as an Int32.
            new Olk15Record().Int(0, 1).Int(0x52, 101).Add(0x03, 7, Reference(source))
                .Text(2, "Quarterly report").Text(1, "See attached.").Ascii(4, "<q1@example.org>")
                .Blob(1, People("Ann Smith", "ann@example.org")).Blob(0x0B, People("Bob Brown", "bob@example.org"))
                .Blob(0x0C, People("Carl", "carl@example.org")).Blob(0x21, Attachments("report.txt", attachment))
                .Blob(0x80, BitConverter.GetBytes(7)).Date(1, Sent).Date(2, Sent.AddMinutes(5))
                .Bool(0x7D, 1).Short(0x81, 2).Ascii(6, "BEGIN:VCALENDAR\r\nEND:VCALENDAR\r\n").Save(at("Messages/1/1.olk15Message"));
            // Folder 999 has no folder file, so this mail exercises the Recovered Folder path. It
            // also has no source reference, and the tests expect no EML path for it.
            new Olk15Record().Int(0, 2).Int(0x52, 999).Text(2, "Lost mail").Text(1, "Where am I?")
                .Blob(1, People("Dora", "dora@example.org")).Blob(0x0B, People("Ann Smith", "ann@example.org"))
                .Date(1, Sent).Bool(0x7D, 0).Short(0x81, 3).Ascii(6, "BEGIN:VCALENDAR").Save(at("Messages/2/2.olk15Message"));
            // The 40 zero bytes come before the raw MIME text. The headers repeat the record's
            // people and subject so the tests can check the transport header.
            Write(at("Message Sources/1/" + FileName(source, ".olk15MsgSource")), Olk15Record.Join(new byte[40], Encoding.ASCII.GetBytes(
                "From: Ann Smith <ann@example.org>\r\nTo: Bob Brown <bob@example.org>\r\nCc: Carl <carl@example.org>\r\n"
                + "Subject: Quarterly report\r\nMessage-ID: <q1@example.org>\r\nDate: Fri, 01 Mar 2024 08:30:00 +0000\r\n"
                + "Content-Type: text/plain; charset=utf-8\r\n\r\nSee attached.\r\n")));
            // This attachment body uses bare CR line breaks and a Base64 body, and the tests
            // expect it to decode to the plain text.
            Write(at("Message Attachments/1/" + FileName(attachment, ".olk15MsgAttachment")), Encoding.ASCII.GetBytes(
                "Content-type: text/plain\rContent-transfer-encoding: base64\r\r" + Convert.ToBase64String(Encoding.ASCII.GetBytes("numbers for Q1"))));

            // The zone name is stored as ASCII under type 0x43 and id 0x7A. A gap of 8 bytes
            // follows the sub-record count.
            byte[] timeZone = new Olk15Record().Add(0x43, 0x7A, Encoding.ASCII.GetBytes("Europe/Berlin")).SubRecord(8);
            // The recurrence start is added last with Minutes from the event's date at midnight.
            byte[] weekly = new Olk15Record().Short(0, unchecked((short)0x200B)).Int(2, 1).Int(3, 0x2002).Int(4, 5).Int(7, 0x0A)
                .Minutes(15, EventStart.Date).SubRecord(8);
            // The attendee is built as a list entry, then wrapped with an Int32 count and an Int16
            // size to form the 0x0B blob.
            byte[] attendee = new Olk15Record().Int(1, 0).Ascii(1, "bob@example.org").Text(1, "Bob Brown").Entry();
            // Start and end are both written in minutes, one hour apart, and the duration is
            // written separately as 60.
            new Olk15Record().Int(0, 11).Int(0x52, 102).Text(2, "Team meeting").Text(1, "Weekly sync").Text(4, "Room 1")
                .Ascii(1, "ann@example.org").Minutes(0x17, EventStart).Minutes(0x18, EventStart.AddHours(1)).Int(0x13, 0).Int(0x14, 60).Bool(3, 1)
                .Blob(9, timeZone).Blob(2, weekly).Int(0x1D, 0).Blob(0x80, BitConverter.GetBytes(7))
                .Blob(0x0B, Olk15Record.Join(BitConverter.GetBytes(1), BitConverter.GetBytes((short)attendee.Length), attendee))
                .Blob(0x82, Reference(calAttachment)).Save(at("Events/1/11.olk15Event"));
            // The 0x82 reference above points to this file in the Calendar Attachments/1 folder.
            Write(at("Calendar Attachments/1/" + FileName(calAttachment, ".olk15CalAttachment")), CalendarAttachment("agenda.txt", "1. budget"));

            // The photo reference uses id 232 with a 20-byte value. The Images file written below
            // it is what the tests expect as the contact photo.
            new Olk15Record().Int(0, 21).Int(0x52, 103).Text(1, "Bob").Text(2, "Brown").Text(20, "Acme").Text(16, "bob@home.example").Text(17, "bob@acme.example")
                .Add(0x03, 232, Reference(image)).Blob(128, BitConverter.GetBytes(7)).Save(at("Contacts/1/21.olk15Contact"));
            // Like the message source, the image has 40 zero bytes in front of its content.
            Write(at("Images/1/" + FileName(image, ".olk15Image")), Olk15Record.Join(new byte[40], Photo));

            new Olk15Record().Int(0, 31).Int(0x52, 104).Text(0x37, "Shopping").Text(0x38, "<div>milk</div>")
                .Blob(0x80, BitConverter.GetBytes(7)).Date(0x31, Sent).Date(4, Sent.AddDays(1)).Save(at("Notes/1/31.olk15Note"));
            // Ids 82 and 128 are written in decimal but equal 0x52 and 0x80, so this task uses the
            // same parent and category fields as the other records.
            new Olk15Record().Int(0, 41).Int(82, 105).Text(1, "File taxes").Text(11, "<div>before April</div>")
                .Blob(128, BitConverter.GetBytes(7)).Date(9, Sent).Date(11, Sent.AddDays(30)).Short(0x81, 2)
                .Bool(8, 1).Save(at("Tasks/1/41.olk15Task"));
            // Tests scan this root, or files under it, directly.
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
        /// <summary>
        /// Progress values are stored in the order raised, so tests can check their order and their
        /// final value.
        /// </summary>
        public readonly List<short> Progress = new List<short>();
        /// <summary>
        /// Kept so a test can call the same reader again after the constructor's scan.
        /// </summary>
        public IReader2 Reader;
        public bool Result;

        /// <summary>Creates the reader through the factory as the host does and scans.</summary>
        public Olk16Scan(string p_strSource, string p_strDest, ScanType p_objType, Mode p_objMode)
        {
            // The destination must exist before the reader is created, because mode GenerateEml
            // writes files there.
            Directory.CreateDirectory(p_strDest);
            Reader = new OLKFileReaderFactory().CreateInstance(new CreateParam { m_strSourcePath = p_strSource, m_strDestinationPath = p_strDest }, Olk16Store.Key);
            // Only the mailbox name is kept. The id is dropped.
            Reader.eGetMailbox += (id, name) => Mailboxes.Add(name);
            Reader.eGetFolder += Folders.Add;
            Reader.eGetMail += Mails.Add;
            Reader.eGetPercentage += Progress.Add;
            Reader.eventCalendarFound += Events.Add;
            Reader.eventContactFound += Contacts.Add;
            Reader.eventNoteFound += Notes.Add;
            Reader.eventTaskFound += Tasks.Add;
            // Scan runs last so that every handler is attached before the first event fires. The
            // lists are therefore complete when the constructor returns.
            Result = Reader.Scan(new ScanParams { m_objScanType = p_objType, m_objMode = p_objMode });
        }
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own randomly named temp
    /// root, and Dispose removes it afterwards.
    /// </summary>
    public class Olk16Tests : IDisposable
    {
        readonly string m_strTemp = Path.Combine(Path.GetTempPath(), "olk16-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// An IOException during cleanup is ignored, so a directory that cannot be deleted does not
        /// fail the test.
        /// </summary>
        public void Dispose() { try { Directory.Delete(m_strTemp, true); } catch (IOException) { } }

        Olk16Scan Scan(ScanType p_objType, Mode p_objMode = Mode.Normal)
        {
            // Each call writes a fresh store under the test's temp root and sends output to its
            // out sub-folder.
            return new Olk16Scan(Olk16Store.Create(m_strTemp), Path.Combine(m_strTemp, "out"), p_objType, p_objMode);
        }
        /// <summary>
        /// The stored time is treated as UTC and converted to the machine's zone. This matches the
        /// mail and event times the tests compare against.
        /// </summary>
        static DateTime Local(DateTime p_dtUtc) { return DateTime.SpecifyKind(p_dtUtc, DateTimeKind.Utc).ToLocalTime(); }
        static string Text(Attachment p_objAttachment) { return Encoding.UTF8.GetString(p_objAttachment.AsArray); }

        /// <summary>
        /// The same assertions have to hold for both scan types.
        /// </summary>
        [Theory]
        [InlineData(ScanType.ADVANCE_SCAN)]
        [InlineData(ScanType.QUICK_SCAN)]
        public void ScanRaisesMailboxFoldersAndMails(ScanType p_objType)
        {
            Olk16Scan scan = Scan(p_objType);
            Assert.True(scan.Result);
            Assert.Equal(new[] { "Main Profile" }, scan.Mailboxes);
            // Folders are sorted before the comparison, so only the set of paths is checked, not
            // the order in which they were raised. Recovered Folder(1) is there because of mail
            // 2's folder 999.
            Assert.Equal(new[] { @"\Main Profile\Calendar\", @"\Main Profile\Contacts\", @"\Main Profile\Inbox\", @"\Main Profile\Inbox\Work\",
                @"\Main Profile\Notes\", @"\Main Profile\Recovered Folder(1)\", @"\Main Profile\Tasks\" }, scan.Folders.Select(f => f.m_folderPath).OrderBy(f => f));
            Folder work = scan.Folders.Single(f => f.m_strFolderName == "Work");
            Assert.Equal(FolderType.Mail, work.m_FolderType);
            Assert.Equal("101", work.m_objFolderID.m_strFolderID);
            Assert.Equal(FolderType.Calendar, scan.Folders.Single(f => f.m_strFolderName == "Calendar").m_FolderType);

            Mail report = scan.Mails.Single(m => m.Subject == "Quarterly report");
            Assert.Equal("Ann Smith", report.SenderName);
            Assert.Equal("ann@example.org", report.SenderEmailAddress);
            Assert.Contains("bob@example.org", report.To);
            Assert.Contains("carl@example.org", report.CC);
            Assert.Equal("See attached.", report.Body.Trim());
            Assert.Equal("<q1@example.org>", report.InternetMessageID);
            Assert.Equal(Local(Olk16Store.Sent), report.SentOn);
            Assert.Equal(Local(Olk16Store.Sent.AddMinutes(5)), report.ReceivedDateTime);
            Assert.Equal("Red", report.Categories);
            // Short 0x81 holds 2 for this mail and 3 for the lost mail. The assertions map these
            // to High and Normal.
            Assert.Equal(Importance.High, report.Importance);
            // The record stores 1 under Bool 0x7D, and the test expects UnRead to be false.
            Assert.False(report.UnRead);
            Assert.Equal(@"\Main Profile\Inbox\Work\", report.FolderPath);
            Assert.Equal("101", report.m_objMailID.m_objFolderID.m_strFolderID);
            // The file attachment comes first. The invitation built from the ASCII 0x06 text comes
            // after it.
            Assert.Equal(new[] { "report.txt", "Invitation.ics" }, report.Attachments.Cast<Attachment>().Select(a => a.FileName));
            Assert.Equal("numbers for Q1", Text((Attachment)report.Attachments[0]));
            Assert.StartsWith("BEGIN:VCALENDAR", Text((Attachment)report.Attachments[1]));
            Assert.True(File.Exists(report.m_strEMLFilePath));
            Assert.StartsWith("From: Ann Smith <ann@example.org>\r\nTo: ", report.TransportMessageHeader);

            // the mail of an unknown folder comes after its recovered folder
            Mail lost = scan.Mails.Single(m => m.Subject == "Lost mail");
            Assert.Equal(@"\Main Profile\Recovered Folder(1)\", lost.FolderPath);
            Assert.Equal("999", lost.m_objMailID.m_objFolderID.m_strFolderID);
            Assert.Equal("Dora", lost.SenderName);
            Assert.True(lost.UnRead);
            Assert.Null(lost.m_strEMLFilePath);
            Assert.Equal(Importance.Normal, lost.Importance);
            Assert.Equal("Invitation.ics", ((Attachment)Assert.Single(lost.Attachments)).FileName);
            // The invitation's bytes are expected to stay on the mail object and not be written
            // into the output folder.
            Assert.False(File.Exists(Path.Combine(m_strTemp, "out", "Invitation.ics")));
            Assert.Equal(100, scan.Progress.Last());
            // Comparing the list with its sorted copy checks that progress never goes down.
            Assert.Equal(scan.Progress.OrderBy(p => p), scan.Progress);
        }

        [Fact]
        public void EmlModeWritesMailsMimeKitReadsBack()
        {
            Olk16Scan scan = Scan(ScanType.ADVANCE_SCAN, Mode.GenerateEml);
            Assert.Equal(2, scan.Mails.Count);
            foreach (Mail mail in scan.Mails)
            {
                string reader = scan.Reader.GetReaderGuid().ToString();
                // The expected EML file name is the reader's GUID, the folder id and a number,
                // joined by underscores.
                Assert.Matches("^" + reader + "_" + mail.m_objMailID.m_objFolderID.m_strFolderID + @"_\d+\.eml$", Path.GetFileName(mail.m_strEMLFilePath));
                MimeKit.MimeMessage eml = MimeKit.MimeMessage.Load(mail.m_strEMLFilePath);
                Assert.Equal(mail.Subject, eml.Subject);
                Assert.Equal(mail.SenderEmailAddress, eml.From.Mailboxes.Single().Address);
                // Null bodies are compared as empty strings.
                Assert.Equal((mail.Body ?? "").Trim(), eml.TextBody.Trim());
                // Mail 1 is addressed to bob and mail 2 to ann, so checking whether To contains
                // "bob@" picks the expected single recipient.
                Assert.Equal(mail.To.Contains("bob@") ? "bob@example.org" : "ann@example.org", eml.To.Mailboxes.Single().Address);
                // A mail without attachments is compared as an empty list.
                Assert.Equal((mail.Attachments ?? new System.Collections.ArrayList()).Cast<Attachment>().Select(a => a.FileName), eml.Attachments.Select(a => ((MimeKit.MimePart)a).FileName));
            }
            MimeKit.MimePart part = (MimeKit.MimePart)MimeKit.MimeMessage.Load(scan.Mails.Single(m => m.Subject == "Quarterly report").m_strEMLFilePath).Attachments.First();
            using (MemoryStream content = new MemoryStream())
            {
                // DecodeTo undoes the part's transfer encoding, so the assertion sees the original
                // text.
                part.Content.DecodeTo(content);
                Assert.Equal("numbers for Q1", Encoding.UTF8.GetString(content.ToArray()));
            }
        }

        [Fact]
        public void SingleFileAndParentScansFindTheStore()
        {
            string root = Olk16Store.Create(m_strTemp);
            Olk16Scan single = new Olk16Scan(Path.Combine(root, "Messages", "1", "1.olk15Message"), Path.Combine(m_strTemp, "out"), ScanType.QUICK_SCAN, Mode.Normal);
            Assert.True(single.Result);
            Mail mail = Assert.Single(single.Mails);
            // The path starts with the scanned file's name, but the folder ids are still resolved
            // through the store's Folders directory.
            Assert.Equal(@"\1.olk15Message\Inbox\Work\", mail.FolderPath);
            Assert.Equal("Red", mail.Categories);
            Assert.Equal("report.txt", ((Attachment)mail.Attachments[0]).FileName);
            // The scan was started from a mail file, and no note is expected from it.
            Assert.Empty(single.Notes);

            // a file outside a store (no Folders beside its kind folder) is read alone
            string loose = Path.Combine(m_strTemp, "loose", "1", "1.olk15Message");
            // The copy lies in a tree with no Folders directory, so folder 101 cannot be resolved.
            Olk16Store.Write(loose, File.ReadAllBytes(Path.Combine(root, "Messages", "1", "1.olk15Message")));
            Olk16Scan alone = new Olk16Scan(loose, Path.Combine(m_strTemp, "out"), ScanType.QUICK_SCAN, Mode.Normal);
            Assert.True(alone.Result);
            Assert.Equal(@"\1.olk15Message\Recovered Folder(1)\", Assert.Single(alone.Mails).FolderPath);

            Olk16Scan parent = new Olk16Scan(Path.Combine(root, "Tasks", "1", "41.olk15Task"), Path.Combine(m_strTemp, "out"), ScanType.QUICK_SCAN, Mode.Normal);
            // Mails from the single-file scan are cleared, so the count below includes only the
            // parent scan.
            parent.Mails.Clear();
            Assert.True(((OLKReader16)parent.Reader).AdvanceParentScan(new ScanParams()));
            Assert.Equal("Main Profile", parent.Mailboxes.Last());
            Assert.Equal(2, parent.Mails.Count);
            Assert.Single(parent.Notes);
            // Tasks are not cleared: one comes from the single-file scan of the task and one from
            // the parent scan.
            Assert.Equal(2, parent.Tasks.Count);
        }

        [Fact]
        public void RecordParserBranchesAndErrorPaths()
        {
            string root = Olk16Store.Create(m_strTemp);
            // Records 3, 4 and 5 are written into a new Messages/3 sub-folder of the store that
            // was just created.
            string file = Path.Combine(root, "Messages", "3", "3.olk15Message");
            // unknown ids and types are skipped by size; booleans other than id 8 are stored inverted
            new Olk15Record().Int(0, 3).Add(0x48, 0x99, new byte[7]).Int(0x52, 100).Text(2, "Parsed").Add(0x1F, 0x77, new byte[5])
                .Blob(0x0B, Olk16Store.People("Eve", "eve@example.org", "", "frank@example.org")).Bool(9, 0).Date(0x0C, Olk16Store.Sent)
                .Date(0x10, Olk16Store.Sent.AddDays(2)).Short(0x81, 4).Add(0x03, 7, new byte[20]).Save(file);
            // a record cut short keeps what comes before the cut
            new Olk15Record().Int(0, 4).Int(0x52, 100).Text(2, "Truncated subject").Save(file.Replace("3.olk15Message", "4.olk15Message"));
            // Record 4's subject is its last value, 34 bytes of UTF-16. Removing 10 bytes leaves
            // 24 bytes, which is the 12 characters "Truncated su".
            byte[] whole = File.ReadAllBytes(file.Replace("3.olk15Message", "4.olk15Message"));
            File.WriteAllBytes(file.Replace("3.olk15Message", "4.olk15Message"), whole.Take(whole.Length - 10).ToArray());
            // a folder that is its own parent, two that name each other; a mail in the first whose
            // second attachment has no file reference keeps the rest of its mapping
            new Olk15Record().Int(0, 106).Int(0x52, 106).Int(1, 2).Text(1, "Loop").Save(Path.Combine(root, "Folders", "1", "106.olk15Folder"));
            // Folders 107 and 108 name each other as parent, and no mail uses them. They are only
            // expected not to stop the scan.
            new Olk15Record().Int(0, 107).Int(0x52, 108).Int(1, 2).Text(1, "Ping").Save(Path.Combine(root, "Folders", "1", "107.olk15Folder"));
            new Olk15Record().Int(0, 108).Int(0x52, 107).Int(1, 2).Text(1, "Pong").Save(Path.Combine(root, "Folders", "1", "108.olk15Folder"));
            // The mail's folder, 106, is its own parent, and the test expects the path to stop
            // after one level.
            new Olk15Record().Int(0, 5).Int(0x52, 106).Text(2, "Looped").Blob(0x21, Olk16Store.Attachments("a.txt", new byte[16], "b.url"))
                .Ascii(6, "BEGIN:VCALENDAR").Save(file.Replace("3.olk15Message", "5.olk15Message"));

            // The whole root is scanned, so records 3 to 5 are read together with the original
            // store.
            Olk16Scan scan = new Olk16Scan(root, Path.Combine(m_strTemp, "out"), ScanType.ADVANCE_SCAN, Mode.Normal);
            Mail parsed = scan.Mails.Single(m => m.Subject == "Parsed");
            // People with an empty name are joined as the bare address. Named people take the form
            // "name <address>". Entries are separated by ';'.
            Assert.Equal("Eve <eve@example.org>;frank@example.org", parsed.To);
            // Record 3 stores 0 under Bool 9, and ReminderSet is expected to be true, per the
            // comment above the record.
            Assert.True(parsed.ReminderSet);
            Assert.Equal(Local(Olk16Store.Sent), parsed.ReminderTime);
            Assert.Equal(Local(Olk16Store.Sent.AddDays(2)), parsed.LastModificationTime);
            // Short 0x81 value 4 is expected to map to Low.
            Assert.Equal(Importance.Low, parsed.Importance);
            Assert.Equal(OlFlagStatus.olFlagMarked, parsed.FlagStatus);
            Assert.Null(parsed.m_strEMLFilePath);   // its message source file is missing
            Assert.Equal(@"\Main Profile\Inbox\", parsed.FolderPath);
            // The mail is found by its id, because its subject is cut short.
            Assert.Equal("Truncated su", scan.Mails.Single(m => m.m_objMailID.m_strMailID == "4").Subject);
            Mail looped = scan.Mails.Single(m => m.Subject == "Looped");
            Assert.Equal(@"\Main Profile\Loop\", looped.FolderPath);
            Assert.Equal("Invitation.ics", ((Attachment)Assert.Single(looped.Attachments)).FileName);

            // a store that cannot be listed fails the scan
            Directory.Move(root, root + " gone");
            // After the move the root path no longer exists, and the same reader is expected to
            // return false.
            Assert.False(scan.Reader.Scan(new ScanParams { m_objScanType = ScanType.ADVANCE_SCAN }));
        }

        [Fact]
        public void StopProcessEndsTheScanAndResetAllowsTheNext()
        {
            Olk16Scan scan = Scan(ScanType.ADVANCE_SCAN);
            // Mails from the first scan are cleared, so the later checks count only what the next
            // scans raise.
            scan.Mails.Clear();
            Assert.True(scan.Reader.StopProcess());
            // After StopProcess this scan is expected to raise no mails.
            scan.Reader.Scan(new ScanParams { m_objScanType = ScanType.ADVANCE_SCAN });
            Assert.Empty(scan.Mails);
            scan.Reader.Reset();
            // Only after Reset does a scan raise mails again, and both mails are expected.
            scan.Reader.Scan(new ScanParams { m_objScanType = ScanType.QUICK_SCAN });
            Assert.Equal(2, scan.Mails.Count);
        }

        [Fact]
        public void EventRaisedWithTimeZoneRecurrenceAttendeesAndAttachment()
        {
            AppointmentItem meeting = Assert.Single(Scan(ScanType.ADVANCE_SCAN).Events);
            Assert.Equal("Team meeting", meeting.Subject);
            Assert.Equal("Weekly sync", meeting.Body);
            Assert.Equal("Room 1", meeting.Location);
            Assert.Equal("11", meeting.Appointment_ID.strCalendarID);
            Assert.Equal("102", meeting.Appointment_ID.m_objFolderID.m_strFolderID);
            Assert.Equal(@"\Main Profile\Calendar\", meeting.FolderPath);
            // 09:00 in Berlin (UTC+1 in March) is 08:00 UTC
            Assert.Equal(Local(new DateTime(2024, 3, 4, 8, 0, 0)), meeting.Start);
            // End is one hour after start, so it is 09:00 UTC once converted the same way.
            Assert.Equal(Local(new DateTime(2024, 3, 4, 9, 0, 0)), meeting.End);
            Assert.Equal(60, meeting.Duration);
            Assert.False(string.IsNullOrEmpty(meeting.StartTimeZone));
            Assert.Equal("ann@example.org", meeting.Organizer);
            Assert.Equal("ann@example.org", meeting.SenderName);
            // The leading space is part of the expected attendee string.
            Assert.Equal(" Bob Brown <bob@example.org>", meeting.RequiredAttendees);
            Assert.Equal(BusyStatus.Busy, meeting.BusyStatus);
            Assert.Equal("Red", meeting.Categories);
            Assert.True(meeting.IsRecurring);
            Recurrence recurrence = (Recurrence)meeting.RecurrenceObject;
            Assert.Equal(RecType.Weekly, recurrence.RecurrencePattern);
            Assert.Equal("1;3", recurrence.WeeklyRecurrence.WeekDays);
            Assert.Equal(5, recurrence.WeeklyRecurrence.Occurrence);
            Assert.Equal("Every 1 week(s) on Monday, Wednesday, effective 03/04/2024, for 5 occurrence(s)", meeting.RecurrenceString);
            Attachment agenda = (Attachment)Assert.Single(meeting.Attachments);
            Assert.Equal("agenda.txt", agenda.FileName);
            // The Base64 body from CalendarAttachment is expected to come back decoded as UTF-8
            // text.
            Assert.Equal("1. budget", Text(agenda));
        }

        [Fact]
        public void ContactNoteAndTaskRaisedWithTheirFields()
        {
            Olk16Scan scan = Scan(ScanType.QUICK_SCAN);
            ContactItem bob = Assert.Single(scan.Contacts);
            Assert.Equal("Bob Brown", bob.FullName.Trim());
            Assert.Equal("bob@home.example", bob.Email1Address);
            Assert.Equal("bob@acme.example", bob.Email2Address);
            Assert.Equal("Acme", bob.CompanyName);
            Assert.Equal(@"\Main Profile\Contacts\", bob.FolderPath);
            Assert.Equal("Red", bob.Categories);
            Attachment photo = (Attachment)Assert.Single(bob.Attachments);
            // The contact's only attachment is the image from the 232 reference, and it is flagged
            // as the contact photo.
            Assert.True(photo.AttachmentContactPhoto);
            Assert.Equal(Olk16Store.Photo, photo.AsArray);

            NoteItem note = Assert.Single(scan.Notes);
            Assert.Equal("Shopping", note.Subject);
            Assert.Equal("<div>milk</div>", note.HTMLBody);
            Assert.Equal("Red", note.Categories);
            // Note and task dates are compared with the stored values directly, not through Local.
            Assert.Equal(Olk16Store.Sent, note.CreationTime);
            Assert.Equal(Olk16Store.Sent.AddDays(1), note.LastModificationTime);
            Assert.Equal(@"\Main Profile\Notes\", note.FolderPath);

            TaskItem task = Assert.Single(scan.Tasks);
            Assert.Equal("File taxes", task.Subject);
            Assert.Equal("<div>before April</div>", task.HTMLBody);
            Assert.Equal("Red", task.Categories);
            Assert.Equal(Olk16Store.Sent, task.StartDate);
            Assert.Equal(Olk16Store.Sent.AddDays(30), task.DueDate);
            // Task Importance is an int, so the enum is cast for the comparison. A 0x81 value of 2
            // maps to High, as it does for mail.
            Assert.Equal((int)Importance.High, task.Importance);
            Assert.False(task.Complete);   // id 8 is stored inverted in task files: 1 means open
        }

        [Fact]
        public void RecurrenceKindsAndTimeZones()
        {
            string root = Olk16Store.Create(m_strTemp);
            DateTime start = new DateTime(2024, 5, 6);
            // The lambda calls Minutes on the rule record that was passed in. This adds the shared
            // start date to each rule before the rule is nested under blob 2.
            Action<int, Olk15Record> save = (id, rule) => new Olk15Record().Int(0, id).Int(0x52, 102).Text(2, "R" + id).Bool(3, 1)
                .Minutes(0x17, start.AddHours(9)).Blob(2, rule.Minutes(15, start).SubRecord(8)).Save(Path.Combine(root, "Events", "2", id + ".olk15Event"));
            // Events 12 to 14 go into a separate Events/2 sub-folder, and each one carries its own
            // kind of rule.
            save(12, new Olk15Record().Short(0, 0x200A).Int(2, 2880).Int(3, 0x2002).Int(4, 3));
            save(13, new Olk15Record().Short(0, 0x200C).Int(1, 2).Int(2, 1).Int(8, 15).Int(3, 0x2003));
            save(14, new Olk15Record().Short(0, 0x200D).Int(1, 2).Int(2, 12).Int(8, 4).Int(3, 0x2023));
            Olk16Scan scan = new Olk16Scan(root, Path.Combine(m_strTemp, "out"), ScanType.ADVANCE_SCAN, Mode.Normal);
            Func<string, Recurrence> rule = subject => (Recurrence)scan.Events.Single(e => e.Subject == subject).RecurrenceObject;
            Assert.Equal(2, rule("R12").DailyRecurrence.Interval);
            Assert.True(rule("R12").DailyRecurrence.EndAfter);
            Assert.Equal(RecSubType.Monthly, rule("R13").MonthlyRecurrence.RecSubType);
            Assert.Equal("15", rule("R13").MonthlyRecurrence.DayOfMonth);
            Assert.True(rule("R13").MonthlyRecurrence.NoEndDate);
            Assert.Equal(1, rule("R14").YearlyRecurrence.Interval);
            Assert.Equal("4", rule("R14").YearlyRecurrence.DayOfMonth);
            Assert.Equal(Months.May, rule("R14").YearlyRecurrence.MonthOfYearEnum);
            Assert.True(rule("R14").YearlyRecurrence.NoEndDate);
            Assert.Equal(start, rule("R14").RecurrenceStartDate);
            // Every rule kind is expected to produce a non-empty description.
            Assert.All(scan.Events, e => Assert.False(string.IsNullOrEmpty(e.RecurrenceString)));

            // the zone may be an IANA or a Windows id; an unknown one leaves the time as stored
            OLKReader16 reader = (OLKReader16)scan.Reader;
            string display = null;
            DateTime noon = new DateTime(2024, 7, 1, 12, 0, 0);
            // The trailing space in the zone id is expected to be tolerated. New York is UTC-4 in
            // July, so noon there is 16:00 UTC.
            Assert.Equal(Local(noon.AddHours(4)), reader.GetLocalTimeFromIanaTZ(noon, "America/New_York ", ref display));
            // Windows zone ids work too. Tokyo is UTC+9, so noon there is 03:00 UTC.
            Assert.Equal(Local(noon.AddHours(-9)), reader.GetLocalTimeFromIanaTZ(noon, "Tokyo Standard Time", ref display));
            Assert.Equal(noon, reader.GetLocalTimeFromIanaTZ(noon, "Nowhere/Land", ref display));
            // For an unknown zone the time is returned unchanged, and the display text is the id
            // in quotes.
            Assert.Equal("\"Nowhere/Land\"", display);
        }

        [Fact]
        public void GetNoteAndGetTaskAfterAScan()
        {
            Olk16Scan scan = Scan(ScanType.ADVANCE_SCAN);
            // Lookups only work after a scan, and they use the id that the scan raised.
            NoteItem note = scan.Reader.GetNote(new GetParams(), scan.Notes.Single().Note_ID);
            Assert.Equal("Shopping", note.Subject);
            Assert.Equal("31", note.Note_ID.strNoteID);
            Assert.Equal("Red", note.Categories);
            // An unknown note id in a known folder and a known note id in an unknown folder both
            // return null.
            Assert.Null(scan.Reader.GetNote(new GetParams(), new NoteID("r", "m", "104", "99", FolderType.Note)));
            Assert.Null(scan.Reader.GetNote(new GetParams(), new NoteID("r", "m", "777", "31", FolderType.Note)));

            TaskID id = scan.Tasks.Single().Task_ID;
            // GetTask also accepts null parameters.
            Assert.Equal("File taxes", scan.Reader.GetTask(null, id).Subject);
            Assert.Null(scan.Reader.GetTask(new GetParams(), new TaskID("r", "m", "105", "99", FolderType.Task)));
            // Setting the task filter still returns the task.
            Assert.NotNull(scan.Reader.GetTask(new GetParams { ObjectFilter = new ObjectFilter { bIsTaskFilter = true } }, id));
        }
    }
}
