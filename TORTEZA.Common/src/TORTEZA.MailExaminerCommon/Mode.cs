namespace TORTEZA.MailExaminerCommon
{
    /// <summary>Normal reports the items only; GenerateEml also writes an .eml per mail.</summary>
    public enum Mode
    {
        Normal,
        GenerateEml
    }
}
