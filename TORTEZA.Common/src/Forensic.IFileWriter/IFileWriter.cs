using System;
using Forensic.FileCommon;

namespace Forensic.IFileWriter
{
    /// <summary>
    /// A file writer plug-in: takes records, writes them out on Commit and reports each item
    /// through the export events.
    /// </summary>
    public interface IFileWriter
    {
        void Initialize(InitializeParams p_objInitializeParams);

        bool AddItemList(AddItemParams[] p_objParams);

        bool AddItem(AddItemParams p_objParams);

        Guid GetWriterID();

        bool Commit(string p_strFilePath);

        void Release();

        bool DiskFullContinue { get; set; }

        event ExportSuccess OnExportSuccess;

        event ExportFailure OnExportFailure;

        event ExportFileNameChanged onExportFileNameChanged;

        event ExportDriveFull OnExportDriveFull;
    }
}
