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
        public void OpenStateChange(int o)
        {
            // A null field means the host has registered no handler for this event. The event is
            // then dropped with no effect, and the same rule applies to every method below. Any
            // exception a handler throws is not caught here, so it propagates back to the caller
            // that raised the event.
            if (m_OpenStateChangeDelegate != null)
                m_OpenStateChangeDelegate(o);
        }

        /// <summary>
        /// The play state arrives as a plain int and is forwarded without any range check, so the
        /// handler must cope with values it does not expect.
        /// </summary>
        public void PlayStateChange(int o)
        {
            if (m_PlayStateChangeDelegate != null)
                m_PlayStateChangeDelegate(o);
        }

        public void AudioLanguageChange(int o)
        {
            if (m_AudioLanguageChangeDelegate != null)
                m_AudioLanguageChangeDelegate(o);
        }

        /// <summary>
        /// This event carries no arguments, so the handler must query the player itself for the new
        /// status.
        /// </summary>
        public void StatusChange()
        {
            if (m_StatusChangeDelegate != null)
                m_StatusChangeDelegate();
        }

        /// <summary>
        /// Both strings are forwarded exactly as received, with no null or empty check, so a
        /// handler may see either.
        /// </summary>
        public void ScriptCommand(string o, string p)
        {
            if (m_ScriptCommandDelegate != null)
                m_ScriptCommandDelegate(o, p);
        }

        public void NewStream()
        {
            if (m_NewStreamDelegate != null)
                m_NewStreamDelegate();
        }

        public void Disconnect(int o)
        {
            if (m_DisconnectDelegate != null)
                m_DisconnectDelegate(o);
        }

        public void Buffering(bool o)
        {
            if (m_BufferingDelegate != null)
                m_BufferingDelegate(o);
        }

        /// <summary>
        /// No error details are passed here. A handler has to fetch them from the player.
        /// </summary>
        public void Error()
        {
            if (m_ErrorDelegate != null)
                m_ErrorDelegate();
        }

        /// <summary>
        /// The two ints and the string are passed on in the same order they arrive. Changing that
        /// order here would shift the meaning of every argument the handler receives.
        /// </summary>
        public void Warning(int o, int p, string u)
        {
            if (m_WarningDelegate != null)
                m_WarningDelegate(o, p, u);
        }

        public void EndOfStream(int o)
        {
            if (m_EndOfStreamDelegate != null)
                m_EndOfStreamDelegate(o);
        }

        /// <summary>
        /// Both doubles are forwarded in arrival order. Swapping them here would swap their meaning
        /// for every handler.
        /// </summary>
        public void PositionChange(double o, double p)
        {
            if (m_PositionChangeDelegate != null)
                m_PositionChangeDelegate(o, p);
        }

        public void MarkerHit(int o)
        {
            if (m_MarkerHitDelegate != null)
                m_MarkerHitDelegate(o);
        }

        public void DurationUnitChange(int o)
        {
            if (m_DurationUnitChangeDelegate != null)
                m_DurationUnitChangeDelegate(o);
        }

        public void CdromMediaChange(int o)
        {
            if (m_CdromMediaChangeDelegate != null)
                m_CdromMediaChangeDelegate(o);
        }

        /// <summary>
        /// The first argument is typed only as object and is forwarded uncast. The handler decides
        /// what type to expect and must check for null itself.
        /// </summary>
        public void PlaylistChange(object o, WMPPlaylistChangeEventType p)
        {
            if (m_PlaylistChangeDelegate != null)
                m_PlaylistChangeDelegate(o, p);
        }

        public void CurrentPlaylistChange(WMPPlaylistChangeEventType o)
        {
            if (m_CurrentPlaylistChangeDelegate != null)
                m_CurrentPlaylistChangeDelegate(o);
        }

        public void CurrentPlaylistItemAvailable(string o)
        {
            if (m_CurrentPlaylistItemAvailableDelegate != null)
                m_CurrentPlaylistItemAvailableDelegate(o);
        }

        /// <summary>
        /// The media argument is an untyped object and is passed on without inspection, so a null
        /// value reaches the handler.
        /// </summary>
        public void MediaChange(object o)
        {
            if (m_MediaChangeDelegate != null)
                m_MediaChangeDelegate(o);
        }

        public void CurrentMediaItemAvailable(string o)
        {
            if (m_CurrentMediaItemAvailableDelegate != null)
                m_CurrentMediaItemAvailableDelegate(o);
        }

        public void CurrentItemChange(object o)
        {
            if (m_CurrentItemChangeDelegate != null)
                m_CurrentItemChangeDelegate(o);
        }

        public void MediaCollectionChange()
        {
            if (m_MediaCollectionChangeDelegate != null)
                m_MediaCollectionChangeDelegate();
        }

        public void MediaCollectionAttributeStringAdded(string o, string p)
        {
            if (m_MediaCollectionAttributeStringAddedDelegate != null)
                m_MediaCollectionAttributeStringAddedDelegate(o, p);
        }

        public void MediaCollectionAttributeStringRemoved(string o, string p)
        {
            if (m_MediaCollectionAttributeStringRemovedDelegate != null)
                m_MediaCollectionAttributeStringRemovedDelegate(o, p);
        }

        public void MediaCollectionAttributeStringChanged(string o, string p, string u)
        {
            if (m_MediaCollectionAttributeStringChangedDelegate != null)
                m_MediaCollectionAttributeStringChangedDelegate(o, p, u);
        }

        public void PlaylistCollectionChange()
        {
            if (m_PlaylistCollectionChangeDelegate != null)
                m_PlaylistCollectionChangeDelegate();
        }

        public void PlaylistCollectionPlaylistAdded(string o)
        {
            if (m_PlaylistCollectionPlaylistAddedDelegate != null)
                m_PlaylistCollectionPlaylistAddedDelegate(o);
        }

        public void PlaylistCollectionPlaylistRemoved(string o)
        {
            if (m_PlaylistCollectionPlaylistRemovedDelegate != null)
                m_PlaylistCollectionPlaylistRemovedDelegate(o);
        }

        public void PlaylistCollectionPlaylistSetAsDeleted(string o, bool p)
        {
            if (m_PlaylistCollectionPlaylistSetAsDeletedDelegate != null)
                m_PlaylistCollectionPlaylistSetAsDeletedDelegate(o, p);
        }

        public void ModeChange(string o, bool p)
        {
            if (m_ModeChangeDelegate != null)
                m_ModeChangeDelegate(o, p);
        }

        /// <summary>
        /// The error details arrive as an untyped object and are forwarded unchanged. Nothing is
        /// logged or raised here when no handler is set.
        /// </summary>
        public void MediaError(object o)
        {
            if (m_MediaErrorDelegate != null)
                m_MediaErrorDelegate(o);
        }

        public void OpenPlaylistSwitch(object o)
        {
            if (m_OpenPlaylistSwitchDelegate != null)
                m_OpenPlaylistSwitchDelegate(o);
        }

        public void DomainChange(string o)
        {
            if (m_DomainChangeDelegate != null)
                m_DomainChangeDelegate(o);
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

        /// <summary>
        /// The two shorts come before the two ints in this signature, and the handler receives them
        /// in the same order. The mouse methods below follow the same pattern.
        /// </summary>
        public void Click(short o, short p, int u, int v)
        {
            if (m_ClickDelegate != null)
                m_ClickDelegate(o, p, u, v);
        }

        public void DoubleClick(short o, short p, int u, int v)
        {
            if (m_DoubleClickDelegate != null)
                m_DoubleClickDelegate(o, p, u, v);
        }

        /// <summary>
        /// Both shorts are forwarded in order. KeyUp uses the same signature, so one handler shape
        /// fits both events.
        /// </summary>
        public void KeyDown(short o, short p)
        {
            if (m_KeyDownDelegate != null)
                m_KeyDownDelegate(o, p);
        }

        /// <summary>
        /// Only a single short is delivered for a key press. It is forwarded unchanged.
        /// </summary>
        public void KeyPress(short o)
        {
            if (m_KeyPressDelegate != null)
                m_KeyPressDelegate(o);
        }

        public void KeyUp(short o, short p)
        {
            if (m_KeyUpDelegate != null)
                m_KeyUpDelegate(o, p);
        }

        public void MouseDown(short o, short p, int u, int v)
        {
            if (m_MouseDownDelegate != null)
                m_MouseDownDelegate(o, p, u, v);
        }

        public void MouseMove(short o, short p, int u, int v)
        {
            if (m_MouseMoveDelegate != null)
                m_MouseMoveDelegate(o, p, u, v);
        }

        public void MouseUp(short o, short p, int u, int v)
        {
            if (m_MouseUpDelegate != null)
                m_MouseUpDelegate(o, p, u, v);
        }

        /// <summary>
        /// The device interface is forwarded as received, so the handler shares the same reference.
        /// No null check is made.
        /// </summary>
        public void DeviceConnect(IWMPSyncDevice o)
        {
            if (m_DeviceConnectDelegate != null)
                m_DeviceConnectDelegate(o);
        }

        public void DeviceDisconnect(IWMPSyncDevice o)
        {
            if (m_DeviceDisconnectDelegate != null)
                m_DeviceDisconnectDelegate(o);
        }

        public void DeviceStatusChange(IWMPSyncDevice o, WMPDeviceStatus p)
        {
            if (m_DeviceStatusChangeDelegate != null)
                m_DeviceStatusChangeDelegate(o, p);
        }

        public void DeviceSyncStateChange(IWMPSyncDevice o, WMPSyncState p)
        {
            if (m_DeviceSyncStateChangeDelegate != null)
                m_DeviceSyncStateChangeDelegate(o, p);
        }

        /// <summary>
        /// The sync error arrives as an untyped object, next to the device it belongs to. Both are
        /// forwarded together.
        /// </summary>
        public void DeviceSyncError(IWMPSyncDevice o, object p)
        {
            if (m_DeviceSyncErrorDelegate != null)
                m_DeviceSyncErrorDelegate(o, p);
        }

        public void CreatePartnershipComplete(IWMPSyncDevice o, int p)
        {
            if (m_CreatePartnershipCompleteDelegate != null)
                m_CreatePartnershipCompleteDelegate(o, p);
        }

        /// <summary>
        /// The int and the two longs are passed on in order. Any numbers the handler derives from
        /// them are its own concern.
        /// </summary>
        public void DeviceEstimation(IWMPSyncDevice o, int p, long u, long v)
        {
            if (m_DeviceEstimationDelegate != null)
                m_DeviceEstimationDelegate(o, p, u, v);
        }

        public void CdromRipStateChange(IWMPCdromRip o, WMPRipState p)
        {
            if (m_CdromRipStateChangeDelegate != null)
                m_CdromRipStateChangeDelegate(o, p);
        }

        /// <summary>
        /// Rip errors carry an untyped object alongside the rip interface. Neither is inspected
        /// here.
        /// </summary>
        public void CdromRipMediaError(IWMPCdromRip o, object p)
        {
            if (m_CdromRipMediaErrorDelegate != null)
                m_CdromRipMediaErrorDelegate(o, p);
        }

        public void CdromBurnStateChange(IWMPCdromBurn o, WMPBurnState p)
        {
            if (m_CdromBurnStateChangeDelegate != null)
                m_CdromBurnStateChangeDelegate(o, p);
        }

        public void CdromBurnMediaError(IWMPCdromBurn o, object p)
        {
            if (m_CdromBurnMediaErrorDelegate != null)
                m_CdromBurnMediaErrorDelegate(o, p);
        }

        /// <summary>
        /// Burn errors are delivered as an int alongside the burn interface. This is separate from
        /// CdromBurnMediaError, which carries an object, so a host that wants every burn failure
        /// must register both handlers.
        /// </summary>
        public void CdromBurnError(IWMPCdromBurn o, int p)
        {
            if (m_CdromBurnErrorDelegate != null)
                m_CdromBurnErrorDelegate(o, p);
        }

        /// <summary>
        /// Connect and disconnect are separate events, each with its own slot. A host that
        /// registers only one of them sees only half of the library lifecycle.
        /// </summary>
        public void LibraryConnect(IWMPLibrary o)
        {
            if (m_LibraryConnectDelegate != null)
                m_LibraryConnectDelegate(o);
        }

        public void LibraryDisconnect(IWMPLibrary o)
        {
            if (m_LibraryDisconnectDelegate != null)
                m_LibraryDisconnectDelegate(o);
        }

        public void FolderScanStateChange(WMPFolderScanState o)
        {
            if (m_FolderScanStateChangeDelegate != null)
                m_FolderScanStateChangeDelegate(o);
        }

        /// <summary>
        /// The object, the change kind and the int are forwarded in order. The meaning of the int
        /// is left to the handler.
        /// </summary>
        public void StringCollectionChange(object o, WMPStringCollectionChangeEventType p, int u)
        {
            if (m_StringCollectionChangeDelegate != null)
                m_StringCollectionChangeDelegate(o, p, u);
        }

        public void MediaCollectionMediaAdded(object o)
        {
            if (m_MediaCollectionMediaAddedDelegate != null)
                m_MediaCollectionMediaAddedDelegate(o);
        }

        public void MediaCollectionMediaRemoved(object o)
        {
            if (m_MediaCollectionMediaRemovedDelegate != null)
                m_MediaCollectionMediaRemovedDelegate(o);
        }

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink. It starts
        /// with a zero cookie and every handler slot empty, so a new sink forwards nothing until a
        /// handler is stored in its field. The fields are already null and zero by default, so
        /// these assignments only restate that starting state.
        /// </summary>
        internal _WMPOCXEvents_SinkHelper()
        {
            // A zero cookie is the starting value. Keep it unless the code that reads this field
            // is changed to match.
            m_dwCookie = 0;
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
            m_MediaCollectionMediaRemovedDelegate = null;
        }
    }
}
