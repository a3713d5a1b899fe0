using TORTEZA.Reader.Reader2;

namespace OLKFileReader
{
    /// <summary>
    /// A reader of an Outlook for Mac store (OLKReader11 for .olk14, OLKReader16 for .olk15), as
    /// OLKFileReaderFactory hands it out.
    /// </summary>
    public interface IOLKReader : IReader2
    {
    }
}
