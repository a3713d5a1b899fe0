namespace TORTEZA.FileSystemItems
{
    /// <summary>The kinds of files a scan reports: all, or those whose extension a set flag names.</summary>
    public class ScanFilter
    {
        public bool OLK;
        public bool ALL;
        public bool EDB;
        public bool OST;
        public bool PST;
        public bool BAT;
        public bool DBX;
        public bool MBOX;
        public bool EML;
        public bool MSG;
        public bool NSF;
        public bool OLM;
    }
}
