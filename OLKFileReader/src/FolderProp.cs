/*
 * Static property-name strings for folders, each holding its own field name, such as FolderId
 * holding "FolderId".
 */
namespace OLKFileReader
{
    public class FolderProp
    {
        public static string ParentId = "ParentId";
        public static string FolderName = "FolderName";
        public static string FolderId = "FolderId";
        public static string FolderType = "FolderType";
        public static string FolderCreationTime = "FolderCreationTime";
        public static string FolderModificationTime = "FolderModificationTime";       
    }

   
}
