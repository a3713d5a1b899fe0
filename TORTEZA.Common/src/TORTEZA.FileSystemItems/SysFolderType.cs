/*
 * Marks a folder as ROOT_FOLDER, or as NONE, which is the default.
 */
namespace TORTEZA.FileSystemItems
{
    public enum SysFolderType
    {
        NONE,
        ROOT_FOLDER
    }
}
