/*
 * Declares a callback type that receives one Folder and returns nothing.
 */
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
    public delegate void FolderFound(Folder p_objFolder);
}
