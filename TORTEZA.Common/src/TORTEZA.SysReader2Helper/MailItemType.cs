namespace TORTEZA.SysReader2Helper
{
    /// <summary>Kind of item handed to SysReader2CommanMethods.applyFilter.</summary>
    public enum MailItemType
    {
        MAIL,
        CALENDAR,
        Contact,
        OLKNote,
        Task_object
    }
}
