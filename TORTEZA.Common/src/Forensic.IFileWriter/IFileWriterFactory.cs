using Forensic.FileCommon;

namespace Forensic.IFileWriter
{
    /// <summary>
    /// Base of each writer plug-in's factory: the host hands it the settings and gets the writer.
    /// </summary>
    public abstract class IFileWriterFactory
    {
        public abstract IFileWriter CreateInstance(CreateWriterParams p_objCreateParam);
    }
}
