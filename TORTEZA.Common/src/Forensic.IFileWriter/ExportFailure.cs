/*
 * Declares a callback type that receives one ItemInfo and returns nothing.
 */
using Forensic.FileCommon;

namespace Forensic.IFileWriter
{
    public delegate void ExportFailure(ItemInfo p_Info);
}
