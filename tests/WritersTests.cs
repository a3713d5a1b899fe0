/*
 * Checks two contact writers that turn records into CSV files. The IFileWriter from
 * CSVFileWriterFactory writes its records when Commit is called, while YahooCSVWriter writes a row
 * to Contacts.csv as each contact is added. Each test gets its own temporary folder, removed in
 * Dispose. Record builds writer input from name and value pairs, and Fields parses output lines
 * back into fields so the tests can check quoting and column contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CSVFileWriter;
using Forensic.FileCommon;
using Forensic.IFileWriter;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.YahooCSVWriter;
using Xunit;

namespace Tests
{
    public class WritersTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes into its own uniquely
        /// named folder under the temp path and file names such as out.csv never clash.
        /// </summary>
        readonly string m_strFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "writers" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            // The recursive delete removes the CSV files the test left behind together with the
            // folder.
            Directory.Delete(m_strFolder, true);
        }

        /// <summary>
        /// Pairs the arguments as name, value, name, value: ("Name", "Ann", "Note", "x") gives two
        /// columns, and an odd trailing name is dropped by the integer halving.
        /// </summary>
        static AddItemParams Record(params string[] p_NamesAndValues)
        {
            FileItems.Record record = new FileItems.Record { m_ColumnList = new FileItems.Column[p_NamesAndValues.Length / 2] };
            for (int i = 0; i < record.m_ColumnList.Length; i++)
                record.m_ColumnList[i] = new FileItems.Column { m_strColumnName = p_NamesAndValues[2 * i], m_strColumnValue = p_NamesAndValues[2 * i + 1] };
            return new AddItemParams { objRecord = record };
        }

        IFileWriter CsvWriter(string p_strFileName)
        {
            // Only the destination path is set, so Commit(null) writes to this file.
            return new CSVFileWriterFactory().CreateInstance(new CreateWriterParams { CSVSettings = new CSVSettings { m_strDestinationPath = Path.Combine(m_strFolder, p_strFileName) } });
        }

        /// <summary>Splits one CSV line into its fields as a CSV reader does.</summary>
        static List<string> Fields(string p_strLine)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < p_strLine.Length; i++)
            {
                // Inside quotes a doubled quote yields one literal quote and skips the second. For
                // "x""y" with surrounding quotes, the first quote opens, x is kept, the pair gives
                // one quote, y is kept and the last quote closes, giving x"y.
                if (p_strLine[i] == '"' && quoted && i + 1 < p_strLine.Length && p_strLine[i + 1] == '"')
                    field.Append(p_strLine[++i]);
                else if (p_strLine[i] == '"')
                    quoted = !quoted;
                else if (p_strLine[i] == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                    field.Append(p_strLine[i]);
            }
            // The last field has no trailing comma and is added after the loop, so an empty line
            // gives one empty field.
            fields.Add(field.ToString());
            return fields;
        }

        [Fact]
        public void CsvWriterWritesRecordsOnCommitAndReportsEachItem()
        {
            IFileWriter writer = CsvWriter("out.csv");
            int successes = 0, failures = 0;
            writer.OnExportSuccess += info => successes++;
            writer.OnExportFailure += info => { failures++; Assert.Equal("Fail To Export", info.ErrorMsg); };
            writer.Initialize(new InitializeParams());

            // A record with columns succeeds and an empty AddItemParams returns false, but the
            // list call still returns true when one of its items is empty.
            Assert.True(writer.AddItem(Record("Name", "Ann", "Note", "x")));
            Assert.False(writer.AddItem(new AddItemParams()));
            Assert.True(writer.AddItemList(new[] { Record("Name", "Bob", "Note", "y"), new AddItemParams() }));
            // Two valid records give two success events, and the two empty items together give one
            // failure event.
            Assert.Equal(2, successes);
            Assert.Equal(1, failures);
            // Commit with null writes to the settings path: first a header of column names, then
            // one line per accepted record in the order added.
            Assert.True(writer.Commit(null));
            Assert.Equal(new[] { "Name,Note", "Ann,x", "Bob,y" }, File.ReadAllLines(Path.Combine(m_strFolder, "out.csv")));

            // Committing into a folder that does not exist returns false instead of throwing.
            Assert.False(writer.Commit(Path.Combine(m_strFolder, "missing", "out.csv")));
        }

        /// <summary>
        /// Each row gives a raw value and the exact second line written. Null becomes empty, and a
        /// comma or quote wraps the value in quotes with inner quotes doubled. CR and LF each
        /// become a tab, and percent escapes are decoded once, so %255C becomes %5C rather than a
        /// backslash.
        /// </summary>
        [Theory]
        [InlineData(null, "")]
        [InlineData("a,b", "\"a,b\"")]
        [InlineData("say \"hi\", ok", "\"say \"\"hi\"\", ok\"")]
        [InlineData("x\"y", "\"x\"\"y\"")]
        [InlineData("a\r\nb", "a\t\tb")]
        [InlineData("%2Fp%5Cq%25", "/p\\q%")]
        [InlineData("%255C%252F", "%5C%2F")]
        public void CsvWriterEscapesValues(string p_strValue, string p_strWritten)
        {
            IFileWriter writer = CsvWriter("v.csv");
            writer.AddItem(Record("V", p_strValue));
            writer.Commit(null);
            string line = File.ReadAllLines(Path.Combine(m_strFolder, "v.csv"))[1];
            Assert.Equal(p_strWritten, line);
            // Values with percent signs or line breaks are not written verbatim, so only the rest
            // are checked to parse back to themselves.
            if (p_strValue != null && !p_strValue.Contains("%") && !p_strValue.Contains("\n"))
                Assert.Equal(new List<string> { p_strValue }, Fields(line));
        }

        [Fact]
        public void YahooWriterWritesOneRowPerContact()
        {
            IWriter writer = new YahooCSVWriter(m_strFolder);
            CreateParams item = new CreateParams { DestinationFolderPath = m_strFolder, objGenericMsgItem = new ContactItem { FirstName = "Ann" } };
            // Each accepted contact is written at once with no commit step, and an item that is
            // not a ContactItem is refused.
            Assert.True(writer.AddItem(null, item));
            Assert.False(writer.AddItem(null, new CreateParams { DestinationFolderPath = m_strFolder, objGenericMsgItem = "not a contact" }));
            item.objGenericMsgItem = new ContactItem { FirstName = "Bob" };
            Assert.True(writer.AddItem(null, item));

            byte[] bytes = File.ReadAllBytes(Path.Combine(m_strFolder, "Contacts.csv"));
            // The file starts with the UTF-8 byte order mark.
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, new[] { bytes[0], bytes[1], bytes[2] });
            string[] lines = File.ReadAllLines(Path.Combine(m_strFolder, "Contacts.csv"));
            Assert.Equal(3, lines.Length);
            // The header has 66 columns, and the first name lands in the third field, at index 2.
            Assert.Equal(66, Fields(lines[0]).Count);
            Assert.Equal("Ann", Fields(lines[1])[2]);
            Assert.Equal("Bob", Fields(lines[2])[2]);

            // A second writer on the same folder starts Contacts(1).csv rather than appending, so
            // that file holds one header and one row.
            Assert.True(new YahooCSVWriter(m_strFolder).AddItem(null, item));
            Assert.Equal(2, File.ReadAllLines(Path.Combine(m_strFolder, "Contacts(1).csv")).Length);
        }

        [Fact]
        public void YahooWriterColumnRules()
        {
            // Values hold commas, quotes and line breaks to show that each column cleans them
            // differently.
            ContactItem contact = new ContactItem
            {
                Title = "Dr, Prof",
                FullName = "Ann, Lee",
                NickName = "the \"A\"",
                PrimaryTelephoneNumber = "1,2",
                BusinessAddress = "1 Road, Town",
                Notes = "one, two\nthree",
                InternetFreeBusyAddress = "http://fb,x",
                Birthday = new DateTime(1990, 3, 7),
                Attachments = new ArrayList { new Attachment { AsArray = new byte[] { 9 } }, new Attachment { AttachmentContactPhoto = true, AsArray = new byte[] { 1, 2, 3 } } },
            };
            contact.EmailList.AddRange(new[] { "a@x.com", "b,c@y.com" });
            contact.ContactList.Add("123");
            contact.URLList.Add("http://w");
            contact.XSOCIALPROFILE.AddRange(new[] { "s1", "s2" });
            new YahooCSVWriter(m_strFolder).AddItem(null, new CreateParams { DestinationFolderPath = m_strFolder, objGenericMsgItem = contact });

            string[] lines = File.ReadAllLines(Path.Combine(m_strFolder, "Contacts.csv"));
            List<string> header = Fields(lines[0]), row = Fields(lines[1]);
            // Data rows have one more field than the header, so the map pairs fields by position
            // only up to the header's count.
            Assert.Equal(header.Count + 1, row.Count);
            Dictionary<string, string> columns = new Dictionary<string, string>();
            for (int i = 0; i < header.Count; i++)
                columns[header[i]] = row[i];
            // Commas become slashes in Title and addresses, are removed in Full Name, Notes and
            // FBURL, and stay in Primary Phone. Quotes in Nickname become spaces, and so does the
            // newline in Notes.
            Assert.Equal("Dr/ Prof", columns["Title"]);
            Assert.Equal("Ann Lee", columns["Full Name"]);
            Assert.Equal("the  A ", columns["Nickname"]);
            Assert.Equal("1,2", columns["Primary Phone"]);
            Assert.Equal("1 Road/ Town", columns["Business Address"]);
            Assert.Equal("one two three", columns["Notes"]);
            Assert.Equal("http://fbx", columns["FBURL"]);
            Assert.Equal(" a@x.com; b,c@y.com;", columns["EmailAddress"]);
            Assert.Equal(" 123;", columns["Other Phone"]);
            Assert.Equal(" http://w;", columns["Web Page"]);
            Assert.Equal(" s1; s2;", columns["SOCIALPROFILE"]);
            // Birthday is written as month/day/year without leading zeros, while Anniversary, left
            // unset here, is empty.
            Assert.Equal("3/7/1990", columns["Birthday"]);
            Assert.Equal("", columns["Anniversary"]);
            // Photo is taken from the attachment flagged as the contact photo, not from the first
            // attachment.
            Assert.Equal("AQID", columns["Photo"]);
            Assert.Equal("", columns["REV"]);
            Assert.Equal("", columns["GaduGadu ID"]);
        }
    }
}
