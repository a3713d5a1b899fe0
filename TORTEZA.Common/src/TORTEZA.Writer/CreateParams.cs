namespace TORTEZA.Writer
{
    public class CreateParams
    {
        public string DestinationFolderPath;
        /// <summary>
        /// The item to write, such as a ContactItem.
        /// </summary>
        public object objGenericMsgItem;
    }
}
