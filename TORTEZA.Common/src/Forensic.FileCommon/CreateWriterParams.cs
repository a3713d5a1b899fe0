/*
 * Wraps one CSVSettings value in a public field as a parameter object.
 */
namespace Forensic.FileCommon
{
    public class CreateWriterParams
    {
        public CSVSettings CSVSettings;
    }
}
