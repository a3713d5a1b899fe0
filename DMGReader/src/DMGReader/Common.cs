/*
 * Shared names, and the XML file path joined from the running assembly's folder, an XML subfolder
 * and XML_File_NAME.
 */
namespace DMGReader
{
    internal class Common
    {
        internal const string DEVICE_NAME = "Device";
        internal const string ROOT_FOLDER = ".";
        internal const string ROOT_NODE = "Root-Folder";
        internal static string XML_File_NAME = "SupportedExtention.xml";
        internal static string TAG_NAME = "Extension";
        /// <summary>
        /// Must stay below XML_File_NAME: static initializers run in textual order, so placed above
        /// it the name would still be null here.
        /// </summary>
        internal static string XML_File_PATH = System.IO.Path.GetDirectoryName(
            System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\XML\\" +
            XML_File_NAME;
        internal const string _tempFolder = "OlKIdentity";
    }
}
