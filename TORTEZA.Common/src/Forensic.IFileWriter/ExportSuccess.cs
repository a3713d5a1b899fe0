/*
 * Declares a callback type with the same ItemInfo signature as ExportFailure.
 */
using Forensic.FileCommon;

namespace Forensic.IFileWriter
{
    public delegate void ExportSuccess(ItemInfo p_Info);
}
