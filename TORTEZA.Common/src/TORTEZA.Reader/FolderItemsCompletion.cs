using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
    /// <summary>Raised when every item of a folder has been reported.</summary>
    public delegate void FolderItemsCompletion(Folder p_objFolder);
}
