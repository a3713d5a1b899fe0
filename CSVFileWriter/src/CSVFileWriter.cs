/*
 * Abstract base for file writers that implements the writer interface. It leaves initialization,
 * adding items, committing, releasing and the writer id to subclasses. It also owns four export
 * events and a Raise method for each, which subclasses call so a handler runs only when one is
 * attached. A disk-full-continue flag is kept here and exposed through a property.
 */
using System;
using System.Windows.Forms;
using Forensic.FileCommon;
using Forensic.IFileWriter;

namespace CSVFileWriter
{
    public abstract class CSVFileWriter : IFileWriter
    {
        /// <summary>
        /// Public, and also the backing field of DiskFullContinue, so it can be changed either way.
        /// </summary>
        public bool m_blDiskFullContinue;

        public void RaiseOnExportSuccess(ItemInfo p_Info)
        {
            // Without this check, raising with no subscriber would throw a NullReferenceException.
            if (OnExportSuccess != null)
            {
                OnExportSuccess(p_Info);
            }
        }

        public void RaiseOnExportFailure(ItemInfo p_Info) { if (OnExportFailure != null) { OnExportFailure(p_Info); } }

        public void RaiseOnExportDriveFull() { if (OnExportDriveFull != null) { OnExportDriveFull(); } }

        public void RaiseOnFileNameChanged(ExportFileInfo p_objEptFileInfo) { if (onExportFileNameChanged != null) onExportFileNameChanged(p_objEptFileInfo); }

        public abstract void Initialize(Forensic.FileCommon.InitializeParams p_objInitializeParams);

        public abstract bool AddItemList(AddItemParams[] p_objParams);

        public abstract bool AddItem(AddItemParams p_objParams);

        public abstract Guid GetWriterID();

        public abstract bool Commit(string p_strFilePath);

        public abstract void Release();

        public event ExportSuccess OnExportSuccess;

        public event ExportFailure OnExportFailure;

        public event ExportFileNameChanged onExportFileNameChanged;

        public event ExportDriveFull OnExportDriveFull;

        public bool DiskFullContinue
        {
            get { return m_blDiskFullContinue; }
            set { m_blDiskFullContinue = value; }
        }
    }
}
