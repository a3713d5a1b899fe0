namespace OLKFileReader
{
    /// <summary>
    /// Values of CalItem.FolderType: the kind of folder a calendar item was read from. A calendar
    /// item whose folder kind was not recorded (0) counts as one of a regular calendar folder.
    /// </summary>
    internal static class OLKFolderTypes
    {
        internal const int REGULAR_CALENDER_FOLDER = 0;
        internal const int REGULAR_CONTACT_FOLDER = 1;
        internal const int REGULAR_MAIL_FOLDER = 2;
    }
}
