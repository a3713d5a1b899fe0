namespace Forensic.FileCommon
{
    public class CSVSettings
    {
        /// <summary>
        /// Path of the CSV file written when Commit is given no path.
        /// </summary>
        public string m_strDestinationPath;
    }
}
