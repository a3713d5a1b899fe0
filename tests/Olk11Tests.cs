/*
 * Builds a small record store on disk from byte-level helpers, then drives the reader through its
 * factory and checks every item it raises. Olk14Store writes integers big-endian and text as
 * big-endian UTF-16, and nests record blobs and lists inside records. Make lays out folders, a
 * category, mails with attachment and source files, an event, a contact with a photo, a note and a
 * task. Each test instance builds its own temporary store in the constructor and deletes it in
 * Dispose. Scan attaches every handler before scanning and keeps raised objects in arrival order,
 * so tests can check both values and order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using OLKFileReader;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TimeZoneConverter;
using Xunit;
using static Tests.Olk14Store;

namespace Tests
{
    /// <summary>
    /// Writes a small Outlook 2011 (.olk14) store: big-endian record files four folder levels
    /// below their kind folder ("Data Records/Messages/0T/0B/0M/0K/…").
    /// </summary>
    public static class Olk14Store
    {
        /// <summary>
        /// Writes the high byte first and keeps only the low 16 bits, so U16(0x200B) gives the
        /// bytes 20 0B.
        /// </summary>
        public static byte[] U16(int v) { return new[] { (byte)(v >> 8), (byte)v }; }
        /// <summary>
        /// Writes four bytes, most significant first, and drops bits above 32, which is why Date
        /// calls it twice with s &gt;&gt; 32 and s. U32(4294967294) gives FF FF FF FE.
        /// </summary>
        public static byte[] U32(long v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
        /// <summary>
        /// Writes two bytes per UTF-16 code unit, high byte first, with no byte order mark, so
        /// "Work" becomes 8 bytes.
        /// </summary>
        public static byte[] Text(string s) { return Encoding.BigEndianUnicode.GetBytes(s); }
        public static byte[] Ascii(string s) { return Encoding.ASCII.GetBytes(s); }
        public static byte[] Join(params byte[][] parts) { return parts.SelectMany(p => p).ToArray(); }
        /// <summary>Seconds since 1904-01-01, 8 bytes.</summary>
        public static byte[] Date(DateTime d) { long s = (long)(d - new DateTime(1904, 1, 1)).TotalSeconds; return Join(U32(s >> 32), U32(s)); }
        /// <summary>Minutes since 1601-01-01, 4 bytes.</summary>
        public static byte[] Minutes(DateTime d) { return U32((long)(d - new DateTime(1601, 1, 1)).TotalMinutes); }
        /// <summary>
        /// Shorthand for the tuple Blob and Item take; the length of the value becomes the size in
        /// the descriptor.
        /// </summary>
        public static (int, int, byte[]) R(int type, int id, byte[] value) { return (type, id, value); }

        /// <summary>Record count, 12 bytes, descriptors (type, id, size, 2 bytes; the last 2 left out), values.</summary>
        public static byte[] Blob(params (int type, int id, byte[] value)[] recs)
        {
            // The record count comes first as 2 bytes.
            List<byte> b = new List<byte>(U16(recs.Length));
            // Ten zero bytes complete the 12-byte header.
            b.AddRange(new byte[10]);
            // Each descriptor is 8 bytes: two zero bytes, the type, the id and the value length.
            // All descriptors come before any value, so value i starts after the sum of the
            // earlier sizes. For example, Blob(R(0x20, 0, U32(5))) is 12 + 8 + 4 = 24 bytes.
            foreach (var r in recs)
                b.AddRange(Join(new byte[2], new[] { (byte)r.type, (byte)r.id }, U32(r.value.Length)));
            return Join(b.ToArray(), recs.SelectMany(r => r.value).ToArray());
        }

        /// <summary>List of entries: count, a 2-byte size per entry, the entries.</summary>
        public static byte[] List(params byte[][] items)
        {
            // Entries of 24 and 30 bytes give 4 + 2 + 2 + 54 = 62 bytes. Any size over 65535 would
            // be cut by U16.
            return Join(U32(items.Length), items.SelectMany(i => U16(i.Length)).ToArray(), Join(items));
        }

        /// <summary>People list; role -1 writes no role record (0 required, 1 optional, 2 resource).</summary>
        public static byte[] People(params (string name, string address, int role)[] people)
        {
            // Each person is a nested blob holding the UTF-16 name and the ASCII address. When
            // role is 0 or more, a role record is placed before them. Mail recipients use -1, and
            // event attendees use real roles.
            return List(people.Select(p => p.role < 0 ? Blob(R(0x1F, 1, Text(p.name)), R(0x1E, 1, Ascii(p.address)))
                : Blob(R(0x03, 1, U32(p.role)), R(0x1F, 1, Text(p.name)), R(0x1E, 1, Ascii(p.address)))).ToArray());
        }

        /// <summary>Mail attachment list: 0, count, sizes, then per attachment its name and x26_ number.</summary>
        public static byte[] Attachments(params (string name, int number)[] atts)
        {
            // Each attachment is a two-record blob built by hand, with sizes name.Length * 2 and
            // 4, then the name and the number. For "notes.txt" that is 12 + 8 + 8 + 18 + 4 = 50
            // bytes.
            byte[][] blobs = atts.Select(a => Join(U16(2), new byte[10], new byte[] { 0x1F, 1, 0, 0 }, U32(a.name.Length * 2),
                new byte[] { 0x03, 7, 0, 0 }, U32(4), Text(a.name), U32(a.number))).ToArray();
            // Unlike List, the preamble is a 2-byte zero and a 2-byte count, followed by 2-byte
            // sizes.
            return Join(U16(0), U16(blobs.Length), blobs.SelectMany(b => U16(b.Length)).ToArray(), Join(blobs));
        }

        public static string Write(string root, string kind, string name, byte[] data)
        {
            // Every kind uses the same four fixed levels. CreateDirectory makes any missing levels
            // and leaves existing ones alone.
            string dir = Path.Combine(root, "Data Records", kind, "0T", "0B", "0M", "0K");
            Directory.CreateDirectory(dir);
            // Overwrites an existing file, which the event test relies on when it replaces x29_9.
            File.WriteAllBytes(Path.Combine(dir, name), data);
            // Returns the full file path, so tests can copy, truncate or scan a single file.
            return Path.Combine(dir, name);
        }

        /// <summary>An item file: 20 header bytes, then a record blob.</summary>
        public static string Item(string root, string kind, string name, params (int, int, byte[])[] recs)
        {
            // Puts 20 zero header bytes before the blob. The "Work" category item is 20 + 12 + 16
            // + 12 = 60 bytes.
            return Write(root, kind, name, Join(new byte[20], Blob(recs)));
        }

        public static readonly DateTime Sent = new DateTime(2024, 3, 4, 9, 30, 0), Start = new DateTime(2024, 3, 5, 14, 0, 0);

        /// <summary>
        /// Folders Inbox(10) > Projects(11), Calendar(20), Contacts(30), Notes(40), Tasks(50);
        /// category 5 "Work"; mail 101 in Projects with attachment x26_5 and source x27_7; mail 102
        /// in unknown folder 99 naming a missing attachment x26_6; a weekly event with time zone,
        /// attendees and attachment x29_9; a contact with photo x22_3 and a birthday text the
        /// current culture cannot read; a note; a task. Returns the store folder.
        /// </summary>
        public static string Make(string parent)
        {
            // The name of this folder is what the reader reports as the mailbox name.
            string root = Path.Combine(parent, "Max Identity");
            // Each tuple is (id, parent id, name, last value). Parent 0 marks a top level folder,
            // which the first test expects to hang from the mailbox id. Only Inbox gets 2 as its
            // last value, and only Inbox is expected back as the inbox folder type.
            foreach (var f in new[] { (10, 0, "Inbox", 2), (11, 10, "Projects", 0), (20, 0, "Calendar", 0), (30, 0, "Contacts", 0), (40, 0, "Notes", 0), (50, 0, "Tasks", 0) })
                Item(root, "Folders", "x0_" + f.Item1 + ".olk14Folder", R(0x20, 0, U32(f.Item1)), R(0x03, 1, U32(f.Item2)), R(0x1F, 1, Text(f.Item3)), R(0x20, 1, U32(f.Item4)));
            // Category 5 is what every item's 0x0D 0x80 record points to, and tests expect "Work"
            // from it.
            Item(root, "Categories", "x0_5.olk14Category", R(0x20, 0, U32(5)), R(0x1F, 1, Text("Work")));

            // Going by the tests, 0x0D 1 is the sender, 0x0D 0x0B and 0x0C are To and Cc, and 0x07
            // 1 and 2 are the sent and received times. 0x0B 0x7D with 0 means unread, 0x03 7
            // numbers the x27_ source file, and the 0x1E 6 calendar text adds an Invitation.ics
            // attachment after notes.txt.
            Item(root, "Messages", "x0_101.olk14Message", R(0x20, 0, U32(101)), R(0x03, 1, U32(11)), R(0x1F, 1, Text("Quarterly figures")),
                R(0x1F, 2, Text("See attached.")), R(0x0D, 1, People(("Ann Lee", "ann@example.org", -1))),
                R(0x0D, 0x0B, People(("Bob", "bob@example.org", -1), ("Cy", "cy@example.org", -1))), R(0x0D, 0x0C, People(("Dee", "dee@example.org", -1))),
                R(0x07, 1, Date(Sent)), R(0x07, 2, Date(Sent.AddMinutes(5))), R(0x0B, 0x7D, new byte[] { 0 }), R(0x02, 0x81, U16(4)),
                R(0x0D, 0x80, U32(5)), R(0x0D, 0x21, Attachments(("notes.txt", 5))), R(0x03, 7, U32(7)),
                R(0x1E, 6, Ascii("BEGIN:VCALENDAR\r\nEND:VCALENDAR\r\n")));
            // The headers end with "\r\r" rather than a blank line. The reader still has to split
            // there and base64-decode the rest to "first line".
            Write(root, "Message Attachments", "x26_5.olk14MsgAttach", Ascii("Content-type: text/plain\r\nContent-transfer-encoding: base64\r\r" + Convert.ToBase64String(Encoding.UTF8.GetBytes("first line"))));
            // The source file has the same 20 zero header bytes. The header text after them must
            // come back as TransportMessageHeader.
            Write(root, "Message Sources", "x27_7.olk14MsgSource", Join(new byte[20], Ascii("From: Ann Lee <ann@example.org>\r\nTo: Bob <bob@example.org>, Cy <cy@example.org>\r\n"
                + "Cc: Dee <dee@example.org>\r\nSubject: Quarterly figures\r\nDate: Mon, 04 Mar 2024 09:30:00 +0000\r\nMessage-ID: <q1@example.org>\r\n\r\nSee attached.\r\n")));
            // No folder has id 99, so the reader has to invent a recovered folder for this mail.
            // No x26_6 file is written, so its attachment list must come back empty.
            Item(root, "Messages", "x0_102.olk14Message", R(0x20, 0, U32(102)), R(0x03, 1, U32(99)), R(0x1F, 1, Text("Lost and found")),
                R(0x1F, 2, Text("Where am I?")), R(0x0D, 1, People(("Eve", "eve@example.org", -1))), R(0x0D, 0x0B, People(("Bob", "bob@example.org", -1))),
                R(0x07, 2, Date(Sent)), R(0x0D, 0x21, Attachments(("gone.txt", 6))));

            // Start and end are stored as minutes. The nested 0x0D 9 blob holds the zone name and
            // 0x0D 2 holds the recurrence. 0x1E 1 is the organizer, 0x03 0x1D is the value the
            // test expects as Busy, and 0x0D 0x82 numbers the x29_ attachment file.
            Item(root, "Events", "x0_301.olk14Event", R(0x20, 0, U32(301)), R(0x03, 1, U32(20)), R(0x1F, 2, Text("Team meeting")),
                R(0x1F, 4, Text("Room 4")), R(0x1F, 1, Text("Weekly sync")), R(0x03, 0x17, Minutes(Start)), R(0x03, 0x18, Minutes(Start.AddHours(1))),
                R(0x0D, 9, Blob(R(0x74, 0x7A, Ascii("America/New_York")))), R(0x0B, 3, new byte[] { 1 }),
                R(0x0D, 2, Blob(R(0x02, 0, U16(0x200B)), R(0x03, 2, U32(1)), R(0x03, 3, U32(0x2023)), R(0x03, 7, U32(0x04)), R(0x03, 0x0F, Minutes(Start)))),
                R(0x1E, 1, Ascii("ann@example.org")), R(0x0D, 1, People(("Ann Lee", "ann@example.org", -1))),
                R(0x0D, 0x0B, People(("Bob", "bob@example.org", 0), ("Cy", "cy@example.org", 1))), R(0x03, 0x1D, U32(2)),
                R(0x0D, 0x80, U32(5)), R(0x0D, 0x82, U32(9)));
            // The trailing quote closes the name=" parameter this string is spliced into. The
            // charset is spelled "UTF8", and the test still expects agenda.txt.
            string name = "=?UTF8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes("agenda.txt")) + "?=\"";
            // The headers are lowercase and end with a blank line, followed by base64 text with no
            // boundary lines.
            Write(root, "Calendar Attachments", "x29_9.olk14CalAttach", Ascii("content-type: application/octet-stream; name=\"" + name
                + "\r\ncontent-transfer-encoding: base64\r\ncontent-disposition: attachment; filename=\"" + name + "\r\n\r\n"
                + Convert.ToBase64String(Encoding.UTF8.GetBytes("1. budget")) + "\r\n"));

            // Going by the contact test, 0x1D 0x68 comes back as Email1, 0x1D 0x66 as Email2 and
            // 0x1F 0x21 as the mobile number, while 0x03 0xE8 numbers the x22_ image. The
            // unreadable 0x1F 0x4B text must not stop the contact.
            Item(root, "Contacts", "x0_401.olk14Contact", R(0x20, 0, U32(401)), R(0x03, 1, U32(30)), R(0x1F, 0x4B, Text("31.12.1990")), R(0x1F, 1, Text("Dana")), R(0x1F, 2, Text("Ray")),
                R(0x1D, 0x66, Ascii("dana@work.example")), R(0x1D, 0x68, Ascii("dana@home.example")), R(0x1F, 0x14, Text("Acme")),
                R(0x1F, 0x21, Text("555-0100")), R(0x03, 0xE8, U32(3)), R(0x0D, 0x80, U32(5)));
            // The layout is 4 zero bytes, a length of 6, 12 more zero bytes and then exactly 6
            // content bytes. Only those 6 bytes are expected as the photo.
            Write(root, "Images", "x22_3.olk14Image", Join(new byte[4], U32(6), new byte[12], Ascii("JFIF..")));

            Item(root, "Notes", "x0_501.olk14Note", R(0x20, 0, U32(501)), R(0x03, 1, U32(40)), R(0x1F, 1, Text("Shopping")),
                R(0x1F, 6, Text("milk, eggs")), R(0x07, 3, Date(Sent)), R(0x07, 0x80, Date(Sent.AddDays(1))), R(0x0D, 0x80, U32(5)));
            // Going by the task test, 0x02 0x81 with 2 gives High priority, 0x07 12 is the start
            // date, 0x07 5 the due date and 0x07 11 the completion time. 0x0B 8 with 0 goes with a
            // completed task at 100 percent.
            Item(root, "Tasks", "x0_601.olk14Task", R(0x20, 0, U32(601)), R(0x03, 1, U32(50)), R(0x1F, 1, Text("File report")),
                R(0x02, 0x81, U16(2)), R(0x07, 5, Date(Start.Date)), R(0x07, 12, Date(Sent.Date)), R(0x0B, 8, new byte[] { 0 }),
                R(0x07, 11, Date(Start)), R(0x0D, 0x80, U32(5)));
            return root;
        }
    }

    /// <summary>OLKReader11, created through the factory as the host does.</summary>
    public class Olk11Tests : IDisposable
    {
        const string Key = "<READER_ACCESS_KEY>";
        /// <summary>
        /// A new GUID per instance keeps test runs from sharing files.
        /// </summary>
        readonly string m_strTemp = Path.Combine(Path.GetTempPath(), "olk11-" + Guid.NewGuid().ToString("N"));
        readonly string m_strStore, m_strDest;

        /// <summary>
        /// xUnit creates one instance per test, so each test starts from a freshly written store
        /// and an empty output folder.
        /// </summary>
        public Olk11Tests()
        {
            m_strStore = Make(m_strTemp);
            // The output folder sits inside the temporary folder, so Dispose removes it too.
            m_strDest = Directory.CreateDirectory(Path.Combine(m_strTemp, "out")).FullName;
        }

        public void Dispose() { Directory.Delete(m_strTemp, true); }

        /// <summary>What one scan raised, in order.</summary>
        class Run
        {
            public IReader2 Reader;
            public bool Result;
            public string MailboxID, MailboxName;
            /// <summary>
            /// Folders and items go into one list, which keeps their relative order for the
            /// recovered-folder check.
            /// </summary>
            public List<object> Raised = new List<object>();
            public List<short> Percents = new List<short>();
            public IEnumerable<T> Of<T>() { return Raised.OfType<T>(); }
        }

        /// <summary>
        /// When a reader is passed in, src is not used. Each call attaches another set of handlers
        /// to that reader.
        /// </summary>
        Run Scan(string src, ScanType type = ScanType.ADVANCE_SCAN, Mode mode = Mode.Normal, IReader2 reader = null)
        {
            Run run = new Run { Reader = reader ?? new OLKFileReaderFactory().CreateInstance(new CreateParam { m_strSourcePath = src, m_strDestinationPath = m_strDest }, Key) };
            run.Reader.eGetMailbox += (id, name) => { run.MailboxID = id; run.MailboxName = name; };
            run.Reader.eGetFolder += f => run.Raised.Add(f);
            run.Reader.eGetMail += m => run.Raised.Add(m);
            run.Reader.eventCalendarFound += e => run.Raised.Add(e);
            run.Reader.eventContactFound += c => run.Raised.Add(c);
            run.Reader.eventNoteFound += n => run.Raised.Add(n);
            run.Reader.eventTaskFound += t => run.Raised.Add(t);
            run.Reader.eGetPercentage += p => run.Percents.Add(p);
            // Handlers have to be attached before this call, since only those present during Scan
            // see its events.
            run.Result = run.Reader.Scan(new ScanParams { m_objScanType = type, m_objMode = mode });
            return run;
        }

        /// <summary>
        /// Decodes the attachment bytes as UTF-8, which matches the ASCII content the tests write.
        /// </summary>
        static string Content(Attachment a) { return Encoding.UTF8.GetString(a.AsArray); }

        /// <summary>
        /// Both scan types must raise folders, mails, attachments and progress.
        /// </summary>
        [Theory]
        [InlineData(ScanType.ADVANCE_SCAN)]
        [InlineData(ScanType.QUICK_SCAN)]
        public void ScanReportsMailboxFoldersAndMails(ScanType type)
        {
            Run run = Scan(m_strStore, type);
            Assert.True(run.Result);
            Assert.Equal("Max Identity", run.MailboxName);
            Folder inbox = run.Of<Folder>().Single(f => f.m_strFolderName == "Inbox"), projects = run.Of<Folder>().Single(f => f.m_strFolderName == "Projects");
            Assert.Equal(FolderType.InboxFolder, inbox.m_FolderType);
            // The top level Inbox's parent is the mailbox id, not "0".
            Assert.Equal(run.MailboxID, inbox.m_strParentFolderID);
            Assert.Equal("10", projects.m_strParentFolderID);
            // Folder paths end with a backslash and, unlike item paths, have no leading one.
            Assert.Equal("Max Identity\\Inbox\\Projects\\", projects.m_folderPath);

            Mail first = run.Of<Mail>().Single(m => m.m_objMailID.m_strMailID == "101");
            Assert.Equal("11", first.m_objMailID.m_objFolderID.m_strFolderID);
            Assert.Equal("Quarterly figures", first.Subject);
            Assert.Equal("Ann Lee", first.SenderName);
            Assert.Equal("ann@example.org", first.SenderEmailAddress);
            Assert.Contains("bob@example.org", first.To);
            Assert.Contains("cy@example.org", first.To);
            Assert.Contains("dee@example.org", first.CC);
            // An exact match shows the seconds count round-trips without any zone shift.
            Assert.Equal(Sent, first.SentOn);
            Assert.Equal(Sent.AddMinutes(5), first.ReceivedDateTime);
            Assert.True(first.UnRead);
            Assert.Equal("Work", first.Categories);
            Assert.Equal("\\Max Identity\\Inbox\\Projects\\", first.FolderPath);
            Assert.Equal(new[] { "notes.txt", "Invitation.ics" }, first.Attachments.Cast<Attachment>().Select(a => a.FileName));
            Assert.Equal("first line", Content((Attachment)first.Attachments[0]));
            // An EML file is written even in Normal mode.
            Assert.Contains("Subject: Quarterly figures", File.ReadAllText(first.m_strEMLFilePath));
            Assert.StartsWith("From: Ann Lee <ann@example.org>\r\nTo: ", first.TransportMessageHeader);

            // The mail of unknown folder 99 comes after a new recovered folder.
            Mail lost = run.Of<Mail>().Single(m => m.Subject == "Lost and found");
            // The recovered folder must be the object raised just before the lost mail.
            Folder recovered = (Folder)run.Raised[run.Raised.IndexOf(lost) - 1];
            // The counter starts at 1 for the first unknown folder.
            Assert.Equal("Recovered Folder(1)", recovered.m_strFolderName);
            Assert.Equal("99", recovered.m_objFolderID.m_strFolderID);
            Assert.Equal("99", lost.m_objMailID.m_objFolderID.m_strFolderID);
            Assert.Equal("\\Max Identity\\Recovered Folder(1)\\", lost.FolderPath);
            Assert.Equal("eve@example.org", lost.SenderEmailAddress);
            // A missing attachment file drops that attachment and does not fail the mail.
            Assert.Empty(lost.Attachments);
            Assert.Equal(100, run.Percents.Last());
        }

        [Fact]
        public void SingleFileAndParentScansReadTheStoreFolders()
        {
            // Finds the mail file by searching the folder levels.
            string file = Directory.GetFiles(m_strStore, "x0_101.olk14Message", SearchOption.AllDirectories)[0];
            // Scanning one item file still reads Folders and Categories from the store above it,
            // so the mail keeps its path and category.
            Run single = Scan(file);
            Assert.True(single.Result);
            Assert.Equal("x0_101.olk14Message", single.MailboxName);
            Assert.Equal("Quarterly figures", single.Of<Mail>().Single().Subject);
            Assert.DoesNotContain(single.Of<Folder>(), f => f.m_strFolderName.StartsWith("Recovered"));
            Assert.EndsWith("\\Inbox\\Projects\\", single.Of<Mail>().Single().FolderPath);
            Assert.Equal("Work", single.Of<Mail>().Single().Categories);

            OLKReader11 reader = (OLKReader11)new OLKFileReaderFactory().CreateInstance(new CreateParam { m_strSourcePath = file, m_strDestinationPath = m_strDest }, Key);
            Run parent = new Run();
            reader.eGetMail += m => parent.Raised.Add(m);
            reader.eventTaskFound += t => parent.Raised.Add(t);
            // Raises both mails and the task of the store the file belongs to. Only the mail and
            // task handlers are attached here.
            Assert.True(reader.AdvanceParentScan(new ScanParams()));
            Assert.Equal(2, parent.Of<Mail>().Count());
            Assert.Single(parent.Of<TaskItem>());
        }

        [Fact]
        public void EmlModeWritesOneEmlPerMailThatMimeKitReads()
        {
            Run run = Scan(m_strStore, ScanType.ADVANCE_SCAN, Mode.GenerateEml);
            Mail first = run.Of<Mail>().Single(m => m.Subject == "Quarterly figures");
            // The expected file name is the reader GUID, then folder id 11, then 0 or 1.
            Assert.Matches("^" + run.Reader.GetReaderGuid() + "_11_[01].eml$", Path.GetFileName(first.m_strEMLFilePath));
            MimeMessage eml = MimeMessage.Load(first.m_strEMLFilePath);
            Assert.Equal("Quarterly figures", eml.Subject);
            Assert.Equal("ann@example.org", eml.From.Mailboxes.Single().Address);
            Assert.Equal(new[] { "bob@example.org", "cy@example.org" }, eml.To.Mailboxes.Select(m => m.Address));
            Assert.Contains("See attached.", eml.TextBody);
            Assert.Equal(new[] { "notes.txt", "Invitation.ics" }, eml.Attachments.OfType<MimePart>().Select(a => a.FileName));
            // The lost mail has no source file, yet an EML with its subject and sender is still
            // written.
            MimeMessage lost = MimeMessage.Load(run.Of<Mail>().Single(m => m.Subject == "Lost and found").m_strEMLFilePath);
            Assert.Equal("Lost and found", lost.Subject);
            Assert.Equal("eve@example.org", lost.From.Mailboxes.Single().Address);
        }

        [Fact]
        public void RecordParserReadsEachTypeAndSurvivesBrokenFiles()
        {
            // Uses a separate store, so the broken files stay out of the shared one.
            string dir = Path.Combine(m_strTemp, "broken");
            // Every message type code, with a source number whose file is missing.
            Item(dir, "Messages", "x0_7.olk14Message", R(0x20, 0, U32(0x01020304)), R(0x03, 1, U32(4294967294)),
                R(0x1F, 1, Text("Ünïcode")), R(0x1E, 4, Ascii("<id@example.org>")), R(0x02, 0x81, U16(2)),
                R(0x0B, 0x7D, new byte[] { 1 }), R(0x0B, 9, new byte[] { 0 }), R(0x07, 9, Date(new DateTime(1904, 1, 2))),
                R(0x07, 5, Date(new DateTime(2040, 2, 29, 23, 59, 59))), R(0x03, 7, U32(8)),
                R(0x0D, 0x21, Attachments(("bad.eml", 3))));
            // An attached .eml that is no message stays a plain attachment; its temporary copy is removed.
            Write(dir, "Message Attachments", "x26_3.olk14MsgAttach", Ascii("Content-type: message/rfc822\r\nContent-transfer-encoding: base64\r\r" + Convert.ToBase64String(Ascii("garbage"))));
            // A minimal mail with importance 3, no subject and only calendar text.
            string good = Item(dir, "Messages", "x0_8.olk14Message", R(0x20, 0, U32(8)), R(0x03, 1, U32(1)), R(0x02, 0x81, U16(3)), R(0x1E, 6, Ascii("BEGIN:VCALENDAR")));
            // The x0_9 copy keeps 30 bytes, which is the 20 header bytes plus 10 of the 12-byte
            // blob header. The count of 2 below shows nothing is raised for it.
            File.WriteAllBytes(good.Replace("x0_8", "x0_9"), File.ReadAllBytes(good).Take(30).ToArray());
            // The scan still succeeds even though this store has no Folders kind.
            Run run = Scan(dir);
            Assert.True(run.Result);
            Mail mail = run.Of<Mail>().Single(m => m.Subject != null);
            // The id is read as one big-endian number: 1×16777216 + 2×65536 + 3×256 + 4 =
            // 16909060.
            Assert.Equal("16909060", mail.m_objMailID.m_strMailID);
            // 4294967294 comes back unchanged, so folder ids are read as unsigned 32-bit values.
            Assert.Equal("4294967294", mail.m_objMailID.m_objFolderID.m_strFolderID);
            Assert.Equal("Ünïcode", mail.Subject);
            Assert.Equal("<id@example.org>", mail.InternetMessageID);
            Assert.Equal(Importance.Low, mail.Importance);
            // 0x0B 0x7D with 1 means read.
            Assert.False(mail.UnRead);
            Assert.True(mail.ReminderSet);
            // 0x07 9 is the reminder time. One day after the epoch is 86400 seconds.
            Assert.Equal(new DateTime(1904, 1, 2), mail.ReminderTime);
            // This value lies past 2^32 seconds, so the high 4 bytes of the date must be read as
            // well.
            Assert.Equal(new DateTime(2040, 2, 29, 23, 59, 59), mail.FlagDueBy);
            // Source 8 has no file, so no EML path is set.
            Assert.Null(mail.m_strEMLFilePath);
            // The rfc822 part that fails to parse stays a single plain attachment.
            Assert.Equal("bad.eml", ((Attachment)Assert.Single(mail.Attachments)).FileName);
            // No temporary .eml copy is left in the output folder.
            Assert.Empty(Directory.GetFiles(m_strDest, "*.eml"));
            Assert.Equal(2, run.Of<Mail>().Count());
            // An invitation without other attachments, and an importance code that is neither 4 nor 2.
            Mail bare = run.Of<Mail>().Single(m => m.Subject == null);
            // Code 3 falls back to Normal.
            Assert.Equal(Importance.Normal, bare.Importance);
            Assert.Equal("Invitation.ics", ((Attachment)Assert.Single(bare.Attachments)).FileName);
            // The invitation stays in memory; no file with its name is written to the output
            // folder.
            Assert.False(File.Exists(Path.Combine(m_strDest, "Invitation.ics")));
        }
        [Fact]
        public void EventIsRaisedWithTimeZoneRecurrenceAttendeesAndAttachment()
        {
            AppointmentItem e = Scan(m_strStore, ScanType.QUICK_SCAN).Of<AppointmentItem>().Single();
            Assert.Equal("301", e.Appointment_ID.strCalendarID);
            // Body comes from 0x1F 1 and subject from 0x1F 2, the reverse of the mail records.
            Assert.Equal(new[] { "Team meeting", "Room 4", "Weekly sync", "Work", "\\Max Identity\\Calendar\\" }, new[] { e.Subject, e.Location, e.Body, e.Categories, e.FolderPath });
            Assert.Equal(Start, e.Start);
            Assert.Equal(Start.AddHours(1), e.End);
            // The stored zone name is turned into that zone's display name, wrapped in quotes.
            Assert.Equal("\"" + TZConvert.GetTimeZoneInfo("America/New_York").DisplayName + "\"", e.TimeZone);
            Assert.Equal("ann@example.org", e.Organizer);
            Assert.Equal("Ann Lee", e.SenderName);
            Assert.Equal("ann@example.org", e.SenderEmailAddress);
            // Role 0 goes to RequiredAttendees and role 1 to OptionalAttendees, each written as
            // "Name <address>".
            Assert.Contains("Bob <bob@example.org>", e.RequiredAttendees);
            Assert.Contains("Cy <cy@example.org>", e.OptionalAttendees);
            Assert.Equal(BusyStatus.Busy, e.BusyStatus);
            Assert.True(e.IsRecurring);
            Attachment agenda = e.Attachments.Cast<Attachment>().Single();
            Assert.Equal("agenda.txt", agenda.FileName);
            Assert.Equal("1. budget", Content(agenda));

            // The same part between a boundary at offset 0 and the closing one, named by two encoded words.
            string name = "=?UTF8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes("agenda")) + "?= =?iso-8859-1?q?_caf=E9.txt?=\"";
            // Overwrites the attachment in this instance's store. The new part starts with a
            // boundary at offset 0 and ends with the closing boundary.
            Write(m_strStore, "Calendar Attachments", "x29_9.olk14CalAttach", Ascii("--B_Part_Boundary_0123456789\r\ncontent-type: application/octet-stream; name=\"" + name
                + "\r\ncontent-transfer-encoding: base64\r\ncontent-disposition: attachment; filename=\"" + name + "\r\n\r\n"
                + Convert.ToBase64String(Encoding.UTF8.GetBytes("1. budget")) + "\r\n\r\n--B_Part_Boundary_0123456789--\r\n"));
            agenda = Scan(m_strStore, ScanType.QUICK_SCAN).Of<AppointmentItem>().Single().Attachments.Cast<Attachment>().Single();
            // The two adjacent encoded words are joined without the space between them. In the Q
            // word, "_" is a space and =E9 is é in ISO-8859-1.
            Assert.Equal("agenda café.txt", agenda.FileName);
            Assert.Equal("1. budget", Content(agenda));
        }

        /// <summary>
        /// Each row gives the pattern code, the stored zone text, the zone expected back, the
        /// recurrence text and flat id/value pairs. Windows zone names must give the same display
        /// name as their IANA zone.
        /// </summary>
        [Theory]
        [InlineData(0x200A, "America/New_York", "America/New_York", "Every 2 day(s), for 5 occurrence(s)", new long[] { 2, 2880, 3, 0x2022, 4, 5 })]
        [InlineData(0x200B, "Eastern Standard Time", "America/New_York", "Every 1 week(s) on Monday, Wednesday", new long[] { 2, 1, 7, 0x0A })]
        [InlineData(0x200C, "Europe/Berlin", "Europe/Berlin", "Day 15 of every 3 month(s)", new long[] { 1, 2, 2, 3, 8, 15 })]
        [InlineData(0x200C, "America/New_York", "America/New_York", "The Second Monday of every 1 month(s)", new long[] { 1, 1, 2, 1, 0x0A, 2, 9, 0x02 })]
        [InlineData(0x200D, "W. Europe Standard Time", "Europe/Berlin", "Every year on July 4, effective 07/04/2024", new long[] { 1, 2, 2, 12, 8, 4, 15, 222742080 })]
        public void RecurrenceKindsAndTimeZones(int pattern, string zone, string iana, string text, long[] idsAndValues)
        {
            var recs = new List<(int, int, byte[])> { R(0x02, 0, U16(pattern)) };
            // Pairs are read two at a time, so {2, 2880, …} gives R(0x03, 2, U32(2880)). An array
            // of odd length would throw.
            for (int i = 0; i < idsAndValues.Length; i += 2)
                recs.Add(R(0x03, (int)idsAndValues[i], U32(idsAndValues[i + 1])));
            // Written outside the store and scanned as a single file. Only the start, zone,
            // recurrence flag and recurrence blob are set.
            string file = Item(m_strTemp, "Events", "x0_1.olk14Event", R(0x20, 0, U32(1)), R(0x03, 1, U32(20)),
                R(0x03, 0x17, Minutes(Start)),
                R(0x0D, 9, Blob(R(0x74, 0x7A, Ascii(zone)))), R(0x0B, 3, new byte[] { 1 }), R(0x0D, 2, Blob(recs.ToArray())));
            AppointmentItem e = Scan(file).Of<AppointmentItem>().Single();
            Assert.Equal(text, e.RecurrenceString);
            Assert.Equal("\"" + TZConvert.GetTimeZoneInfo(iana).DisplayName + "\"", e.TimeZone);
        }

        [Fact]
        public void ContactIsRaisedWithPhoto()
        {
            ContactItem c = Scan(m_strStore, ScanType.QUICK_SCAN).Of<ContactItem>().Single();
            Assert.Equal("401", c.Contact_ID.strContactID);
            Assert.Equal("30", c.Contact_ID.m_objFolderID.m_strFolderID);
            // FullName is trimmed before comparing, so padding around it is allowed.
            Assert.Equal(new[] { "Dana", "Ray", "Dana Ray", "Acme", "555-0100", "Work", "\\Max Identity\\Contacts\\" },
                new[] { c.FirstName, c.LastName, c.FullName.Trim(), c.CompanyName, c.MobileTelephoneNumber, c.Categories, c.FolderPath });
            Assert.Equal("dana@home.example", c.Email1Address);
            Assert.Equal("dana@work.example", c.Email2Address);
            Attachment photo = c.Attachments.Cast<Attachment>().Single();
            Assert.True(photo.AttachmentContactPhoto);
            Assert.Equal("JFIF..", Content(photo));
        }

        [Fact]
        public void NoteIsRaised()
        {
            NoteItem n = Scan(m_strStore).Of<NoteItem>().Single();
            Assert.Equal(new[] { "Shopping", "milk, eggs", "Work", "\\Max Identity\\Notes\\" }, new[] { n.Subject, n.Body, n.Categories, n.FolderPath });
            Assert.Equal(Sent, n.CreationTime);
            Assert.Equal(Sent.AddDays(1), n.LastModificationTime);
            // The scan has closed the category file it read.
            string dir = Path.Combine(m_strTemp, "categories");
            // A store holding only the category file.
            string category = Item(dir, "Categories", "x0_5.olk14Category", R(0x20, 0, U32(5)), R(0x1F, 1, Text("Work")));
            Scan(dir);
            // Opening with FileShare.None throws while any handle to the file is still open, so
            // this shows the scan released it.
            new FileStream(category, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void TaskIsRaisedWithStatusPriorityAndDates()
        {
            TaskItem t = Scan(m_strStore).Of<TaskItem>().Single();
            Assert.Equal(new[] { "File report", "Work", "\\Max Identity\\Tasks\\" }, new[] { t.Subject, t.Categories, t.FolderPath });
            Assert.Equal((int)Priority.High, t.Priority);
            Assert.True(t.Complete);
            Assert.Equal(Status.Completed, t.Status);
            Assert.Equal(100, t.PercentComplete);
            Assert.Equal(Sent.Date, t.StartDate);
            Assert.Equal(Start.Date, t.DueDate);
            Assert.Equal(Start, t.DateCompleted);
        }

        [Fact]
        public void GetContactNoteAndTaskReturnTheScannedItem()
        {
            Run run = Scan(m_strStore);
            OLKReader11 reader = (OLKReader11)run.Reader;
            ContactItem c = run.Of<ContactItem>().Single();
            TaskItem t = run.Of<TaskItem>().Single();
            // Lookups use the id objects the scan raised. The params may be null for contacts and
            // notes.
            Assert.Equal("Dana", reader.GetContact(null, c.Contact_ID).FirstName);
            Assert.Equal("Shopping", reader.GetNote(null, run.Of<NoteItem>().Single().Note_ID).Subject);
            Assert.Equal("File report", reader.GetTask(new GetParams { ObjectFilter = new ObjectFilter { bIsTaskFilter = true } }, t.Task_ID).Subject);
            Assert.Null(reader.GetContact(null, new ContactID(run.Reader.GetReaderGuid().ToString(), run.MailboxID, "30", "999", FolderType.Contact)));
            // The note id is right but folder 77 is wrong, and that alone gives null.
            Assert.Null(reader.GetNote(null, new NoteID(run.Reader.GetReaderGuid().ToString(), run.MailboxID, "77", "501", FolderType.NOTES)));
        }

        [Fact]
        public void StopProcessEndsTheScanBetweenFilesAndResetAllowsANewOne()
        {
            IReader2 reader = new OLKFileReaderFactory().CreateInstance(new CreateParam { m_strSourcePath = m_strStore, m_strDestinationPath = m_strDest }, Key);
            // Attached before Scan adds its own handlers, so this runs first on the first mail,
            // and the later handler still records that mail.
            MailFound stop = m => reader.StopProcess();
            reader.eGetMail += stop;
            Run stopped = Scan(null, reader: reader);
            // Stopping takes effect before the next file: exactly one mail is raised, and no event
            // or task is reached.
            Assert.Single(stopped.Of<Mail>());
            Assert.Empty(stopped.Of<AppointmentItem>());
            Assert.Empty(stopped.Of<TaskItem>());
            // The handler is removed before Reset; otherwise the next scan would stop again.
            reader.eGetMail -= stop;
            reader.Reset();
            // After Reset, the same reader completes the scan and raises both mails.
            Assert.Equal(2, Scan(null, reader: reader).Of<Mail>().Count());
        }
    }
}
