/*
 * Defines the argument objects for the control's events, one class per player event that has
 * parameters. Each constructor copies its arguments, unchanged, into public mutable fields of the
 * same names, so a handler sees exactly what the multicaster passed in, including null strings or
 * null references. Numeric codes stay as int, short, long or double, and WMPLib enums and
 * interfaces are stored as they are. Nothing here validates, converts or releases a value. All
 * handlers of one event receive the same instance, so a value written by one handler is seen by
 * the handlers after it.
 */
namespace AxWMPLib
{
    using System;
    using WMPLib;

    // Arguments of the control events the multicaster raises: one public field per argument of the
    // player's event, in the player's order.
    public class _WMPOCXEvents_OpenStateChangeEvent : EventArgs
    {
        /// <summary>
        /// newState holds the open-state code as a plain int. No range check is made, so any value
        /// received is stored.
        /// </summary>
        public int newState;

        public _WMPOCXEvents_OpenStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public class _WMPOCXEvents_PlayStateChangeEvent : EventArgs
    {
        /// <summary>
        /// Same layout as the open-state class: a single int newState holding the play-state code.
        /// </summary>
        public int newState;

        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public class _WMPOCXEvents_AudioLanguageChangeEvent : EventArgs
    {
        /// <summary>
        /// langID is stored exactly as received, with no lookup or validation.
        /// </summary>
        public int langID;

        public _WMPOCXEvents_AudioLanguageChangeEvent(int langID)
        {
            this.langID = langID;
        }
    }

    public class _WMPOCXEvents_ScriptCommandEvent : EventArgs
    {
        /// <summary>
        /// scType and param are both strings. The constructor does not check them, so either may be
        /// null or empty.
        /// </summary>
        public string scType;
        public string param;

        public _WMPOCXEvents_ScriptCommandEvent(string scType, string param)
        {
            this.scType = scType;
            this.param = param;
        }
    }

    public class _WMPOCXEvents_DisconnectEvent : EventArgs
    {
        /// <summary>
        /// result is an int code that this class does not interpret.
        /// </summary>
        public int result;

        public _WMPOCXEvents_DisconnectEvent(int result)
        {
            this.result = result;
        }
    }

    public class _WMPOCXEvents_BufferingEvent : EventArgs
    {
        /// <summary>
        /// start is the only value the Buffering event carries.
        /// </summary>
        public bool start;

        public _WMPOCXEvents_BufferingEvent(bool start)
        {
            this.start = start;
        }
    }

    public class _WMPOCXEvents_WarningEvent : EventArgs
    {
        /// <summary>
        /// warningType and param are numeric and description is text. All three are stored without
        /// checks.
        /// </summary>
        public int warningType;
        public int param;
        public string description;

        public _WMPOCXEvents_WarningEvent(int warningType, int param, string description)
        {
            this.warningType = warningType;
            this.param = param;
            this.description = description;
        }
    }

    public class _WMPOCXEvents_EndOfStreamEvent : EventArgs
    {
        /// <summary>
        /// result is an int code, stored unchanged, as in the Disconnect class.
        /// </summary>
        public int result;

        public _WMPOCXEvents_EndOfStreamEvent(int result)
        {
            this.result = result;
        }
    }

    public class _WMPOCXEvents_PositionChangeEvent : EventArgs
    {
        /// <summary>
        /// Both positions are doubles. For example, oldPosition 10.0 and newPosition 42.5 give a
        /// difference of 32.5, and a negative difference shows a move backward.
        /// </summary>
        public double oldPosition;
        public double newPosition;

        public _WMPOCXEvents_PositionChangeEvent(double oldPosition, double newPosition)
        {
            this.oldPosition = oldPosition;
            this.newPosition = newPosition;
        }
    }

    public class _WMPOCXEvents_MarkerHitEvent : EventArgs
    {
        /// <summary>
        /// markerNum is an int, stored without any bounds check.
        /// </summary>
        public int markerNum;

        public _WMPOCXEvents_MarkerHitEvent(int markerNum)
        {
            this.markerNum = markerNum;
        }
    }

    public class _WMPOCXEvents_DurationUnitChangeEvent : EventArgs
    {
        /// <summary>
        /// newDurationUnit is stored as a raw int.
        /// </summary>
        public int newDurationUnit;

        public _WMPOCXEvents_DurationUnitChangeEvent(int newDurationUnit)
        {
            this.newDurationUnit = newDurationUnit;
        }
    }

    public class _WMPOCXEvents_CdromMediaChangeEvent : EventArgs
    {
        /// <summary>
        /// cdromNum is an int, stored as received.
        /// </summary>
        public int cdromNum;

        public _WMPOCXEvents_CdromMediaChangeEvent(int cdromNum)
        {
            this.cdromNum = cdromNum;
        }
    }

    public class _WMPOCXEvents_PlaylistChangeEvent : EventArgs
    {
        /// <summary>
        /// playlist is typed object, so handlers must cast it to the interface they expect. change
        /// uses the WMPLib enum directly.
        /// </summary>
        public object playlist;
        public WMPPlaylistChangeEventType change;

        public _WMPOCXEvents_PlaylistChangeEvent(object playlist, WMPPlaylistChangeEventType change)
        {
            this.playlist = playlist;
            this.change = change;
        }
    }

    public class _WMPOCXEvents_CurrentPlaylistChangeEvent : EventArgs
    {
        /// <summary>
        /// Unlike the PlaylistChange class, this one carries only the change type and no playlist
        /// object.
        /// </summary>
        public WMPPlaylistChangeEventType change;

        public _WMPOCXEvents_CurrentPlaylistChangeEvent(WMPPlaylistChangeEventType change)
        {
            this.change = change;
        }
    }

    public class _WMPOCXEvents_CurrentPlaylistItemAvailableEvent : EventArgs
    {
        /// <summary>
        /// bstrItemName is an ordinary .NET string here. The prefix is only the parameter's name.
        /// </summary>
        public string bstrItemName;

        public _WMPOCXEvents_CurrentPlaylistItemAvailableEvent(string bstrItemName)
        {
            this.bstrItemName = bstrItemName;
        }
    }

    public class _WMPOCXEvents_MediaChangeEvent : EventArgs
    {
        /// <summary>
        /// item is typed object and is passed through without a cast.
        /// </summary>
        public object item;

        public _WMPOCXEvents_MediaChangeEvent(object item)
        {
            this.item = item;
        }
    }

    public class _WMPOCXEvents_CurrentMediaItemAvailableEvent : EventArgs
    {
        public string bstrItemName;

        public _WMPOCXEvents_CurrentMediaItemAvailableEvent(string bstrItemName)
        {
            this.bstrItemName = bstrItemName;
        }
    }

    public class _WMPOCXEvents_CurrentItemChangeEvent : EventArgs
    {
        /// <summary>
        /// pdispMedia is typed object. Handlers cast it themselves.
        /// </summary>
        public object pdispMedia;

        public _WMPOCXEvents_CurrentItemChangeEvent(object pdispMedia)
        {
            this.pdispMedia = pdispMedia;
        }
    }

    public class _WMPOCXEvents_MediaCollectionAttributeStringAddedEvent : EventArgs
    {
        /// <summary>
        /// The attribute name and value are stored as two separate strings.
        /// </summary>
        public string bstrAttribName;
        public string bstrAttribVal;

        public _WMPOCXEvents_MediaCollectionAttributeStringAddedEvent(string bstrAttribName, string bstrAttribVal)
        {
            this.bstrAttribName = bstrAttribName;
            this.bstrAttribVal = bstrAttribVal;
        }
    }

    public class _WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent : EventArgs
    {
        public string bstrAttribName;
        public string bstrAttribVal;

        public _WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent(string bstrAttribName, string bstrAttribVal)
        {
            this.bstrAttribName = bstrAttribName;
            this.bstrAttribVal = bstrAttribVal;
        }
    }

    public class _WMPOCXEvents_MediaCollectionAttributeStringChangedEvent : EventArgs
    {
        /// <summary>
        /// Both the old and new values are kept, so a handler can see what changed without reading
        /// the collection again. For example, name Genre, old Rock, new Jazz.
        /// </summary>
        public string bstrAttribName;
        public string bstrOldAttribVal;
        public string bstrNewAttribVal;

        public _WMPOCXEvents_MediaCollectionAttributeStringChangedEvent(string bstrAttribName, string bstrOldAttribVal, string bstrNewAttribVal)
        {
            this.bstrAttribName = bstrAttribName;
            this.bstrOldAttribVal = bstrOldAttribVal;
            this.bstrNewAttribVal = bstrNewAttribVal;
        }
    }

    public class _WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent : EventArgs
    {
        /// <summary>
        /// bstrPlaylistName is the only value the added-playlist event carries.
        /// </summary>
        public string bstrPlaylistName;

        public _WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent(string bstrPlaylistName)
        {
            this.bstrPlaylistName = bstrPlaylistName;
        }
    }

    public class _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent : EventArgs
    {
        /// <summary>
        /// Same single-string layout as the added-playlist class.
        /// </summary>
        public string bstrPlaylistName;

        public _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent(string bstrPlaylistName)
        {
            this.bstrPlaylistName = bstrPlaylistName;
        }
    }

    public class _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent : EventArgs
    {
        public string bstrPlaylistName;
        /// <summary>
        /// varfIsDeleted is a bool that goes with the playlist name.
        /// </summary>
        public bool varfIsDeleted;

        public _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent(string bstrPlaylistName, bool varfIsDeleted)
        {
            this.bstrPlaylistName = bstrPlaylistName;
            this.varfIsDeleted = varfIsDeleted;
        }
    }

    public class _WMPOCXEvents_ModeChangeEvent : EventArgs
    {
        /// <summary>
        /// modeName is a string naming the mode and newValue is its bool setting.
        /// </summary>
        public string modeName;
        public bool newValue;

        public _WMPOCXEvents_ModeChangeEvent(string modeName, bool newValue)
        {
            this.modeName = modeName;
            this.newValue = newValue;
        }
    }

    public class _WMPOCXEvents_MediaErrorEvent : EventArgs
    {
        /// <summary>
        /// pMediaObject is typed object and stored as received.
        /// </summary>
        public object pMediaObject;

        public _WMPOCXEvents_MediaErrorEvent(object pMediaObject)
        {
            this.pMediaObject = pMediaObject;
        }
    }

    public class _WMPOCXEvents_OpenPlaylistSwitchEvent : EventArgs
    {
        /// <summary>
        /// pItem is typed object, like the other media-item arguments here.
        /// </summary>
        public object pItem;

        public _WMPOCXEvents_OpenPlaylistSwitchEvent(object pItem)
        {
            this.pItem = pItem;
        }
    }

    public class _WMPOCXEvents_DomainChangeEvent : EventArgs
    {
        /// <summary>
        /// strDomain is stored as received, including null.
        /// </summary>
        public string strDomain;

        public _WMPOCXEvents_DomainChangeEvent(string strDomain)
        {
            this.strDomain = strDomain;
        }
    }

    public class _WMPOCXEvents_ClickEvent : EventArgs
    {
        /// <summary>
        /// The click, double-click and mouse classes share this layout: button and shift state as
        /// short, position as int. For example, arguments (1, 0, 120, 45) give nButton 1,
        /// nShiftState 0, fX 120 and fY 45.
        /// </summary>
        public short nButton;
        public short nShiftState;
        public int fX;
        public int fY;

        public _WMPOCXEvents_ClickEvent(short nButton, short nShiftState, int fX, int fY)
        {
            this.nButton = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }

    public class _WMPOCXEvents_DoubleClickEvent : EventArgs
    {
        public short nButton;
        public short nShiftState;
        public int fX;
        public int fY;

        public _WMPOCXEvents_DoubleClickEvent(short nButton, short nShiftState, int fX, int fY)
        {
            this.nButton = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }

    public class _WMPOCXEvents_KeyDownEvent : EventArgs
    {
        /// <summary>
        /// Key-down and key-up carry a key code and a shift state as short. Key-press carries only
        /// nKeyAscii.
        /// </summary>
        public short nKeyCode;
        public short nShiftState;

        public _WMPOCXEvents_KeyDownEvent(short nKeyCode, short nShiftState)
        {
            this.nKeyCode = nKeyCode;
            this.nShiftState = nShiftState;
        }
    }

    public class _WMPOCXEvents_KeyPressEvent : EventArgs
    {
        /// <summary>
        /// nKeyAscii is a short, stored without conversion to char.
        /// </summary>
        public short nKeyAscii;

        public _WMPOCXEvents_KeyPressEvent(short nKeyAscii)
        {
            this.nKeyAscii = nKeyAscii;
        }
    }

    public class _WMPOCXEvents_KeyUpEvent : EventArgs
    {
        public short nKeyCode;
        public short nShiftState;

        public _WMPOCXEvents_KeyUpEvent(short nKeyCode, short nShiftState)
        {
            this.nKeyCode = nKeyCode;
            this.nShiftState = nShiftState;
        }
    }

    public class _WMPOCXEvents_MouseDownEvent : EventArgs
    {
        public short nButton;
        public short nShiftState;
        public int fX;
        public int fY;

        public _WMPOCXEvents_MouseDownEvent(short nButton, short nShiftState, int fX, int fY)
        {
            this.nButton = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }

    public class _WMPOCXEvents_MouseMoveEvent : EventArgs
    {
        public short nButton;
        public short nShiftState;
        public int fX;
        public int fY;

        public _WMPOCXEvents_MouseMoveEvent(short nButton, short nShiftState, int fX, int fY)
        {
            this.nButton = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }

    public class _WMPOCXEvents_MouseUpEvent : EventArgs
    {
        public short nButton;
        public short nShiftState;
        public int fX;
        public int fY;

        public _WMPOCXEvents_MouseUpEvent(short nButton, short nShiftState, int fX, int fY)
        {
            this.nButton = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }

    public class _WMPOCXEvents_DeviceConnectEvent : EventArgs
    {
        /// <summary>
        /// pDevice is the IWMPSyncDevice reference received. The connect and disconnect classes
        /// hold it in this field and do nothing else with it.
        /// </summary>
        public IWMPSyncDevice pDevice;

        public _WMPOCXEvents_DeviceConnectEvent(IWMPSyncDevice pDevice)
        {
            this.pDevice = pDevice;
        }
    }

    public class _WMPOCXEvents_DeviceDisconnectEvent : EventArgs
    {
        public IWMPSyncDevice pDevice;

        public _WMPOCXEvents_DeviceDisconnectEvent(IWMPSyncDevice pDevice)
        {
            this.pDevice = pDevice;
        }
    }

    public class _WMPOCXEvents_DeviceStatusChangeEvent : EventArgs
    {
        public IWMPSyncDevice pDevice;
        /// <summary>
        /// newStatus is the WMPLib device-status enum, stored as it is.
        /// </summary>
        public WMPDeviceStatus newStatus;

        public _WMPOCXEvents_DeviceStatusChangeEvent(IWMPSyncDevice pDevice, WMPDeviceStatus newStatus)
        {
            this.pDevice = pDevice;
            this.newStatus = newStatus;
        }
    }

    public class _WMPOCXEvents_DeviceSyncStateChangeEvent : EventArgs
    {
        public IWMPSyncDevice pDevice;
        /// <summary>
        /// newState is the WMPLib sync-state enum, paired with the device it concerns.
        /// </summary>
        public WMPSyncState newState;

        public _WMPOCXEvents_DeviceSyncStateChangeEvent(IWMPSyncDevice pDevice, WMPSyncState newState)
        {
            this.pDevice = pDevice;
            this.newState = newState;
        }
    }

    public class _WMPOCXEvents_DeviceSyncErrorEvent : EventArgs
    {
        public IWMPSyncDevice pDevice;
        /// <summary>
        /// pMedia is typed object and identifies the item that the sync error concerns.
        /// </summary>
        public object pMedia;

        public _WMPOCXEvents_DeviceSyncErrorEvent(IWMPSyncDevice pDevice, object pMedia)
        {
            this.pDevice = pDevice;
            this.pMedia = pMedia;
        }
    }

    public class _WMPOCXEvents_CreatePartnershipCompleteEvent : EventArgs
    {
        public IWMPSyncDevice pDevice;
        /// <summary>
        /// hrResult is kept as a raw int result code. No exception is raised here, whatever its
        /// value.
        /// </summary>
        public int hrResult;

        public _WMPOCXEvents_CreatePartnershipCompleteEvent(IWMPSyncDevice pDevice, int hrResult)
        {
            this.pDevice = pDevice;
            this.hrResult = hrResult;
        }
    }

    public class _WMPOCXEvents_DeviceEstimationEvent : EventArgs
    {
        public IWMPSyncDevice pDevice;
        public int hrResult;
        /// <summary>
        /// The two space estimates are 64-bit longs, so values above int.MaxValue (2,147,483,647)
        /// fit without overflow.
        /// </summary>
        public long qwEstimatedUsedSpace;
        public long qwEstimatedSpace;

        public _WMPOCXEvents_DeviceEstimationEvent(IWMPSyncDevice pDevice, int hrResult, long qwEstimatedUsedSpace, long qwEstimatedSpace)
        {
            this.pDevice = pDevice;
            this.hrResult = hrResult;
            this.qwEstimatedUsedSpace = qwEstimatedUsedSpace;
            this.qwEstimatedSpace = qwEstimatedSpace;
        }
    }

    public class _WMPOCXEvents_CdromRipStateChangeEvent : EventArgs
    {
        public IWMPCdromRip pCdromRip;
        /// <summary>
        /// wmprs is the WMPLib rip-state enum, paired with the rip object it describes.
        /// </summary>
        public WMPRipState wmprs;

        public _WMPOCXEvents_CdromRipStateChangeEvent(IWMPCdromRip pCdromRip, WMPRipState wmprs)
        {
            this.pCdromRip = pCdromRip;
            this.wmprs = wmprs;
        }
    }

    public class _WMPOCXEvents_CdromRipMediaErrorEvent : EventArgs
    {
        public IWMPCdromRip pCdromRip;
        public object pMedia;

        public _WMPOCXEvents_CdromRipMediaErrorEvent(IWMPCdromRip pCdromRip, object pMedia)
        {
            this.pCdromRip = pCdromRip;
            this.pMedia = pMedia;
        }
    }

    public class _WMPOCXEvents_CdromBurnStateChangeEvent : EventArgs
    {
        public IWMPCdromBurn pCdromBurn;
        /// <summary>
        /// wmpbs is the WMPLib burn-state enum, paired with the burn object.
        /// </summary>
        public WMPBurnState wmpbs;

        public _WMPOCXEvents_CdromBurnStateChangeEvent(IWMPCdromBurn pCdromBurn, WMPBurnState wmpbs)
        {
            this.pCdromBurn = pCdromBurn;
            this.wmpbs = wmpbs;
        }
    }

    public class _WMPOCXEvents_CdromBurnMediaErrorEvent : EventArgs
    {
        public IWMPCdromBurn pCdromBurn;
        /// <summary>
        /// pMedia is typed object, as in the rip media-error class.
        /// </summary>
        public object pMedia;

        public _WMPOCXEvents_CdromBurnMediaErrorEvent(IWMPCdromBurn pCdromBurn, object pMedia)
        {
            this.pCdromBurn = pCdromBurn;
            this.pMedia = pMedia;
        }
    }

    public class _WMPOCXEvents_CdromBurnErrorEvent : EventArgs
    {
        public IWMPCdromBurn pCdromBurn;
        /// <summary>
        /// hrError is a raw int code, stored without interpretation.
        /// </summary>
        public int hrError;

        public _WMPOCXEvents_CdromBurnErrorEvent(IWMPCdromBurn pCdromBurn, int hrError)
        {
            this.pCdromBurn = pCdromBurn;
            this.hrError = hrError;
        }
    }

    public class _WMPOCXEvents_LibraryConnectEvent : EventArgs
    {
        /// <summary>
        /// pLibrary is the IWMPLibrary reference received, stored without further use.
        /// </summary>
        public IWMPLibrary pLibrary;

        public _WMPOCXEvents_LibraryConnectEvent(IWMPLibrary pLibrary)
        {
            this.pLibrary = pLibrary;
        }
    }

    public class _WMPOCXEvents_LibraryDisconnectEvent : EventArgs
    {
        public IWMPLibrary pLibrary;

        public _WMPOCXEvents_LibraryDisconnectEvent(IWMPLibrary pLibrary)
        {
            this.pLibrary = pLibrary;
        }
    }

    public class _WMPOCXEvents_FolderScanStateChangeEvent : EventArgs
    {
        /// <summary>
        /// wmpfss is the only value the folder-scan event carries: a WMPLib enum.
        /// </summary>
        public WMPFolderScanState wmpfss;

        public _WMPOCXEvents_FolderScanStateChangeEvent(WMPFolderScanState wmpfss)
        {
            this.wmpfss = wmpfss;
        }
    }

    public class _WMPOCXEvents_StringCollectionChangeEvent : EventArgs
    {
        public object pdispStringCollection;
        public WMPStringCollectionChangeEventType change;
        /// <summary>
        /// lCollectionIndex is an int index reported with the change. No bounds check is done
        /// against the collection.
        /// </summary>
        public int lCollectionIndex;

        public _WMPOCXEvents_StringCollectionChangeEvent(object pdispStringCollection, WMPStringCollectionChangeEventType change, int lCollectionIndex)
        {
            this.pdispStringCollection = pdispStringCollection;
            this.change = change;
            this.lCollectionIndex = lCollectionIndex;
        }
    }

    public class _WMPOCXEvents_MediaCollectionMediaAddedEvent : EventArgs
    {
        /// <summary>
        /// pdispMedia is typed object, as in the removal class below.
        /// </summary>
        public object pdispMedia;

        public _WMPOCXEvents_MediaCollectionMediaAddedEvent(object pdispMedia)
        {
            this.pdispMedia = pdispMedia;
        }
    }

    public class _WMPOCXEvents_MediaCollectionMediaRemovedEvent : EventArgs
    {
        /// <summary>
        /// Same single-object layout as the added-media class.
        /// </summary>
        public object pdispMedia;

        public _WMPOCXEvents_MediaCollectionMediaRemovedEvent(object pdispMedia)
        {
            this.pdispMedia = pdispMedia;
        }
    }
}
