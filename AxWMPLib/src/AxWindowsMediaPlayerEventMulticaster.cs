/*
 * Receives the Windows Media Player control's outgoing COM events through the _WMPOCXEvents
 * interface and turns each one into a .NET event on the owning AxWindowsMediaPlayer. Every
 * callback takes the same two steps. It packs the callback's arguments, unchanged, into a matching
 * event-args object, or a plain EventArgs when the callback has none. It then calls the parent's
 * matching RaiseOn method with the parent as sender. The only state is the parent reference
 * captured by the constructor. Nothing is buffered, filtered or reordered, so handlers run in the
 * order the callbacks arrive and on the thread that makes them.
 */
namespace AxWMPLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using WMPLib;

    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM reaches this object
    /// only through the interfaces it implements, here _WMPOCXEvents; each public method below is
    /// one slot of that interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxWindowsMediaPlayerEventMulticaster : _WMPOCXEvents
    {
        /// <summary>
        /// The control that owns this sink; every callback forwards into its RaiseOn methods, and
        /// it is also the sender that handlers receive.
        /// </summary>
        private AxWindowsMediaPlayer parent;

        /// <summary>
        /// The reference is stored as given, without a null check; with a null parent each callback
        /// throws NullReferenceException when it reaches parent.RaiseOn.
        /// </summary>
        public AxWindowsMediaPlayerEventMulticaster(AxWindowsMediaPlayer parent)
        {
            this.parent = parent;
        }


        /// <summary>
        /// The state arrives as a raw int and is passed on without mapping or range checks. Methods
        /// are virtual, so a subclass can override one to intercept a callback; an override that
        /// does not call the base method stops the parent's event for that callback.
        /// </summary>
        public virtual void OpenStateChange(int newState)
        {
            _WMPOCXEvents_OpenStateChangeEvent e = new _WMPOCXEvents_OpenStateChangeEvent(newState);
            // The parent, not this multicaster, is passed as sender, so handlers see the control
            // they subscribed to; the call is synchronous, and an exception thrown by a handler
            // leaves this method uncaught.
            parent.RaiseOnOpenStateChange(parent, e);
        }

        public virtual void PlayStateChange(int newState)
        {
            _WMPOCXEvents_PlayStateChangeEvent e = new _WMPOCXEvents_PlayStateChangeEvent(newState);
            parent.RaiseOnPlayStateChange(parent, e);
        }


        /// <summary>
        /// The language ID is forwarded as the int the control supplied; no lookup or conversion
        /// happens here.
        /// </summary>
        public virtual void AudioLanguageChange(int langID)
        {
            _WMPOCXEvents_AudioLanguageChangeEvent e = new _WMPOCXEvents_AudioLanguageChangeEvent(langID);
            parent.RaiseOnAudioLanguageChange(parent, e);
        }


        /// <summary>
        /// Callbacks without data build a fresh EventArgs each time, so handlers can tell only
        /// which event fired, not any detail about it.
        /// </summary>
        public virtual void StatusChange()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnStatusChange(parent, e);
        }


        /// <summary>
        /// Both strings go into the event args exactly as received, including empty strings, with
        /// no parsing of the type or parameter text.
        /// </summary>
        public virtual void ScriptCommand(string scType, string param)
        {
            _WMPOCXEvents_ScriptCommandEvent e = new _WMPOCXEvents_ScriptCommandEvent(scType, param);
            parent.RaiseOnScriptCommand(parent, e);
        }

        public virtual void NewStream()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnNewStream(parent, e);
        }

        /// <summary>
        /// The result code is passed through as a plain int, so interpreting it is left to the
        /// handlers.
        /// </summary>
        public virtual void Disconnect(int result)
        {
            _WMPOCXEvents_DisconnectEvent e = new _WMPOCXEvents_DisconnectEvent(result);
            parent.RaiseOnDisconnect(parent, e);
        }

        /// <summary>
        /// The single flag is forwarded as is; true and false arrive as separate calls of this same
        /// event, not as two events.
        /// </summary>
        public virtual void Buffering(bool start)
        {
            _WMPOCXEvents_BufferingEvent e = new _WMPOCXEvents_BufferingEvent(start);
            parent.RaiseOnBuffering(parent, e);
        }

        /// <summary>
        /// This callback forwards to RaiseOnErrorEvent rather than a RaiseOnError method; the
        /// Click, DoubleClick, Key and Mouse callbacks below likewise end in "Event", so renaming
        /// one side means updating this pairing.
        /// </summary>
        public virtual void Error()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnErrorEvent(parent, e);
        }

        /// <summary>
        /// The type, parameter and description are forwarded as a group; for example (3, 0, "text")
        /// yields one args object holding those three values.
        /// </summary>
        public virtual void Warning(int warningType, int param, string description)
        {
            _WMPOCXEvents_WarningEvent e = new _WMPOCXEvents_WarningEvent(warningType, param, description);
            parent.RaiseOnWarning(parent, e);
        }

        public virtual void EndOfStream(int result)
        {
            _WMPOCXEvents_EndOfStreamEvent e = new _WMPOCXEvents_EndOfStreamEvent(result);
            parent.RaiseOnEndOfStream(parent, e);
        }

        /// <summary>
        /// Both positions are copied into the args in call order; a jump from 12.5 to 30.0 produces
        /// an args object built from oldPosition 12.5 and newPosition 30.0, with no rounding or
        /// delta computed here.
        /// </summary>
        public virtual void PositionChange(double oldPosition, double newPosition)
        {
            _WMPOCXEvents_PositionChangeEvent e = new _WMPOCXEvents_PositionChangeEvent(oldPosition, newPosition);
            parent.RaiseOnPositionChange(parent, e);
        }


        /// <summary>
        /// The marker number is forwarded unchanged; this code does not check it against the
        /// media's marker count.
        /// </summary>
        public virtual void MarkerHit(int markerNum)
        {
            _WMPOCXEvents_MarkerHitEvent e = new _WMPOCXEvents_MarkerHitEvent(markerNum);
            parent.RaiseOnMarkerHit(parent, e);
        }


        public virtual void DurationUnitChange(int newDurationUnit)
        {
            _WMPOCXEvents_DurationUnitChangeEvent e = new _WMPOCXEvents_DurationUnitChangeEvent(newDurationUnit);
            parent.RaiseOnDurationUnitChange(parent, e);
        }


        public virtual void CdromMediaChange(int cdromNum)
        {
            _WMPOCXEvents_CdromMediaChangeEvent e = new _WMPOCXEvents_CdromMediaChangeEvent(cdromNum);
            parent.RaiseOnCdromMediaChange(parent, e);
        }


        /// <summary>
        /// The playlist arrives as an untyped object and stays untyped in the args, so handlers
        /// must cast it themselves; the change kind keeps its WMPPlaylistChangeEventType value.
        /// </summary>
        public virtual void PlaylistChange(object playlist, WMPPlaylistChangeEventType change)
        {
            _WMPOCXEvents_PlaylistChangeEvent e = new _WMPOCXEvents_PlaylistChangeEvent(playlist, change);
            parent.RaiseOnPlaylistChange(parent, e);
        }


        public virtual void CurrentPlaylistChange(WMPPlaylistChangeEventType change)
        {
            _WMPOCXEvents_CurrentPlaylistChangeEvent e = new _WMPOCXEvents_CurrentPlaylistChangeEvent(change);
            parent.RaiseOnCurrentPlaylistChange(parent, e);
        }


        /// <summary>
        /// The item name is forwarded as received; this method neither looks the item up nor checks
        /// that it exists.
        /// </summary>
        public virtual void CurrentPlaylistItemAvailable(string bstrItemName)
        {
            _WMPOCXEvents_CurrentPlaylistItemAvailableEvent e = new _WMPOCXEvents_CurrentPlaylistItemAvailableEvent(bstrItemName);
            parent.RaiseOnCurrentPlaylistItemAvailable(parent, e);
        }


        /// <summary>
        /// The item is passed on as an untyped object, like the other media, playlist and
        /// collection objects in this class.
        /// </summary>
        public virtual void MediaChange(object item)
        {
            _WMPOCXEvents_MediaChangeEvent e = new _WMPOCXEvents_MediaChangeEvent(item);
            parent.RaiseOnMediaChange(parent, e);
        }


        public virtual void CurrentMediaItemAvailable(string bstrItemName)
        {
            _WMPOCXEvents_CurrentMediaItemAvailableEvent e = new _WMPOCXEvents_CurrentMediaItemAvailableEvent(bstrItemName);
            parent.RaiseOnCurrentMediaItemAvailable(parent, e);
        }


        public virtual void CurrentItemChange(object pdispMedia)
        {
            _WMPOCXEvents_CurrentItemChangeEvent e = new _WMPOCXEvents_CurrentItemChangeEvent(pdispMedia);
            parent.RaiseOnCurrentItemChange(parent, e);
        }


        public virtual void MediaCollectionChange()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnMediaCollectionChange(parent, e);
        }


        /// <summary>
        /// The attribute name and value travel together in one args object; Removed and Changed
        /// below follow the same pattern, and Changed adds the old value before the new one.
        /// </summary>
        public virtual void MediaCollectionAttributeStringAdded(string bstrAttribName, string bstrAttribVal)
        {
            _WMPOCXEvents_MediaCollectionAttributeStringAddedEvent e = new _WMPOCXEvents_MediaCollectionAttributeStringAddedEvent(bstrAttribName, bstrAttribVal);
            parent.RaiseOnMediaCollectionAttributeStringAdded(parent, e);
        }


        public virtual void MediaCollectionAttributeStringRemoved(string bstrAttribName, string bstrAttribVal)
        {
            _WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent e = new _WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent(bstrAttribName, bstrAttribVal);
            parent.RaiseOnMediaCollectionAttributeStringRemoved(parent, e);
        }


        public virtual void MediaCollectionAttributeStringChanged(string bstrAttribName, string bstrOldAttribVal, string bstrNewAttribVal)
        {
            _WMPOCXEvents_MediaCollectionAttributeStringChangedEvent e = new _WMPOCXEvents_MediaCollectionAttributeStringChangedEvent(bstrAttribName, bstrOldAttribVal, bstrNewAttribVal);
            parent.RaiseOnMediaCollectionAttributeStringChanged(parent, e);
        }


        public virtual void PlaylistCollectionChange()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnPlaylistCollectionChange(parent, e);
        }


        public virtual void PlaylistCollectionPlaylistAdded(string bstrPlaylistName)
        {
            _WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent e = new _WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent(bstrPlaylistName);
            parent.RaiseOnPlaylistCollectionPlaylistAdded(parent, e);
        }


        public virtual void PlaylistCollectionPlaylistRemoved(string bstrPlaylistName)
        {
            _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent e = new _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent(bstrPlaylistName);
            parent.RaiseOnPlaylistCollectionPlaylistRemoved(parent, e);
        }


        /// <summary>
        /// The playlist name and the deleted flag are forwarded together, so one callback can
        /// report the flag being set either way.
        /// </summary>
        public virtual void PlaylistCollectionPlaylistSetAsDeleted(string bstrPlaylistName, bool varfIsDeleted)
        {
            _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent e = new _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent(bstrPlaylistName, varfIsDeleted);
            parent.RaiseOnPlaylistCollectionPlaylistSetAsDeleted(parent, e);
        }


        /// <summary>
        /// The mode name and its new value are forwarded as a pair; no mode names are checked or
        /// mapped here.
        /// </summary>
        public virtual void ModeChange(string modeName, bool newValue)
        {
            _WMPOCXEvents_ModeChangeEvent e = new _WMPOCXEvents_ModeChangeEvent(modeName, newValue);
            parent.RaiseOnModeChange(parent, e);
        }


        public virtual void MediaError(object pMediaObject)
        {
            _WMPOCXEvents_MediaErrorEvent e = new _WMPOCXEvents_MediaErrorEvent(pMediaObject);
            parent.RaiseOnMediaError(parent, e);
        }


        public virtual void OpenPlaylistSwitch(object pItem)
        {
            _WMPOCXEvents_OpenPlaylistSwitchEvent e = new _WMPOCXEvents_OpenPlaylistSwitchEvent(pItem);
            parent.RaiseOnOpenPlaylistSwitch(parent, e);
        }


        public virtual void DomainChange(string strDomain)
        {
            _WMPOCXEvents_DomainChangeEvent e = new _WMPOCXEvents_DomainChangeEvent(strDomain);
            parent.RaiseOnDomainChange(parent, e);
        }


        public virtual void SwitchedToPlayerApplication()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnSwitchedToPlayerApplication(parent, e);
        }


        public virtual void SwitchedToControl()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnSwitchedToControl(parent, e);
        }


        public virtual void PlayerDockedStateChange()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnPlayerDockedStateChange(parent, e);
        }


        public virtual void PlayerReconnect()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnPlayerReconnect(parent, e);
        }


        /// <summary>
        /// Button, shift state and coordinates are forwarded in the callback's order (button,
        /// shift, x, y); the coordinates stay the ints the control supplied. DoubleClick,
        /// MouseDown, MouseMove and MouseUp use the same four-value layout.
        /// </summary>
        public virtual void Click(short nButton, short nShiftState, int fX, int fY)
        {
            _WMPOCXEvents_ClickEvent e = new _WMPOCXEvents_ClickEvent(nButton, nShiftState, fX, fY);
            parent.RaiseOnClickEvent(parent, e);
        }


        public virtual void DoubleClick(short nButton, short nShiftState, int fX, int fY)
        {
            _WMPOCXEvents_DoubleClickEvent e = new _WMPOCXEvents_DoubleClickEvent(nButton, nShiftState, fX, fY);
            parent.RaiseOnDoubleClickEvent(parent, e);
        }


        /// <summary>
        /// The key code and shift state are forwarded as shorts; no conversion to Windows Forms key
        /// types is done here. KeyUp follows the same shape.
        /// </summary>
        public virtual void KeyDown(short nKeyCode, short nShiftState)
        {
            _WMPOCXEvents_KeyDownEvent e = new _WMPOCXEvents_KeyDownEvent(nKeyCode, nShiftState);
            parent.RaiseOnKeyDownEvent(parent, e);
        }


        /// <summary>
        /// The single character code is forwarded as the short the control supplied.
        /// </summary>
        public virtual void KeyPress(short nKeyAscii)
        {
            _WMPOCXEvents_KeyPressEvent e = new _WMPOCXEvents_KeyPressEvent(nKeyAscii);
            parent.RaiseOnKeyPressEvent(parent, e);
        }


        public virtual void KeyUp(short nKeyCode, short nShiftState)
        {
            _WMPOCXEvents_KeyUpEvent e = new _WMPOCXEvents_KeyUpEvent(nKeyCode, nShiftState);
            parent.RaiseOnKeyUpEvent(parent, e);
        }


        public virtual void MouseDown(short nButton, short nShiftState, int fX, int fY)
        {
            _WMPOCXEvents_MouseDownEvent e = new _WMPOCXEvents_MouseDownEvent(nButton, nShiftState, fX, fY);
            parent.RaiseOnMouseDownEvent(parent, e);
        }


        public virtual void MouseMove(short nButton, short nShiftState, int fX, int fY)
        {
            _WMPOCXEvents_MouseMoveEvent e = new _WMPOCXEvents_MouseMoveEvent(nButton, nShiftState, fX, fY);
            parent.RaiseOnMouseMoveEvent(parent, e);
        }


        public virtual void MouseUp(short nButton, short nShiftState, int fX, int fY)
        {
            _WMPOCXEvents_MouseUpEvent e = new _WMPOCXEvents_MouseUpEvent(nButton, nShiftState, fX, fY);
            parent.RaiseOnMouseUpEvent(parent, e);
        }


        /// <summary>
        /// The device is passed on as the same IWMPSyncDevice reference this method received; the
        /// other device callbacks below forward it the same way.
        /// </summary>
        public virtual void DeviceConnect(IWMPSyncDevice pDevice)
        {
            _WMPOCXEvents_DeviceConnectEvent e = new _WMPOCXEvents_DeviceConnectEvent(pDevice);
            parent.RaiseOnDeviceConnect(parent, e);
        }


        public virtual void DeviceDisconnect(IWMPSyncDevice pDevice)
        {
            _WMPOCXEvents_DeviceDisconnectEvent e = new _WMPOCXEvents_DeviceDisconnectEvent(pDevice);
            parent.RaiseOnDeviceDisconnect(parent, e);
        }


        /// <summary>
        /// The status keeps its WMPDeviceStatus value, so handlers can switch on the enum directly.
        /// </summary>
        public virtual void DeviceStatusChange(IWMPSyncDevice pDevice, WMPDeviceStatus newStatus)
        {
            _WMPOCXEvents_DeviceStatusChangeEvent e = new _WMPOCXEvents_DeviceStatusChangeEvent(pDevice, newStatus);
            parent.RaiseOnDeviceStatusChange(parent, e);
        }


        public virtual void DeviceSyncStateChange(IWMPSyncDevice pDevice, WMPSyncState newState)
        {
            _WMPOCXEvents_DeviceSyncStateChangeEvent e = new _WMPOCXEvents_DeviceSyncStateChangeEvent(pDevice, newState);
            parent.RaiseOnDeviceSyncStateChange(parent, e);
        }


        /// <summary>
        /// The media involved in the failure is forwarded as an untyped object next to the device
        /// reference.
        /// </summary>
        public virtual void DeviceSyncError(IWMPSyncDevice pDevice, object pMedia)
        {
            _WMPOCXEvents_DeviceSyncErrorEvent e = new _WMPOCXEvents_DeviceSyncErrorEvent(pDevice, pMedia);
            parent.RaiseOnDeviceSyncError(parent, e);
        }


        /// <summary>
        /// The result arrives as a plain int and is forwarded without being checked or converted
        /// into an exception, so a failure reaches handlers only as this value.
        /// </summary>
        public virtual void CreatePartnershipComplete(IWMPSyncDevice pDevice, int hrResult)
        {
            _WMPOCXEvents_CreatePartnershipCompleteEvent e = new _WMPOCXEvents_CreatePartnershipCompleteEvent(pDevice, hrResult);
            parent.RaiseOnCreatePartnershipComplete(parent, e);
        }


        /// <summary>
        /// All four values go into one args object; the two space figures are 64-bit longs, so
        /// large sizes pass through without truncation.
        /// </summary>
        public virtual void DeviceEstimation(IWMPSyncDevice pDevice, int hrResult, long qwEstimatedUsedSpace, long qwEstimatedSpace)
        {
            _WMPOCXEvents_DeviceEstimationEvent e = new _WMPOCXEvents_DeviceEstimationEvent(pDevice, hrResult, qwEstimatedUsedSpace, qwEstimatedSpace);
            parent.RaiseOnDeviceEstimation(parent, e);
        }


        /// <summary>
        /// The rip object and its WMPRipState are forwarded together, so handlers can act on the
        /// same object whose state changed.
        /// </summary>
        public virtual void CdromRipStateChange(IWMPCdromRip pCdromRip, WMPRipState wmprs)
        {
            _WMPOCXEvents_CdromRipStateChangeEvent e = new _WMPOCXEvents_CdromRipStateChangeEvent(pCdromRip, wmprs);
            parent.RaiseOnCdromRipStateChange(parent, e);
        }

        public virtual void CdromRipMediaError(IWMPCdromRip pCdromRip, object pMedia)
        {
            _WMPOCXEvents_CdromRipMediaErrorEvent e = new _WMPOCXEvents_CdromRipMediaErrorEvent(pCdromRip, pMedia);
            parent.RaiseOnCdromRipMediaError(parent, e);
        }


        /// <summary>
        /// The burn callbacks pair the burn object with a state, a failing media object or an int
        /// error code; each maps one to one onto its own RaiseOn method.
        /// </summary>
        public virtual void CdromBurnStateChange(IWMPCdromBurn pCdromBurn, WMPBurnState wmpbs)
        {
            _WMPOCXEvents_CdromBurnStateChangeEvent e = new _WMPOCXEvents_CdromBurnStateChangeEvent(pCdromBurn, wmpbs);
            parent.RaiseOnCdromBurnStateChange(parent, e);
        }

        public virtual void CdromBurnMediaError(IWMPCdromBurn pCdromBurn, object pMedia)
        {
            _WMPOCXEvents_CdromBurnMediaErrorEvent e = new _WMPOCXEvents_CdromBurnMediaErrorEvent(pCdromBurn, pMedia);
            parent.RaiseOnCdromBurnMediaError(parent, e);
        }

        public virtual void CdromBurnError(IWMPCdromBurn pCdromBurn, int hrError)
        {
            _WMPOCXEvents_CdromBurnErrorEvent e = new _WMPOCXEvents_CdromBurnErrorEvent(pCdromBurn, hrError);
            parent.RaiseOnCdromBurnError(parent, e);
        }


        /// <summary>
        /// The library reference is forwarded unchanged; LibraryDisconnect mirrors this with its
        /// own args type.
        /// </summary>
        public virtual void LibraryConnect(IWMPLibrary pLibrary)
        {
            _WMPOCXEvents_LibraryConnectEvent e = new _WMPOCXEvents_LibraryConnectEvent(pLibrary);
            parent.RaiseOnLibraryConnect(parent, e);
        }


        public virtual void LibraryDisconnect(IWMPLibrary pLibrary)
        {
            _WMPOCXEvents_LibraryDisconnectEvent e = new _WMPOCXEvents_LibraryDisconnectEvent(pLibrary);
            parent.RaiseOnLibraryDisconnect(parent, e);
        }


        /// <summary>
        /// The scan state keeps its WMPFolderScanState value and is the only data passed.
        /// </summary>
        public virtual void FolderScanStateChange(WMPFolderScanState wmpfss)
        {
            _WMPOCXEvents_FolderScanStateChangeEvent e = new _WMPOCXEvents_FolderScanStateChangeEvent(wmpfss);
            parent.RaiseOnFolderScanStateChange(parent, e);
        }


        /// <summary>
        /// The collection object, change kind and index are forwarded together; the index is passed
        /// as received and is not checked against the collection here.
        /// </summary>
        public virtual void StringCollectionChange(object pdispStringCollection, WMPStringCollectionChangeEventType change, int lCollectionIndex)
        {
            _WMPOCXEvents_StringCollectionChangeEvent e = new _WMPOCXEvents_StringCollectionChangeEvent(pdispStringCollection, change, lCollectionIndex);
            parent.RaiseOnStringCollectionChange(parent, e);
        }


        /// <summary>
        /// The added media item is passed as an untyped object; MediaCollectionMediaRemoved below
        /// does the same for removals.
        /// </summary>
        public virtual void MediaCollectionMediaAdded(object pdispMedia)
        {
            _WMPOCXEvents_MediaCollectionMediaAddedEvent e = new _WMPOCXEvents_MediaCollectionMediaAddedEvent(pdispMedia);
            parent.RaiseOnMediaCollectionMediaAdded(parent, e);
        }


        public virtual void MediaCollectionMediaRemoved(object pdispMedia)
        {
            _WMPOCXEvents_MediaCollectionMediaRemovedEvent e = new _WMPOCXEvents_MediaCollectionMediaRemovedEvent(pdispMedia);
            parent.RaiseOnMediaCollectionMediaRemoved(parent, e);
        }
    }
}
