/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Forensic.IFileWriter
{
    public delegate void ExportDriveFull();
}
