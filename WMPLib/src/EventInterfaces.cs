/*
 * Declares the three event sets of the Windows Media Player control as plain interfaces that a
 * sink class implements method by method. _WMPOCXEvents repeats every core event under camel-case
 * parameter names and adds window, input, device, CD and library events. A sink for the control
 * must therefore implement all of them, even as empty methods. Nothing here holds state or runs
 * code; the only behaviour is whatever the implementing classes provide.
 */
namespace WMPLib
{
    /// <summary>
    /// Core player events, called by the player on every sink advised on its core connection
    /// point. _WMPCoreEvents_SinkHelper implements it.
    /// </summary>
    public interface _WMPCoreEvents
    {
        /// <summary>
        /// Handlers receive only the new state, not the previous one, so a handler that reacts to a
        /// particular transition must remember the last value itself.
        /// </summary>
        void OpenStateChange(int NewState);
        void PlayStateChange(int NewState);
        void AudioLanguageChange(int LangID);
        void StatusChange();
        void ScriptCommand(string scType, string Param);
        void NewStream();
        void Disconnect(int Result);
        void Buffering(bool Start);
        /// <summary>
        /// Error passes no arguments, so the details of the error are not delivered through this
        /// call.
        /// </summary>
        void Error();
        void Warning(int WarningType, int Param, string Description);
        void EndOfStream(int Result);
        void PositionChange(double oldPosition, double newPosition);
        void MarkerHit(int MarkerNum);
        void DurationUnitChange(int NewDurationUnit);
        void CdromMediaChange(int CdromNum);
        /// <summary>
        /// Playlist and media arguments are typed object, so handlers must cast them before using
        /// any member.
        /// </summary>
        void PlaylistChange(object Playlist, WMPPlaylistChangeEventType change);
        void CurrentPlaylistChange(WMPPlaylistChangeEventType change);
        void CurrentPlaylistItemAvailable(string bstrItemName);
        void MediaChange(object Item);
        void CurrentMediaItemAvailable(string bstrItemName);
        void CurrentItemChange(object pdispMedia);
        void MediaCollectionChange();
        void MediaCollectionAttributeStringAdded(string bstrAttribName, string bstrAttribVal);
        void MediaCollectionAttributeStringRemoved(string bstrAttribName, string bstrAttribVal);
        /// <summary>
        /// The changed attribute arrives with both its old and its new value, so no earlier copy is
        /// needed to compare them.
        /// </summary>
        void MediaCollectionAttributeStringChanged(string bstrAttribName, string bstrOldAttribVal, string bstrNewAttribVal);
        void PlaylistCollectionChange();
        void PlaylistCollectionPlaylistAdded(string bstrPlaylistName);
        void PlaylistCollectionPlaylistRemoved(string bstrPlaylistName);
        void PlaylistCollectionPlaylistSetAsDeleted(string bstrPlaylistName, bool varfIsDeleted);
        void ModeChange(string ModeName, bool NewValue);
        void MediaError(object pMediaObject);
        void OpenPlaylistSwitch(object pItem);
        void DomainChange(string strDomain);
        /// <summary>
        /// The collection arrives untyped, together with the index of the entry that changed within
        /// it.
        /// </summary>
        void StringCollectionChange(object pdispStringCollection, WMPStringCollectionChangeEventType change, int lCollectionIndex);
        void MediaCollectionMediaAdded(object pdispMedia);
        void MediaCollectionMediaRemoved(object pdispMedia);
    }

