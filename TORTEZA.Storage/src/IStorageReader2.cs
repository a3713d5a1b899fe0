using System.Collections.Generic;
using System.Linq;
using TORTEZA.FileSystemItems;

namespace TORTEZA.Storage
{
    /// <summary>
    /// Extends IStorageReader with bulk and folder-level reads that share a StorageParams2 object.
    /// GetAllFiles and GetFolderFiles hand results back through that object rather than a return
    /// value, so callers must read it after the call.
    /// </summary>
    public interface IStorageReader2 : IStorageReader
    {
        /// <summary>
        /// Gets all files from storage media. CAUTION: it would take a while to retrieve all files from a particular storage media, so it is important to decide at design stage whether it would be better to 
        /// retrieve files one by one depending on the user's action or retrieve all files in one go.
        /// </summary>
        /// <param name="p_objStorageParams2">Storage parameters. The object would contain all files once the method returns.</param>
        void GetAllFiles(StorageParams2 p_objStorageParams2);

        /// <summary>
        /// Gets array of file objects specified by their IDs from storage media.
        /// </summary>
        /// <param name="p_objFileIDs">Files' IDs.</param>
        /// <param name="p_objStorageParams2">Storage parameters.</param>
        SysFile[] GetFiles(FileID[] p_objFileIDs, StorageParams2 p_objStorageParams2);

        /// <summary>
        /// Gets all files in specified folder without moving to subfolders.
        /// </summary>
        /// <param name="p_objFolderID">ID of a folder in question.</param>
        /// <param name="p_objStorageParams2">Storage parameters and retrieved files would be passed through this parameter.</param>
        bool GetFolderFiles(FolderID p_objFolderID, StorageParams2 p_objStorageParams2);

        /// <summary>
        /// Gets subfolders of specified folder
        /// </summary>
        List<SysFolder> GetSubFolders(FolderID p_objFolderID, StorageParams2 p_objStorageParams2);
    }
}
