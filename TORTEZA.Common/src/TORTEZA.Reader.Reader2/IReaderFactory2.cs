using TORTEZA.MailExaminerCommon;

namespace TORTEZA.Reader.Reader2
{
    /// <summary>
    /// Base of the reader plug-ins' factories: each creates its readers from a CreateParam and the
    /// caller's key.
    /// </summary>
    public abstract class IReaderFactory2
    {
        public abstract IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey);

        public abstract object InitialiseSession();

        public abstract IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams, string p_strKey);

        public abstract IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strKey);

        public abstract IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strFileType, string p_strKey);
    }
}
