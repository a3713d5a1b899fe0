// Stands in for SevenZipSharp's SevenZip.InArchiveFormat: the disk-image formats 7-Zip reports.
namespace SevenZip
{
    public enum InArchiveFormat
    {
        Dmg,
        Hfs,
        Iso,
        Apm,
        Gpt,
        Mbr,
        Udf
    }
}
