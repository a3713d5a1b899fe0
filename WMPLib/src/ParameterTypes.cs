namespace WMPLib
{
    // Values the player passes with its events. The code here only passes them on, so no member is
    // named.
    public enum WMPPlaylistChangeEventType
    {
    }

    public enum WMPDeviceStatus
    {
    }

    public enum WMPSyncState
    {
    }

    public enum WMPRipState
    {
    }

    public enum WMPBurnState
    {
    }

    public enum WMPFolderScanState
    {
    }

    public enum WMPStringCollectionChangeEventType
    {
    }

    // Player objects the device, CD and library events hand over. No member of them is called here.
    public interface IWMPSyncDevice
    {
    }

    public interface IWMPCdromRip
    {
    }

    public interface IWMPCdromBurn
    {
    }

    public interface IWMPLibrary
    {
    }
}
