/*
 * Declares a callback type that receives one ExportFileInfo and returns nothing.
 */
using Forensic.FileCommon;

namespace Forensic.IFileWriter
{
    public delegate void ExportFileNameChanged(ExportFileInfo p_objEptFileInfo);
}
