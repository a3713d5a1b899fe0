using System.Collections.Generic;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.FileSystemItems
{
    /// <summary>What a scan reports, where it saves files and which readers' file types it knows.</summary>
    public class FSReaderScanParams
    {
        public ScanFilter ScanFilter;
        public string TmpStoragePath;
        public List<ReaderDetails> ReaderDetails;
        public SCAN_MODE ScanMode;
    }
}
