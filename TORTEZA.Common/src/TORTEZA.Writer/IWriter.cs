using System;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    /// <summary>
    /// A message writer plug-in: takes folders and items one by one and reports through the
    /// export events.
    /// </summary>
    public interface IWriter
    {
        bool AddFolder(Folder p_objFolder);

        bool AddItem(Folder p_objFolder, CreateParams p_objParams);

        Guid GetWriterID();

        void Release();

        bool DiskFullContinue { get; set; }

        event ExportDriveFull OnExportDriveFull;

        event ExportFailure OnExportFailure;

        event ExportSuccess OnExportSuccess;

        event ExportFileNameChanged onExportFileNameChanged;
    }
}