    /// <summary>
    /// Events of the player control: the core events plus the control, device, CD and library
    /// events. _WMPOCXEvents_SinkHelper and the control's event multicaster implement it.
    /// </summary>
    public interface _WMPOCXEvents
    {
        /// <summary>
        /// This first block mirrors _WMPCoreEvents one for one and in the same order. Only the
        /// casing of parameter names differs, and C# ignores parameter names when matching
        /// interface members, so one class can implement both sets with shared methods.
        /// </summary>
        void OpenStateChange(int newState);
        void PlayStateChange(int newState);
        void AudioLanguageChange(int langID);
        void StatusChange();
        void ScriptCommand(string scType, string param);
        void NewStream();
        void Disconnect(int result);
        void Buffering(bool start);
        void Error();
        void Warning(int warningType, int param, string description);
        void EndOfStream(int result);
        void PositionChange(double oldPosition, double newPosition);
        void MarkerHit(int markerNum);
        void DurationUnitChange(int newDurationUnit);
        void CdromMediaChange(int cdromNum);
        void PlaylistChange(object playlist, WMPPlaylistChangeEventType change);
        void CurrentPlaylistChange(WMPPlaylistChangeEventType change);
        void CurrentPlaylistItemAvailable(string bstrItemName);
        void MediaChange(object item);
        void CurrentMediaItemAvailable(string bstrItemName);
        void CurrentItemChange(object pdispMedia);
        void MediaCollectionChange();
        void MediaCollectionAttributeStringAdded(string bstrAttribName, string bstrAttribVal);
        void MediaCollectionAttributeStringRemoved(string bstrAttribName, string bstrAttribVal);
        void MediaCollectionAttributeStringChanged(string bstrAttribName, string bstrOldAttribVal, string bstrNewAttribVal);
        void PlaylistCollectionChange();
        void PlaylistCollectionPlaylistAdded(string bstrPlaylistName);
        void PlaylistCollectionPlaylistRemoved(string bstrPlaylistName);
        void PlaylistCollectionPlaylistSetAsDeleted(string bstrPlaylistName, bool varfIsDeleted);
        void ModeChange(string modeName, bool newValue);
        void MediaError(object pMediaObject);
        void OpenPlaylistSwitch(object pItem);
        void DomainChange(string strDomain);
        /// <summary>
        /// From here to FolderScanStateChange, the events belong to the control only and have no
        /// counterpart in _WMPCoreEvents.
        /// </summary>
        void SwitchedToPlayerApplication();
        void SwitchedToControl();
        void PlayerDockedStateChange();
        void PlayerReconnect();
        /// <summary>
        /// Click, DoubleClick and the three mouse events share one signature: button and shift
        /// state as short, then the x and y position as int.
        /// </summary>
        void Click(short nButton, short nShiftState, int fX, int fY);
        void DoubleClick(short nButton, short nShiftState, int fX, int fY);
        void KeyDown(short nKeyCode, short nShiftState);
        /// <summary>
        /// KeyPress receives only a key value, with no shift state, unlike KeyDown and KeyUp.
        /// </summary>
        void KeyPress(short nKeyAscii);
        void KeyUp(short nKeyCode, short nShiftState);
        void MouseDown(short nButton, short nShiftState, int fX, int fY);
        void MouseMove(short nButton, short nShiftState, int fX, int fY);
        void MouseUp(short nButton, short nShiftState, int fX, int fY);
        /// <summary>
        /// Each device event passes the IWMPSyncDevice it concerns, so one handler can tell several
        /// devices apart.
        /// </summary>
        void DeviceConnect(IWMPSyncDevice pDevice);
        void DeviceDisconnect(IWMPSyncDevice pDevice);
        void DeviceStatusChange(IWMPSyncDevice pDevice, WMPDeviceStatus newStatus);
        void DeviceSyncStateChange(IWMPSyncDevice pDevice, WMPSyncState newState);
        void DeviceSyncError(IWMPSyncDevice pDevice, object pMedia);
        void CreatePartnershipComplete(IWMPSyncDevice pDevice, int hrResult);
        /// <summary>
        /// Both space figures are long, wide enough for sizes beyond the 32-bit range.
        /// </summary>
        void DeviceEstimation(IWMPSyncDevice pDevice, int hrResult, long qwEstimatedUsedSpace, long qwEstimatedSpace);
        void CdromRipStateChange(IWMPCdromRip pCdromRip, WMPRipState wmprs);
        void CdromRipMediaError(IWMPCdromRip pCdromRip, object pMedia);
        void CdromBurnStateChange(IWMPCdromBurn pCdromBurn, WMPBurnState wmpbs);
        void CdromBurnMediaError(IWMPCdromBurn pCdromBurn, object pMedia);
        void CdromBurnError(IWMPCdromBurn pCdromBurn, int hrError);
        void LibraryConnect(IWMPLibrary pLibrary);
        void LibraryDisconnect(IWMPLibrary pLibrary);
        void FolderScanStateChange(WMPFolderScanState wmpfss);
        /// <summary>
        /// These last three repeat the tail of the core set, so the shared block is split around
        /// the control-only events.
        /// </summary>
        void StringCollectionChange(object pdispStringCollection, WMPStringCollectionChangeEventType change, int lCollectionIndex);
        void MediaCollectionMediaAdded(object pdispMedia);
        void MediaCollectionMediaRemoved(object pdispMedia);
    }

    /// <summary>
    /// Events of the player's custom slider. IWMPCustomSliderCtrlEvents_SinkHelper implements it.
    /// </summary>
    public interface IWMPCustomSliderCtrlEvents
    {
        /// <summary>
        /// The slider events carry no arguments, so a handler learns only that a drag began or
        /// ended or that the position moved.
        /// </summary>
        void ondragbegin();
        void ondragend();
        void onpositionchange();
    }
}
