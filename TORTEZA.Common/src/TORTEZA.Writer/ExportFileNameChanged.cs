/*
 * Declares a no-argument callback type, unlike Forensic.IFileWriter's version, which takes
 * ExportFileInfo.
 */
namespace TORTEZA.Writer
{
    public delegate void ExportFileNameChanged();
}
