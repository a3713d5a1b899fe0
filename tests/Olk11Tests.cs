using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Writes a small Outlook 2011 (.olk14) store: big-endian record files four folder levels
    /// below their kind folder ("Data Records/Messages/0T/0B/0M/0K/…").
    /// </summary>
    public static class Olk14Store
    {
        public static byte[] U16(int v) { return new[] { (byte)(v >> 8), (byte)v }; }
        public static byte[] U32(long v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
        public static byte[] Text(string s) { return Encoding.BigEndianUnicode.GetBytes(s); }
        public static byte[] Ascii(string s) { return Encoding.ASCII.GetBytes(s); }
        public static byte[] Join(params byte[][] parts) { return parts.SelectMany(p => p).ToArray(); }
        /// <summary>Seconds since 1904-01-01, 8 bytes.</summary>
        public static byte[] Date(DateTime d) { long s = (long)(d - new DateTime(1904, 1, 1)).TotalSeconds; return Join(U32(s >> 32), U32(s)); }
        /// <summary>Minutes since 1601-01-01, 4 bytes.</summary>
        public static byte[] Minutes(DateTime d) { return U32((long)(d - new DateTime(1601, 1, 1)).TotalMinutes); }
        public static (int, int, byte[]) R(int type, int id, byte[] value) { return (type, id, value); }

        /// <summary>Record count, 12 bytes, descriptors (type, id, size, 2 bytes; the last 2 left out), values.</summary>
        public static byte[] Blob(params (int type, int id, byte[] value)[] recs)
        {
            List<byte> b = new List<byte>(U16(recs.Length));
            b.AddRange(new byte[10]);
            foreach (var r in recs)
                b.AddRange(Join(new byte[2], new[] { (byte)r.type, (byte)r.id }, U32(r.value.Length)));
            return Join(b.ToArray(), recs.SelectMany(r => r.value).ToArray());
        }

        /// <summary>List of entries: count, a 2-byte size per entry, the entries.</summary>
        public static byte[] List(params byte[][] items)
        {
            return Join(U32(items.Length), items.SelectMany(i => U16(i.Length)).ToArray(), Join(items));
        }

        /// <summary>People list; role -1 writes no role record (0 required, 1 optional, 2 resource).</summary>
        public static byte[] People(params (string name, string address, int role)[] people)
        {
            return List(people.Select(p => p.role < 0 ? Blob(R(0x1F, 1, Text(p.name)), R(0x1E, 1, Ascii(p.address)))
                : Blob(R(0x03, 1, U32(p.role)), R(0x1F, 1, Text(p.name)), R(0x1E, 1, Ascii(p.address)))).ToArray());
        }

        /// <summary>Mail attachment list: 0, count, sizes, then per attachment its name and x26_ number.</summary>
        public static byte[] Attachments(params (string name, int number)[] atts)
        {
            byte[][] blobs = atts.Select(a => Join(U16(2), new byte[10], new byte[] { 0x1F, 1, 0, 0 }, U32(a.name.Length * 2),
                new byte[] { 0x03, 7, 0, 0 }, U32(4), Text(a.name), U32(a.number))).ToArray();
            return Join(U16(0), U16(blobs.Length), blobs.SelectMany(b => U16(b.Length)).ToArray(), Join(blobs));
        }

        public static string Write(string root, string kind, string name, byte[] data)
        {
            string dir = Path.Combine(root, "Data Records", kind, "0T", "0B", "0M", "0K");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, name), data);
            return Path.Combine(dir, name);
        }

        /// <summary>An item file: 20 header bytes, then a record blob.</summary>
        public static string Item(string root, string kind, string name, params (int, int, byte[])[] recs)
        {
            return Write(root, kind, name, Join(new byte[20], Blob(recs)));
        }

        public static readonly DateTime Sent = new DateTime(2024, 3, 4, 9, 30, 0), Start = new DateTime(2024, 3, 5, 14, 0, 0);

        /// <summary>
        /// Folders Inbox(10) > Projects(11), Calendar(20), Contacts(30), Notes(40), Tasks(50);
        /// category 5 "Work"; mail 101 in Projects with attachment x26_5 and source x27_7; mail 102
        /// in unknown folder 99; a weekly event with time zone, attendees and attachment x29_9; a
        /// contact with photo x22_3; a note; a task. Returns the store folder.
        /// </summary>
        public static string Make(string parent)
        {
            string root = Path.Combine(parent, "Max Identity");
            foreach (var f in new[] { (10, 0, "Inbox", 2), (11, 10, "Projects", 0), (20, 0, "Calendar", 0), (30, 0, "Contacts", 0), (40, 0, "Notes", 0), (50, 0, "Tasks", 0) })
                Item(root, "Folders", "x0_" + f.Item1 + ".olk14Folder", R(0x20, 0, U32(f.Item1)), R(0x03, 1, U32(f.Item2)), R(0x1F, 1, Text(f.Item3)), R(0x20, 1, U32(f.Item4)));
            Item(root, "Categories", "x0_5.olk14Category", R(0x20, 0, U32(5)), R(0x1F, 1, Text("Work")));

            Item(root, "Messages", "x0_101.olk14Message", R(0x20, 0, U32(101)), R(0x03, 1, U32(11)), R(0x1F, 1, Text("Quarterly figures")),
                R(0x1F, 2, Text("See attached.")), R(0x0D, 1, People(("Ann Lee", "ann@example.org", -1))),
                R(0x0D, 0x0B, People(("Bob", "bob@example.org", -1), ("Cy", "cy@example.org", -1))), R(0x0D, 0x0C, People(("Dee", "dee@example.org", -1))),
                R(0x07, 1, Date(Sent)), R(0x07, 2, Date(Sent.AddMinutes(5))), R(0x0B, 0x7D, new byte[] { 0 }), R(0x02, 0x81, U16(4)),
                R(0x0D, 0x80, U32(5)), R(0x0D, 0x21, Attachments(("notes.txt", 5))), R(0x03, 7, U32(7)),
                R(0x1E, 6, Ascii("BEGIN:VCALENDAR\r\nEND:VCALENDAR\r\n")));
            Write(root, "Message Attachments", "x26_5.olk14MsgAttach", Ascii("Content-type: text/plain\r\nContent-transfer-encoding: base64\r\r" + Convert.ToBase64String(Encoding.UTF8.GetBytes("first line"))));
            Write(root, "Message Sources", "x27_7.olk14MsgSource", Join(new byte[20], Ascii("From: Ann Lee <ann@example.org>\r\nTo: Bob <bob@example.org>, Cy <cy@example.org>\r\n"
                + "Cc: Dee <dee@example.org>\r\nSubject: Quarterly figures\r\nDate: Mon, 04 Mar 2024 09:30:00 +0000\r\nMessage-ID: <q1@example.org>\r\n\r\nSee attached.\r\n")));
            Item(root, "Messages", "x0_102.olk14Message", R(0x20, 0, U32(102)), R(0x03, 1, U32(99)), R(0x1F, 1, Text("Lost and found")),
                R(0x1F, 2, Text("Where am I?")), R(0x0D, 1, People(("Eve", "eve@example.org", -1))), R(0x0D, 0x0B, People(("Bob", "bob@example.org", -1))),
                R(0x07, 2, Date(Sent)));

            Item(root, "Events", "x0_301.olk14Event", R(0x20, 0, U32(301)), R(0x03, 1, U32(20)), R(0x1F, 2, Text("Team meeting")),
                R(0x1F, 4, Text("Room 4")), R(0x1F, 1, Text("Weekly sync")), R(0x03, 0x17, Minutes(Start)), R(0x03, 0x18, Minutes(Start.AddHours(1))),
                R(0x0D, 9, Blob(R(0x74, 0x7A, Ascii("America/New_York")))), R(0x0B, 3, new byte[] { 1 }),
                R(0x0D, 2, Blob(R(0x02, 0, U16(0x200B)), R(0x03, 2, U32(1)), R(0x03, 3, U32(0x2023)), R(0x03, 7, U32(0x04)), R(0x03, 0x0F, Minutes(Start)))),
                R(0x1E, 1, Ascii("ann@example.org")), R(0x0D, 1, People(("Ann Lee", "ann@example.org", -1))),
                R(0x0D, 0x0B, People(("Bob", "bob@example.org", 0), ("Cy", "cy@example.org", 1))), R(0x03, 0x1D, U32(2)),
                R(0x0D, 0x80, U32(5)), R(0x0D, 0x82, U32(9)));
            string name = "=?UTF8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes("agenda.txt")) + "?=\"";
            Write(root, "Calendar Attachments", "x29_9.olk14CalAttach", Ascii("content-type: application/octet-stream; name=\"" + name
                + "\r\ncontent-transfer-encoding: base64\r\ncontent-disposition: attachment; filename=\"" + name + "\r\n\r\n"
                + Convert.ToBase64String(Encoding.UTF8.GetBytes("1. budget")) + "\r\n"));

            Item(root, "Contacts", "x0_401.olk14Contact", R(0x20, 0, U32(401)), R(0x03, 1, U32(30)), R(0x1F, 1, Text("Dana")), R(0x1F, 2, Text("Ray")),
                R(0x1D, 0x66, Ascii("dana@work.example")), R(0x1D, 0x68, Ascii("dana@home.example")), R(0x1F, 0x14, Text("Acme")),
                R(0x1F, 0x21, Text("555-0100")), R(0x03, 0xE8, U32(3)), R(0x0D, 0x80, U32(5)));
            Write(root, "Images", "x22_3.olk14Image", Join(new byte[4], U32(6), new byte[12], Ascii("JFIF..")));

            Item(root, "Notes", "x0_501.olk14Note", R(0x20, 0, U32(501)), R(0x03, 1, U32(40)), R(0x1F, 1, Text("Shopping")),
                R(0x1F, 6, Text("milk, eggs")), R(0x07, 3, Date(Sent)), R(0x07, 0x80, Date(Sent.AddDays(1))), R(0x0D, 0x80, U32(5)));
            Item(root, "Tasks", "x0_601.olk14Task", R(0x20, 0, U32(601)), R(0x03, 1, U32(50)), R(0x1F, 1, Text("File report")),
                R(0x02, 0x81, U16(2)), R(0x07, 5, Date(Start.Date)), R(0x07, 12, Date(Sent.Date)), R(0x0B, 8, new byte[] { 0 }),
                R(0x07, 11, Date(Start)), R(0x0D, 0x80, U32(5)));
            return root;
        }
    }
}
