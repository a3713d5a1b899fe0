/*
 * Builds small Apple disk images in memory and runs the DMG reader's scan, read, save, search,
 * filter and error paths against them. U appends big-endian integers and underlies Fork, Node and
 * HeaderNode, which Volume combines into an HFS+ volume; RawImage and UdifImage wrap that volume
 * in the two container forms. Scan writes an image to its own temp folder, collects the reader's
 * partition, folder and file events into a ScanRun and runs a pre-sort scan. Dispose deletes every
 * folder Scan made, and xUnit calls it after each test on a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TORTEZA.FileSystemItems;
using Xunit;

namespace Tests
{
    /// <summary>The DMG reader's jobs on images made here: a raw Apple-partition-map image with an
    /// HFS+ volume (parsed in place) and a UDIF image of the same volume (opened by 7-Zip).</summary>
    public class DmgTests : IDisposable
    {
        /// <summary>
        /// Every temp folder Scan creates, so that Dispose can remove them all along with the
        /// reader's saved files.
        /// </summary>
        readonly List<string> m_lstDirs = new List<string>();
        /// <summary>
        /// All volume timestamps derive from T0: each catalog record stores T0, T0+1h, T0+2h and
        /// T0+3h.
        /// </summary>
        static readonly DateTime T0 = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc);
        /// <summary>
        /// 10000 bytes fill two 4096-byte blocks and 1808 bytes of a third, so the file needs the
        /// three blocks its extents give and reports 12288 bytes on disk.
        /// </summary>
        static readonly byte[] Pst = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
        static readonly byte[] Eml = Encoding.ASCII.GetBytes("From: a@b\r\n\r\nhello\r\n");
        /// <summary>
        /// Larger than any 32-bit value (2^32 + 5), so it checks that a file size is read in full
        /// 64 bits.
        /// </summary>
        const long BigSize = 0x100000005;
        const string Root = @"\img.dmg\Device0\Root-Folder0";

        class ScanRun
        {
            public DMGReader.DMGReader Reader;
            public bool Result;
            public List<PartitionInfo> Partitions = new List<PartitionInfo>();
            public List<SysFolder> Folders = new List<SysFolder>();
            public List<SysFile> Files = new List<SysFile>();
        }

        public void Dispose()
        {
            foreach (string strDir in m_lstDirs)
                Directory.Delete(strDir, true);
        }

        /// <summary>
        /// Flag names must match ScanFilter fields exactly, case included; an unknown one makes
        /// SetValue throw before any scan. The tmp subfolder named as temp storage is not created
        /// here.
        /// </summary>
        ScanRun Scan(byte[] p_btImage, string p_strFlags)
        {
            string strDir = Path.Combine(Path.GetTempPath(), "dmgtests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            m_lstDirs.Add(strDir);
            File.WriteAllBytes(Path.Combine(strDir, "img.dmg"), p_btImage);
            ScanFilter objFilter = new ScanFilter();
            foreach (string strFlag in p_strFlags.Split(','))
                typeof(ScanFilter).GetField(strFlag).SetValue(objFilter, true);
            ScanRun objRun = new ScanRun();
            objRun.Reader = new DMGReader.DMGReader(new FileSystemReaderParams { DriveFilePath = Path.Combine(strDir, "img.dmg") });
            objRun.Reader.ePartitionFound += objRun.Partitions.Add;
            objRun.Reader.eFolderFound += objRun.Folders.Add;
            objRun.Reader.eFileFound += objRun.Files.Add;
            objRun.Result = objRun.Reader.Scan(new FSReaderScanParams { ScanFilter = objFilter, TmpStoragePath = Path.Combine(strDir, "tmp"), ScanMode = SCAN_MODE.PRE_SORT_SCAN });
            return objRun;
        }

        /// <summary>
        /// Appends p_lngValue as p_intBytes big-endian bytes, most significant first; e.g. U(lst,
        /// 0x1234, 2) adds 0x12, 0x34. Bytes beyond the eighth are written as zero explicitly
        /// because C# masks a long shift count to six bits, so a shift by 64 would bring the value
        /// back. That is what lets U(lst, 0, 60) serve as padding. It returns the same list, so
        /// calls nest.
        /// </summary>
        static List<byte> U(List<byte> p_lst, long p_lngValue, int p_intBytes)
        {
            for (int i = p_intBytes - 1; i >= 0; i--)
                p_lst.Add(i < 8 ? (byte)(p_lngValue >> (8 * i)) : (byte)0);
            return p_lst;
        }

        /// <summary>
        /// Builds an 80-byte fork record: 8-byte logical size, 4 zero bytes, a 4-byte total block
        /// count summed from every second extent value, then eight start/count extent pairs padded
        /// with zeros. Fork(10000, 11, 2, 14, 1) gives a block total of 3: blocks 11 and 12, then
        /// block 14.
        /// </summary>
        static List<byte> Fork(long p_lngSize, params int[] p_arrExtents)
        {
            List<byte> lst = U(U(U(new List<byte>(), p_lngSize, 8), 0, 4), p_arrExtents.Where((v, i) => i % 2 == 1).Sum(), 4);
            for (int i = 0; i < 16; i++)
                U(lst, i < p_arrExtents.Length ? p_arrExtents[i] : 0, 4);
            return lst;
        }

        /// <summary>
        /// Lays out one 4096-byte node: an 8-byte zero start, the kind and height bytes, the record
        /// count in the top 16 bits of the next four bytes, then the records from offset 14. The
        /// offset table grows backwards from the node's end and has one entry more than there are
        /// records, the last marking where free space starts. Two records of 10 and 20 bytes give
        /// offsets 14, 24 and 44 at bytes 4094, 4092 and 4090.
        /// </summary>
        static byte[] Node(int p_intKind, int p_intHeight, List<byte[]> p_lstRecords)
        {
            byte[] btNode = new byte[4096];
            U(U(U(new List<byte>(), 0, 8), p_intKind, 1), p_intHeight, 1).Concat(U(new List<byte>(), p_lstRecords.Count << 16, 4)).ToArray().CopyTo(btNode, 0);
            int intOffset = 14;
            for (int i = 0; i <= p_lstRecords.Count; i++)
            {
                U(new List<byte>(), intOffset, 2).ToArray().CopyTo(btNode, 4096 - 2 * (i + 1));
                if (i < p_lstRecords.Count)
                {
                    p_lstRecords[i].CopyTo(btNode, intOffset);
                    intOffset += p_lstRecords[i].Length;
                }
            }
            return btNode;
        }

        /// <summary>
        /// Builds a header node of kind 1 whose first record holds the tree depth, the root node
        /// number (written again as first and last leaf), the node size and the node count; its
        /// second and third records are all zero.
        /// </summary>
        static byte[] HeaderNode(int p_intDepth, int p_intRoot, int p_intNodes)
        {
            List<byte> lst = U(U(U(U(U(new List<byte>(), p_intDepth, 2), p_intRoot, 4), 0, 4), p_intRoot, 4), p_intRoot, 4);
            U(U(U(U(U(U(U(U(lst, 4096, 2), 516, 2), p_intNodes, 4), 0, 4), 0, 6), 0, 1), 0xCF, 1), 6, 4);
            return Node(1, 0, new List<byte[]> { U(lst, 0, 64).ToArray(), new byte[128], new byte[256] });
        }

        /// <summary>
        /// An HFS+ volume of 4096-byte blocks: header at 1024, extents tree at block 2, an 8-node
        /// catalog at block 3 whose only leaf is node 1, files from block 11. "Sub" has a lower
        /// id than its parent, so its file and its folder "Inner" come before it in the catalog.
        /// </summary>
        static byte[] Volume(bool p_blBig)
        {
            // Ids, parents and names of the catalog entries; a null Data marks a folder, and
            // Extents lists start-block and block-count pairs. Id 2 with parent 1 is the volume's
            // root folder.
            var lstItems = new List<(int Id, int Parent, string Name, byte[] Data, long Size, int[] Extents)>
            {
                (2, 1, "TESTVOL", null, 0, null),
                (17, 2, "Mail", null, 0, null),
                (16, 17, "Sub", null, 0, null),
                (23, 16, "Inner", null, 0, null),
                (18, 17, "box.pst", Pst, Pst.Length, new[] { 11, 2, 14, 1 }),
                (19, 16, "m1.eml", Eml, Eml.Length, new[] { 15, 1 }),
                (20, 2, "readme.txt", Eml, Eml.Length, new[] { 16, 1 }),
                (21, 2, "日本.eml", Eml, Eml.Length, new[] { 17, 1 }),
            };
            if (p_blBig)
                lstItems.Add((22, 17, "big.ost", Eml, BigSize, new[] { 18, 1 }));
            // 32 blocks of 4096 bytes: the header sits in block 0 at byte 1024, the catalog fills
            // blocks 3 to 10, and file data uses blocks 11 to 18.
            byte[] btVolume = new byte[32 * 4096];
            // HFS+ dates count seconds from the start of 1904 UTC, and the stamps below store them
            // in 4 bytes.
            long lngT0 = (long)(T0 - new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            List<byte[]> lstRecords = new List<byte[]>();
            // Catalog records must be sorted by parent id and then by name; e.g. the records under
            // parent 16 (Inner, m1.eml) come before those under 17 (box.pst, Sub).
            foreach (var objItem in lstItems.OrderBy(i => i.Parent).ThenBy(i => i.Name.ToUpperInvariant()))
            {
                byte[] btName = Encoding.BigEndianUnicode.GetBytes(objItem.Name);
                // The key holds its length (6 plus the name's bytes, 14 for "Mail"), the parent id
                // and the name's length in UTF-16 units, then the name in big-endian UTF-16.
                List<byte> lst = U(U(U(new List<byte>(), 6 + btName.Length, 2), objItem.Parent, 4), objItem.Name.Length, 2);
                lst.AddRange(btName);
                // Record type 1 for a folder, 2 for a file, then the entry's own id.
                U(U(U(lst, objItem.Data == null ? 1 : 2, 2), 0, 6), objItem.Id, 4);
                // Four 4-byte stamps at T0 plus 0, 1, 2 and 3 hours; the tests expect the first as
                // Created, the second as Modified and the fourth as LastAccess.
                for (int h = 0; h < 4; h++)
                    U(lst, lngT0 + 3600 * h, 4);
                U(lst, 0, 60);
                if (objItem.Data != null)
                {
                    // A file gets its data fork and then an 80-byte all-zero fork; the loop below
                    // copies its content into the blocks its extents name.
                    lst.AddRange(Fork(objItem.Size, objItem.Extents));
                    U(lst, 0, 80);
                    // intPos walks through the file while i walks the extent pairs. For box.pst,
                    // bytes 0 to 8191 go to blocks 11 and 12 and the last 1808 go to block 14,
                    // with Math.Min cutting the final copy at the data's end; block 13 stays zero.
                    for (int i = 0, intPos = 0; i < objItem.Extents.Length; intPos += objItem.Extents[i + 1] * 4096, i += 2)
                        Array.Copy(objItem.Data, intPos, btVolume, objItem.Extents[i] * 4096, Math.Min(objItem.Extents[i + 1] * 4096, objItem.Data.Length - intPos));
                }
                lstRecords.Add(lst.ToArray());
            }
            // The extents tree header goes to block 2 with no root; the catalog header goes to
            // block 3 and names node 1 as root of an 8-node tree. Node 1 lies one node size past
            // block 3, so the leaf is written at block 4.
            HeaderNode(0, 0, 1).CopyTo(btVolume, 2 * 4096);
            HeaderNode(1, 1, 8).CopyTo(btVolume, 3 * 4096);
            Node(0xFF, 1, lstRecords).CopyTo(btVolume, 4 * 4096);
            List<byte> lstHeader = U(U(U(U(new List<byte>(), 0x482B, 2), 4, 2), 0x100, 4), 0, 8);
            U(U(U(U(lstHeader, lngT0, 4), lngT0, 4), 0, 4), lngT0, 4);
            // File and folder counts (the root folder is not counted among folders), block size
            // 4096 and 32 total blocks, among other header fields.
            U(U(U(U(U(U(U(U(U(U(U(lstHeader, lstItems.Count(i => i.Data != null), 4), lstItems.Count(i => i.Data == null) - 1, 4), 4096, 4), 32, 4), 0, 4), 20, 4), 4096, 4), 4096, 4), 30, 4), 1, 4), 1, 8);
            // Three forks follow: one block at block 1, the extents tree at block 2 and the
            // 8-block catalog at block 3, matching where the node headers above were written.
            U(lstHeader, 0, 32).AddRange(Fork(4096, 1, 1).Concat(Fork(4096, 2, 1)).Concat(Fork(8 * 4096, 3, 8)).Concat(new byte[160]));
            lstHeader.ToArray().CopyTo(btVolume, 1024);
            return btVolume;
        }

        /// <summary>A raw image: "ER" driver map, a partition map of 63 sectors, the volume at sector 64.</summary>
        static byte[] RawImage(bool p_blBig)
        {
            byte[] btVolume = Volume(p_blBig);
            // 0x8000 bytes of maps plus the 131072-byte volume make 163840 bytes, or 320 sectors,
            // the count written into the first sector's header.
            byte[] btImage = new byte[0x8000 + btVolume.Length];
            U(U(U(new List<byte>(), 0x4552, 2), 512, 2), btImage.Length / 512, 4).ToArray().CopyTo(btImage, 0);
            string[,] arrEntries = { { "1", "63", "Apple", "Apple_partition_map" }, { "64", (btVolume.Length / 512).ToString(), "disk image", "Apple_HFS" } };
            for (int i = 0; i < 2; i++)
            {
                // Each entry takes a sector of its own, sectors 1 and 2; the second gives the
                // volume a start of 64 and a length of 256 sectors.
                List<byte> lst = U(U(U(U(U(new List<byte>(), 0x504D, 2), 0, 2), 2, 4), int.Parse(arrEntries[i, 0]), 4), int.Parse(arrEntries[i, 1]), 4);
                lst.AddRange(Encoding.ASCII.GetBytes(arrEntries[i, 2].PadRight(32, '\0') + arrEntries[i, 3].PadRight(32, '\0')));
                lst.ToArray().CopyTo(btImage, 0x200 * (i + 1));
            }
            btVolume.CopyTo(btImage, 0x8000);
            return btImage;
        }

        /// <summary>A UDIF image: the volume as one raw chunk, the blkx plist, the "koly" trailer.</summary>
        static byte[] UdifImage()
        {
            // The file is the volume, then the plist, then a 512-byte trailer. The block table,
            // Base64-encoded into the plist's Data element, describes the volume's 256 sectors as
            // one chunk at file offset 0 with the volume's length.
            byte[] btVolume = Volume(false);
            long lngSectors = btVolume.Length / 512;
            List<byte> lstMish = U(U(U(U(U(U(U(new List<byte>(), 0x6D697368, 4), 1, 4), 0, 8), lngSectors, 8), 0, 8), 0x208, 4), 0, 4 + 24 + 8 + 128);
            U(U(U(U(U(U(U(U(lstMish, 2, 4), 1, 4), 0, 4), 0, 8), lngSectors, 8), 0, 8), btVolume.Length, 8), 0xFFFFFFFF, 4);
            U(U(U(U(U(lstMish, 0, 4), lngSectors, 8), 0, 8), btVolume.Length, 8), 0, 8);
            byte[] btPlist = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict><key>resource-fork</key><dict><key>blkx</key><array><dict>"
                + "<key>Attributes</key><string>0x0050</string><key>CFName</key><string>disk image (Apple_HFS : 0)</string><key>Data</key><data>" + Convert.ToBase64String(lstMish.ToArray())
                + "</data><key>ID</key><string>0</string><key>Name</key><string>disk image (Apple_HFS : 0)</string></dict></array></dict></dict></plist>");
            // The trailer gives the volume's length as the data fork length and as the plist's
            // offset, together with the plist's size, so the plist can be located from the end of
            // the file.
            List<byte> lstKoly = U(U(U(U(U(U(new List<byte>(), 0x6B6F6C79, 4), 4, 4), 512, 4), 1, 4), 0, 16), btVolume.Length, 8);
            U(U(U(U(U(U(U(lstKoly, 0, 16), 1, 4), 1, 4), 0, 16 + 136), btVolume.Length, 8), btPlist.Length, 8), 0, 120 + 136);
            U(U(U(lstKoly, 1, 4), lngSectors, 8), 0, 12);
            return btVolume.Concat(btPlist).Concat(lstKoly).ToArray();
        }

        [Fact]
        public void Scan_RawImage_ReportsPartitionFoldersAndFiles()
        {
            // The partition map yields one partition, Device0, and Root itself appears among the
            // folder paths. Sub's file and its folder Inner are found even though Sub's own record
            // comes after theirs.
            ScanRun objRun = Scan(RawImage(false), "ALL");

            Assert.True(objRun.Result);
            Assert.Equal("Device0", objRun.Partitions.Single().PartitionLabel);
            Assert.Equal(new[] { Root, Root + @"\TESTVOL", Root + @"\TESTVOL\Mail", Root + @"\TESTVOL\Mail\Sub", Root + @"\TESTVOL\Mail\Sub\Inner" }, objRun.Folders.Select(f => f.FolderPath).OrderBy(s => s));
            Assert.Equal(new[] { "box.pst", "m1.eml", "readme.txt", "日本.eml" }, objRun.Files.Select(f => f.Name).OrderBy(s => s, StringComparer.Ordinal));
            SysFile objBox = objRun.Files.Single(f => f.Name == "box.pst");
            Assert.Equal(Root + @"\TESTVOL\Mail", objBox.FolderPath);
            Assert.Equal(10000, objBox.ActualSize);
            // 12288 is the three blocks of the extents, against 10000 bytes of content.
            Assert.Equal(12288, objBox.SizeOnDisk);
            Assert.Equal(Root + @"\TESTVOL\Mail\Sub", objRun.Files.Single(f => f.Name == "m1.eml").FolderPath);

            // Every block after the catalog's leaf holds data up to the image's end, so the
            // catalog walk meets the end of the stream before a zero block.
            byte[] btFull = RawImage(false);
            // Sets one bit in byte 19 of every block from the volume's block 5 on, so no block
            // after the leaf is all zero.
            for (int i = 0x8000 + 5 * 4096 + 16; i < btFull.Length; i += 4096)
                btFull[i + 3] |= 1;
            ScanRun objFull = null;
            // The scan runs on a background thread with a 60-second Join, so a walk that never
            // ends fails the test instead of hanging the run.
            System.Threading.Thread objThread = new System.Threading.Thread(() => objFull = Scan(btFull, "ALL")) { IsBackground = true };
            objThread.Start();
            Assert.True(objThread.Join(60000));
            Assert.Equal(objRun.Files.Select(f => f.Name).OrderBy(s => s), objFull.Files.Select(f => f.Name).OrderBy(s => s));
        }

        [Fact]
        public void Read_RawImage_ReturnsFileBytesAcrossExtents()
        {
            ScanRun objRun = Scan(RawImage(false), "ALL");
            FileID objBox = objRun.Files.Single(f => f.Name == "box.pst").FileID;
            byte[] btBuffer;

            // Offset 6000 lies in block 12; the 4000 bytes run to the end of that block at file
            // byte 8191, then continue at block 14, skipping block 13, up to the file's end at
            // 10000.
            Assert.Equal(4000, objRun.Reader.Read(objBox, out btBuffer, 6000, 4000));
            Assert.Equal(Pst.Skip(6000), btBuffer);
            // A one-extent file gives no bytes past its extent (the next block is readme.txt's).
            Assert.Equal(4096, objRun.Reader.Read(objRun.Files.Single(f => f.Name == "m1.eml").FileID, out btBuffer, 0, 8192));
        }

        [Fact]
        public void Save_PstFilter_SavesTheMailStoreByteForByte()
        {
            // With only PST set, box.pst is the one file reported, and its saved copy must equal
            // Pst exactly.
            ScanRun objRun = Scan(RawImage(false), "PST");

            SysFile objBox = objRun.Files.Single();
            Assert.Equal("box.pst", objBox.Name);
            Assert.Equal(Pst, File.ReadAllBytes(objBox.SavedFilePath));
        }

        [Fact]
        public void Search_FindsFilesByNameAndDateRange()
        {
            ScanRun objRun = Scan(RawImage(false), "ALL");
            List<SysFile> lstFound = new List<SysFile>();
            objRun.Reader.eFileFound += lstFound.Add;
            // Searches every folder the scan reported; ".EML" finds both lowercase .eml names, so
            // the match ignores case.
            SearchReaderParams objSearch = new SearchReaderParams { FoldersToSearch = objRun.Folders.Cast<object>().ToList(), TextToSearch = ".EML" };

            objRun.Reader.Search(objSearch);
            Assert.Equal(new[] { "m1.eml", "日本.eml" }, lstFound.Select(f => f.Name).OrderBy(s => s, StringComparer.Ordinal));
            lstFound.Clear();
            objSearch.TextToSearch = null;
            objSearch.FilterType = FilterType.LASTACCESS;
            // From equal to To at T0+3h matches the last-access stamp of all four files; the
            // window from 1.5h to 2.5h below holds no file's last access, so nothing is found.
            objSearch.From = objSearch.To = T0.AddHours(3);
            objRun.Reader.Search(objSearch);
            Assert.Equal(4, lstFound.Count);
            lstFound.Clear();
            objSearch.From = T0.AddHours(1.5);
            objSearch.To = T0.AddHours(2.5);
            objRun.Reader.Search(objSearch);
            Assert.Empty(lstFound);
        }

        [Fact]
        public void SevenZipImage_ScansSavesAndGetsMailFiles()
        {
            // The UDIF image goes through the 7-Zip path; the EML filter leaves the two .eml
            // files, with the same folder, dates and content as in the raw image.
            ScanRun objRun = Scan(UdifImage(), "EML");

            Assert.True(objRun.Result);
            Assert.Equal(new[] { "m1.eml", "日本.eml" }, objRun.Files.Select(f => f.Name).OrderBy(s => s, StringComparer.Ordinal));
            SysFile objMail = objRun.Files.Single(f => f.Name == "m1.eml");
            Assert.Equal(Root + @"\TESTVOL\Mail\Sub", objMail.FolderPath);
            Assert.Equal(T0, objMail.Created.ToUniversalTime());
            Assert.Equal(Eml, File.ReadAllBytes(objMail.SavedFilePath));
            // GetFiles must hand back the very SysFile object reported during the scan.
            Assert.Same(objMail, objRun.Reader.GetFiles(new[] { objMail.FileID }).Single());
        }

        [Fact]
        public void Filter_ReportsOnlyTheKindsAsked()
        {
            // big.ost exists only in the big image; the EML,OST filter leaves out box.pst and
            // readme.txt.
            ScanRun objRun = Scan(RawImage(true), "EML,OST");

            Assert.Equal(new[] { "big.ost", "m1.eml", "日本.eml" }, objRun.Files.Select(f => f.Name).OrderBy(s => s, StringComparer.Ordinal));
        }

        [Fact]
        public void Scan_DecodesHfsNamesDatesAndSizes()
        {
            ScanRun objRun = Scan(RawImage(true), "ALL");

            SysFile objMail = objRun.Files.Single(f => f.Name == "m1.eml");
            // Created, Modified and LastAccess map to the stamps 0, 1 and 3 hours after T0, for
            // files and folders alike.
            Assert.Equal(new[] { T0, T0.AddHours(1), T0.AddHours(3) }, new[] { objMail.Created, objMail.Modified, objMail.LastAccess });
            SysFolder objSub = objRun.Folders.Single(f => f.Name == "Sub");
            Assert.Equal(new[] { T0, T0.AddHours(1), T0.AddHours(3) }, new[] { objSub.Created, objSub.Modified, objSub.LastAccess });
            Assert.Equal(BigSize, objRun.Files.Single(f => f.Name == "big.ost").ActualSize);
        }

        [Fact]
        public void Scan_ErrorPaths_ReportNothing()
        {
            // Bytes that form no disk image still give a true result with no events, while a
            // one-byte file makes Scan return false.
            ScanRun objNoImage = Scan(Encoding.ASCII.GetBytes("this is no disk image"), "ALL");
            Assert.True(objNoImage.Result);
            Assert.Empty(objNoImage.Partitions);
            Assert.Empty(objNoImage.Folders);
            Assert.Empty(objNoImage.Files);

            Assert.False(Scan(new byte[1], "ALL").Result);

            byte[] btBuffer;
            // Read on a node number that no file has returns 0.
            Assert.Equal(0, Scan(RawImage(false), "ALL").Reader.Read(new FileID { FileNodeNumber = 999 }, out btBuffer, 0, 10));
        }
    }
}
