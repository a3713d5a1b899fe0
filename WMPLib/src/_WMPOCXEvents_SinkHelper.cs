/*
 * Receives player events through the _WMPOCXEvents interface and hands each one to a delegate
 * field of its own, so managed code can react to them. Each event method follows one pattern: it
 * reads its own field, and if a delegate is assigned, it invokes that delegate synchronously with
 * the event's arguments; otherwise it returns at once. The internal constructor sets a cookie
 * field to 0 and sets every delegate field that the event methods read to null. A new sink
 * therefore drops every event until delegates are stored in those fields. The event methods keep
 * no other state.
 */
using System.Runtime.InteropServices;

namespace WMPLib
{
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed partial class _WMPOCXEvents_SinkHelper : _WMPOCXEvents
    {
        /// <summary>
        /// This sink implements _WMPOCXEvents so the player can call these methods directly. Each
        /// method passes its arguments, in the same order and unchanged, to one delegate field and
        /// returns nothing.
        /// </summary>
        public void OpenStateChange(int newState)
        {
            // If no delegate is assigned, the event is dropped. For example, OpenStateChange(5)
            // with a null field has no effect, but with a delegate set, that delegate receives 5.
            if (m_OpenStateChangeDelegate != null)
                m_OpenStateChangeDelegate(newState);
        }

        public void PlayStateChange(int newState)
        {
            // There is no range check, so any int the caller sends, negative values included,
            // reaches the handler unchanged.
            if (m_PlayStateChangeDelegate != null)
                m_PlayStateChangeDelegate(newState);
        }

        public void AudioLanguageChange(int langID)
        {
            // If the delegate combines several handlers, they run in the order they were added. An
            // exception from one handler stops the rest and propagates back out of this method to
            // its caller.
            if (m_AudioLanguageChangeDelegate != null)
                m_AudioLanguageChangeDelegate(langID);
        }

        public void StatusChange()
        {
            // The delegate is invoked with no arguments, so the handler learns only that the call
            // happened.
            if (m_StatusChangeDelegate != null)
                m_StatusChangeDelegate();
        }

        public void ScriptCommand(string scType, string param)
        {
            // The strings are not checked, so a null or empty scType or param reaches the handler
            // just as it was received.
            if (m_ScriptCommandDelegate != null)
                m_ScriptCommandDelegate(scType, param);
        }

        public void NewStream()
        {
            if (m_NewStreamDelegate != null)
                m_NewStreamDelegate();
        }

        public void Disconnect(int result)
        {
            // The result code is passed through without being interpreted.
            if (m_DisconnectDelegate != null)
                m_DisconnectDelegate(result);
        }

        public void Buffering(bool start)
        {
            // Both true and false go to the same delegate, so the handler must branch on start to
            // tell the two cases apart.
            if (m_BufferingDelegate != null)
                m_BufferingDelegate(start);
        }

        public void Error()
        {
            if (m_ErrorDelegate != null)
                m_ErrorDelegate();
        }

        public void Warning(int warningType, int param, string description)
        {
            // The three arguments keep their order: warningType, then param, then description.
            if (m_WarningDelegate != null)
                m_WarningDelegate(warningType, param, description);
        }

        public void EndOfStream(int result)
        {
            if (m_EndOfStreamDelegate != null)
                m_EndOfStreamDelegate(result);
        }

        public void PositionChange(double oldPosition, double newPosition)
        {
            // The old position comes first and the new one second. For example,
            // PositionChange(10.0, 42.5) gives the handler 10.0 and 42.5, from which it can
            // compute a change of 32.5.
            if (m_PositionChangeDelegate != null)
                m_PositionChangeDelegate(oldPosition, newPosition);
        }

        public void MarkerHit(int markerNum)
        {
            if (m_MarkerHitDelegate != null)
                m_MarkerHitDelegate(markerNum);
        }

        public void DurationUnitChange(int newDurationUnit)
        {
            if (m_DurationUnitChangeDelegate != null)
                m_DurationUnitChangeDelegate(newDurationUnit);
        }

        public void CdromMediaChange(int cdromNum)
        {
            if (m_CdromMediaChangeDelegate != null)
                m_CdromMediaChangeDelegate(cdromNum);
        }

        public void PlaylistChange(object playlist, WMPPlaylistChangeEventType change)
        {
            // The playlist arrives typed only as object, so the handler must cast it before using
            // any member. The change value is forwarded with no check.
            if (m_PlaylistChangeDelegate != null)
                m_PlaylistChangeDelegate(playlist, change);
        }

        public void CurrentPlaylistChange(WMPPlaylistChangeEventType change)
        {
            if (m_CurrentPlaylistChangeDelegate != null)
                m_CurrentPlaylistChangeDelegate(change);
        }

        public void CurrentPlaylistItemAvailable(string bstrItemName)
        {
            // The item name is forwarded even when it is null or empty.
            if (m_CurrentPlaylistItemAvailableDelegate != null)
                m_CurrentPlaylistItemAvailableDelegate(bstrItemName);
        }

        public void MediaChange(object item)
        {
            if (m_MediaChangeDelegate != null)
                m_MediaChangeDelegate(item);
        }

        public void CurrentMediaItemAvailable(string bstrItemName)
        {
            if (m_CurrentMediaItemAvailableDelegate != null)
                m_CurrentMediaItemAvailableDelegate(bstrItemName);
        }

        public void CurrentItemChange(object pdispMedia)
        {
            // The media object is passed as the same reference the caller supplied, not as a copy.
            if (m_CurrentItemChangeDelegate != null)
                m_CurrentItemChangeDelegate(pdispMedia);
        }

        public void MediaCollectionChange()
        {
            // This is another event without arguments: the delegate is invoked bare.
            if (m_MediaCollectionChangeDelegate != null)
                m_MediaCollectionChangeDelegate();
        }

        public void MediaCollectionAttributeStringAdded(string bstrAttribName, string bstrAttribVal)
        {
            if (m_MediaCollectionAttributeStringAddedDelegate != null)
                m_MediaCollectionAttributeStringAddedDelegate(bstrAttribName, bstrAttribVal);
        }

        public void MediaCollectionAttributeStringRemoved(string bstrAttribName, string bstrAttribVal)
        {
            if (m_MediaCollectionAttributeStringRemovedDelegate != null)
                m_MediaCollectionAttributeStringRemovedDelegate(bstrAttribName, bstrAttribVal);
        }

        public void MediaCollectionAttributeStringChanged(string bstrAttribName, string bstrOldAttribVal, string bstrNewAttribVal)
        {
            // The order is attribute name, then old value, then new value. Swapping the last two
            // in a handler signature would silently invert the change.
            if (m_MediaCollectionAttributeStringChangedDelegate != null)
                m_MediaCollectionAttributeStringChangedDelegate(bstrAttribName, bstrOldAttribVal, bstrNewAttribVal);
        }

        public void PlaylistCollectionChange()
        {
            if (m_PlaylistCollectionChangeDelegate != null)
                m_PlaylistCollectionChangeDelegate();
        }

        public void PlaylistCollectionPlaylistAdded(string bstrPlaylistName)
        {
            if (m_PlaylistCollectionPlaylistAddedDelegate != null)
                m_PlaylistCollectionPlaylistAddedDelegate(bstrPlaylistName);
        }

        public void PlaylistCollectionPlaylistRemoved(string bstrPlaylistName)
        {
            if (m_PlaylistCollectionPlaylistRemovedDelegate != null)
                m_PlaylistCollectionPlaylistRemovedDelegate(bstrPlaylistName);
        }

        public void PlaylistCollectionPlaylistSetAsDeleted(string bstrPlaylistName, bool varfIsDeleted)
        {
            // The name and the flag travel together, so a single call carries both the playlist
            // and whether it is now marked deleted.
            if (m_PlaylistCollectionPlaylistSetAsDeletedDelegate != null)
                m_PlaylistCollectionPlaylistSetAsDeletedDelegate(bstrPlaylistName, varfIsDeleted);
        }

        public void ModeChange(string modeName, bool newValue)
        {
            // Each mode change produces one call carrying the mode's name and its new value.
            // Separate modes are not batched.
            if (m_ModeChangeDelegate != null)
                m_ModeChangeDelegate(modeName, newValue);
        }

        public void MediaError(object pMediaObject)
        {
            if (m_MediaErrorDelegate != null)
                m_MediaErrorDelegate(pMediaObject);
        }

        public void OpenPlaylistSwitch(object pItem)
        {
            if (m_OpenPlaylistSwitchDelegate != null)
                m_OpenPlaylistSwitchDelegate(pItem);
        }

        public void DomainChange(string strDomain)
        {
            if (m_DomainChangeDelegate != null)
                m_DomainChangeDelegate(strDomain);
        }

        public void SwitchedToPlayerApplication()
        {
            if (m_SwitchedToPlayerApplicationDelegate != null)
                m_SwitchedToPlayerApplicationDelegate();
        }

        public void SwitchedToControl()
        {
            if (m_SwitchedToControlDelegate != null)
                m_SwitchedToControlDelegate();
        }

        public void PlayerDockedStateChange()
        {
            if (m_PlayerDockedStateChangeDelegate != null)
                m_PlayerDockedStateChangeDelegate();
        }

        public void PlayerReconnect()
        {
            if (m_PlayerReconnectDelegate != null)
                m_PlayerReconnectDelegate();
        }

        public void Click(short nButton, short nShiftState, int fX, int fY)
        {
            // All four values pass through unchanged. For example, Click(1, 0, 120, 45) calls the
            // delegate with 1, 0, 120 and 45, and nothing is scaled or offset.
            if (m_ClickDelegate != null)
                m_ClickDelegate(nButton, nShiftState, fX, fY);
        }

        public void DoubleClick(short nButton, short nShiftState, int fX, int fY)
        {
            // DoubleClick has the same signature as Click but its own field, so assigning a Click
            // handler does not make double clicks reach it.
            if (m_DoubleClickDelegate != null)
                m_DoubleClickDelegate(nButton, nShiftState, fX, fY);
        }

        public void KeyDown(short nKeyCode, short nShiftState)
        {
            // KeyDown and KeyUp share a parameter list but read separate fields, so each event
            // needs its own handler.
            if (m_KeyDownDelegate != null)
                m_KeyDownDelegate(nKeyCode, nShiftState);
        }

        public void KeyPress(short nKeyAscii)
        {
            // The single short is forwarded without being converted to a char.
            if (m_KeyPressDelegate != null)
                m_KeyPressDelegate(nKeyAscii);
        }

        public void KeyUp(short nKeyCode, short nShiftState)
        {
            if (m_KeyUpDelegate != null)
                m_KeyUpDelegate(nKeyCode, nShiftState);
        }

        public void MouseDown(short nButton, short nShiftState, int fX, int fY)
        {
            if (m_MouseDownDelegate != null)
                m_MouseDownDelegate(nButton, nShiftState, fX, fY);
        }

        public void MouseMove(short nButton, short nShiftState, int fX, int fY)
        {
            // The handler runs on the calling thread before this method returns, so a slow handler
            // delays the return to the caller.
            if (m_MouseMoveDelegate != null)
                m_MouseMoveDelegate(nButton, nShiftState, fX, fY);
        }

        public void MouseUp(short nButton, short nShiftState, int fX, int fY)
        {
            if (m_MouseUpDelegate != null)
                m_MouseUpDelegate(nButton, nShiftState, fX, fY);
        }

        public void DeviceConnect(IWMPSyncDevice pDevice)
        {
            // The device interface reference is handed to the handler as received. The handler
            // works on the same object as the caller.
            if (m_DeviceConnectDelegate != null)
                m_DeviceConnectDelegate(pDevice);
        }

        public void DeviceDisconnect(IWMPSyncDevice pDevice)
        {
            if (m_DeviceDisconnectDelegate != null)
                m_DeviceDisconnectDelegate(pDevice);
        }

        public void DeviceStatusChange(IWMPSyncDevice pDevice, WMPDeviceStatus newStatus)
        {
            // The enum value is forwarded without validation. A C# enum can hold any value of its
            // underlying type, so values outside the named members also reach the handler.
            if (m_DeviceStatusChangeDelegate != null)
                m_DeviceStatusChangeDelegate(pDevice, newStatus);
        }

        public void DeviceSyncStateChange(IWMPSyncDevice pDevice, WMPSyncState newState)
        {
            // The device comes first and the new sync state second, matching the order of the
            // interface method.
            if (m_DeviceSyncStateChangeDelegate != null)
                m_DeviceSyncStateChangeDelegate(pDevice, newState);
        }

        public void DeviceSyncError(IWMPSyncDevice pDevice, object pMedia)
        {
            if (m_DeviceSyncErrorDelegate != null)
                m_DeviceSyncErrorDelegate(pDevice, pMedia);
        }

        public void CreatePartnershipComplete(IWMPSyncDevice pDevice, int hrResult)
        {
            // hrResult is forwarded as a plain int, and the handler must decide whether it signals
            // success.
            if (m_CreatePartnershipCompleteDelegate != null)
                m_CreatePartnershipCompleteDelegate(pDevice, hrResult);
        }

        public void DeviceEstimation(IWMPSyncDevice pDevice, int hrResult, long qwEstimatedUsedSpace, long qwEstimatedSpace)
        {
            // Both size arguments are long, so values beyond the int range, such as 5,000,000,000,
            // arrive intact.
            if (m_DeviceEstimationDelegate != null)
                m_DeviceEstimationDelegate(pDevice, hrResult, qwEstimatedUsedSpace, qwEstimatedSpace);
        }

        public void CdromRipStateChange(IWMPCdromRip pCdromRip, WMPRipState wmprs)
        {
            if (m_CdromRipStateChangeDelegate != null)
                m_CdromRipStateChangeDelegate(pCdromRip, wmprs);
        }

        public void CdromRipMediaError(IWMPCdromRip pCdromRip, object pMedia)
        {
            // The media object is typed object here as well, so the handler casts it as needed.
            if (m_CdromRipMediaErrorDelegate != null)
                m_CdromRipMediaErrorDelegate(pCdromRip, pMedia);
        }

        public void CdromBurnStateChange(IWMPCdromBurn pCdromBurn, WMPBurnState wmpbs)
        {
            if (m_CdromBurnStateChangeDelegate != null)
                m_CdromBurnStateChangeDelegate(pCdromBurn, wmpbs);
        }

        public void CdromBurnMediaError(IWMPCdromBurn pCdromBurn, object pMedia)
        {
            if (m_CdromBurnMediaErrorDelegate != null)
                m_CdromBurnMediaErrorDelegate(pCdromBurn, pMedia);
        }

        public void CdromBurnError(IWMPCdromBurn pCdromBurn, int hrError)
        {
            // The error code is forwarded without inspection. A null delegate means the error is
            // not reported anywhere by this sink.
            if (m_CdromBurnErrorDelegate != null)
                m_CdromBurnErrorDelegate(pCdromBurn, hrError);
        }

        public void LibraryConnect(IWMPLibrary pLibrary)
        {
            if (m_LibraryConnectDelegate != null)
                m_LibraryConnectDelegate(pLibrary);
        }

        public void LibraryDisconnect(IWMPLibrary pLibrary)
        {
            if (m_LibraryDisconnectDelegate != null)
                m_LibraryDisconnectDelegate(pLibrary);
        }

        public void FolderScanStateChange(WMPFolderScanState wmpfss)
        {
            // The scan state is a single enum value, forwarded as it is.
            if (m_FolderScanStateChangeDelegate != null)
                m_FolderScanStateChangeDelegate(wmpfss);
        }

        public void StringCollectionChange(object pdispStringCollection, WMPStringCollectionChangeEventType change, int lCollectionIndex)
        {
            // Three arguments are forwarded in order: the collection object, the kind of change,
            // and the index. The index is not bounds-checked.
            if (m_StringCollectionChangeDelegate != null)
                m_StringCollectionChangeDelegate(pdispStringCollection, change, lCollectionIndex);
        }

        public void MediaCollectionMediaAdded(object pdispMedia)
        {
            if (m_MediaCollectionMediaAddedDelegate != null)
                m_MediaCollectionMediaAddedDelegate(pdispMedia);
        }

        public void MediaCollectionMediaRemoved(object pdispMedia)
        {
            // This method ends the forwarding pattern. Like each method before it, it does nothing
            // when its field is null.
            if (m_MediaCollectionMediaRemovedDelegate != null)
                m_MediaCollectionMediaRemovedDelegate(pdispMedia);
        }

        /// <summary>
        /// The constructor is internal, so only code in the same assembly can create a sink. A new
        /// sink starts with no handlers.
        /// </summary>
        internal _WMPOCXEvents_SinkHelper()
        {
            // The cookie starts at 0 before any value is stored in it.
            m_dwCookie = 0;
            // From here on, each delegate field that an event method reads is set to null, so
            // every event is a no-op until a delegate is assigned to its field.
            m_OpenStateChangeDelegate = null;
            m_PlayStateChangeDelegate = null;
            m_AudioLanguageChangeDelegate = null;
            m_StatusChangeDelegate = null;
            m_ScriptCommandDelegate = null;
            m_NewStreamDelegate = null;
            m_DisconnectDelegate = null;
            m_BufferingDelegate = null;
            m_ErrorDelegate = null;
            m_WarningDelegate = null;
            m_EndOfStreamDelegate = null;
            m_PositionChangeDelegate = null;
            m_MarkerHitDelegate = null;
            m_DurationUnitChangeDelegate = null;
            m_CdromMediaChangeDelegate = null;
            m_PlaylistChangeDelegate = null;
            m_CurrentPlaylistChangeDelegate = null;
            m_CurrentPlaylistItemAvailableDelegate = null;
            m_MediaChangeDelegate = null;
            m_CurrentMediaItemAvailableDelegate = null;
            m_CurrentItemChangeDelegate = null;
            m_MediaCollectionChangeDelegate = null;
            m_MediaCollectionAttributeStringAddedDelegate = null;
            m_MediaCollectionAttributeStringRemovedDelegate = null;
            m_MediaCollectionAttributeStringChangedDelegate = null;
            m_PlaylistCollectionChangeDelegate = null;
            m_PlaylistCollectionPlaylistAddedDelegate = null;
            m_PlaylistCollectionPlaylistRemovedDelegate = null;
            m_PlaylistCollectionPlaylistSetAsDeletedDelegate = null;
            m_ModeChangeDelegate = null;
            m_MediaErrorDelegate = null;
            m_OpenPlaylistSwitchDelegate = null;
            m_DomainChangeDelegate = null;
            m_SwitchedToPlayerApplicationDelegate = null;
            m_SwitchedToControlDelegate = null;
            m_PlayerDockedStateChangeDelegate = null;
            m_PlayerReconnectDelegate = null;
            m_ClickDelegate = null;
            m_DoubleClickDelegate = null;
            m_KeyDownDelegate = null;
            m_KeyPressDelegate = null;
            m_KeyUpDelegate = null;
            m_MouseDownDelegate = null;
            m_MouseMoveDelegate = null;
            m_MouseUpDelegate = null;
            m_DeviceConnectDelegate = null;
            m_DeviceDisconnectDelegate = null;
            m_DeviceStatusChangeDelegate = null;
            m_DeviceSyncStateChangeDelegate = null;
            m_DeviceSyncErrorDelegate = null;
            m_CreatePartnershipCompleteDelegate = null;
            m_DeviceEstimationDelegate = null;
            m_CdromRipStateChangeDelegate = null;
            m_CdromRipMediaErrorDelegate = null;
            m_CdromBurnStateChangeDelegate = null;
            m_CdromBurnMediaErrorDelegate = null;
            m_CdromBurnErrorDelegate = null;
            m_LibraryConnectDelegate = null;
            m_LibraryDisconnectDelegate = null;
            m_FolderScanStateChangeDelegate = null;
            m_StringCollectionChangeDelegate = null;
            m_MediaCollectionMediaAddedDelegate = null;
            // After this last assignment, no delegate field read by the event methods holds a
            // handler.
            m_MediaCollectionMediaRemovedDelegate = null;
        }
    }
}
