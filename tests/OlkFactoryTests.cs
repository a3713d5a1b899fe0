using System;
using System.IO;
using OLKFileReader;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;
using Xunit;

namespace Tests
{
    public class OlkFactoryTests
    {
        // The keys each reader's constructor accepts (OLKReader11.cs, OLKReader16.cs).
        const string Key14 = "<READER_ACCESS_KEY>";
        const string Key15 = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";

        /// <summary>
        /// The factory picks the reader by the store's files: a folder holding an .olk14 file, a
        /// folder holding an .olk15 file, a single .olk15 file; and gives null for a folder with
        /// neither, a missing path and a key the reader refuses.
        /// </summary>
        [Theory]
        [InlineData("Messages/0T/0B/0M/0K/x1.olk14Message", "", Key14, "OLKReader11")]
        [InlineData("Messages/1/a.olk15Message", "", Key15, "OLKReader16")]
        [InlineData("Messages/1/a.olk15Message", "Messages/1/a.olk15Message", Key15, "OLKReader16")]
        [InlineData("Messages/1/a.eml", "", Key15, null)]
        [InlineData("Messages/1/a.olk15Message", "missing", Key15, null)]
        [InlineData("Messages/1/a.olk15Message", "", "wrong", null)]
        [InlineData("Messages/0T/0B/0M/0K/x1.olk14Message", "", Key15, null)]
        public void FactoryPicksReaderByStoreFiles(string storeFile, string source, string key, string expected)
        {
            string root = Path.Combine(Path.GetTempPath(), "olkfactory-" + Guid.NewGuid().ToString("N"));
            try
            {
                string file = Path.Combine(root, storeFile);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, new byte[0]);
                CreateParam param = new CreateParam { m_strSourcePath = Path.Combine(root, source), m_strDestinationPath = root };
                IReader2 reader = new OLKFileReaderFactory().CreateInstance(param, key);
                Assert.Equal(expected, reader == null ? null : reader.GetType().Name);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
