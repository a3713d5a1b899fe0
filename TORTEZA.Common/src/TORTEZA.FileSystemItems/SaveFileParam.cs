using System.Threading;

namespace TORTEZA.FileSystemItems
{
    /// <summary>A file to save; the saver writes the saved path back and sets m_objDone.</summary>
    public class SaveFileParam
    {
        public ManualResetEvent m_objDone;
        public SysFile m_objFile;
        public string m_strSavedFilePath;
        public SevenZip.ArchiveFileInfo m_objFileInfo;
    }
}
