namespace TORTEZA.SysMessagingItems
{
    public class Folder
    {
    }
}
