/*
 * Holds the fields of a sink for the _WMPOCXEvents events: the Advise cookie and one public
 * delegate per event, named m_ plus the event name plus Delegate. The list begins with the same
 * events as the _WMPCoreEvents sink, up to DomainChange. It then adds the control's own events:
 * player switching and docking, mouse and keyboard input, devices and sync, CD rip and burn,
 * library and folder scanning. It ends with the same three collection events as the core sink. The
 * fields are public, so code outside the class stores handlers and the cookie directly.
 */
namespace WMPLib
{
    public sealed partial class _WMPOCXEvents_SinkHelper
    {
        // The Advise cookie of this sink; 0 until the provider has advised it.
        public int m_dwCookie;

        // The handlers the sink forwards to; a null one drops its event.
        public _WMPOCXEvents_OpenStateChangeEventHandler m_OpenStateChangeDelegate;
        /// <summary>
        /// PlayStateChange carries one value; Player.cs fires it with 3 through _WMPOCXEvents, and
        /// the control's PlayStateChange handler prints it as newState.
        /// </summary>
        public _WMPOCXEvents_PlayStateChangeEventHandler m_PlayStateChangeDelegate;
        public _WMPOCXEvents_AudioLanguageChangeEventHandler m_AudioLanguageChangeDelegate;
        public _WMPOCXEvents_StatusChangeEventHandler m_StatusChangeDelegate;
        public _WMPOCXEvents_ScriptCommandEventHandler m_ScriptCommandDelegate;
        public _WMPOCXEvents_NewStreamEventHandler m_NewStreamDelegate;
        public _WMPOCXEvents_DisconnectEventHandler m_DisconnectDelegate;
        public _WMPOCXEvents_BufferingEventHandler m_BufferingDelegate;
        /// <summary>
        /// Error carries no values; Player.cs fires Error(), and the control's ErrorEvent handler
        /// prints only its sender's name.
        /// </summary>
        public _WMPOCXEvents_ErrorEventHandler m_ErrorDelegate;
        public _WMPOCXEvents_WarningEventHandler m_WarningDelegate;
        public _WMPOCXEvents_EndOfStreamEventHandler m_EndOfStreamDelegate;
        public _WMPOCXEvents_PositionChangeEventHandler m_PositionChangeDelegate;
        public _WMPOCXEvents_MarkerHitEventHandler m_MarkerHitDelegate;
        public _WMPOCXEvents_DurationUnitChangeEventHandler m_DurationUnitChangeDelegate;
        public _WMPOCXEvents_CdromMediaChangeEventHandler m_CdromMediaChangeDelegate;
        public _WMPOCXEvents_PlaylistChangeEventHandler m_PlaylistChangeDelegate;
        public _WMPOCXEvents_CurrentPlaylistChangeEventHandler m_CurrentPlaylistChangeDelegate;
        public _WMPOCXEvents_CurrentPlaylistItemAvailableEventHandler m_CurrentPlaylistItemAvailableDelegate;
        public _WMPOCXEvents_MediaChangeEventHandler m_MediaChangeDelegate;
        public _WMPOCXEvents_CurrentMediaItemAvailableEventHandler m_CurrentMediaItemAvailableDelegate;
        public _WMPOCXEvents_CurrentItemChangeEventHandler m_CurrentItemChangeDelegate;
        public _WMPOCXEvents_MediaCollectionChangeEventHandler m_MediaCollectionChangeDelegate;
        public _WMPOCXEvents_MediaCollectionAttributeStringAddedEventHandler m_MediaCollectionAttributeStringAddedDelegate;
        public _WMPOCXEvents_MediaCollectionAttributeStringRemovedEventHandler m_MediaCollectionAttributeStringRemovedDelegate;
        public _WMPOCXEvents_MediaCollectionAttributeStringChangedEventHandler m_MediaCollectionAttributeStringChangedDelegate;
        public _WMPOCXEvents_PlaylistCollectionChangeEventHandler m_PlaylistCollectionChangeDelegate;
        public _WMPOCXEvents_PlaylistCollectionPlaylistAddedEventHandler m_PlaylistCollectionPlaylistAddedDelegate;
        public _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEventHandler m_PlaylistCollectionPlaylistRemovedDelegate;
        public _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEventHandler m_PlaylistCollectionPlaylistSetAsDeletedDelegate;
        public _WMPOCXEvents_ModeChangeEventHandler m_ModeChangeDelegate;
        public _WMPOCXEvents_MediaErrorEventHandler m_MediaErrorDelegate;
        public _WMPOCXEvents_OpenPlaylistSwitchEventHandler m_OpenPlaylistSwitchDelegate;
        public _WMPOCXEvents_DomainChangeEventHandler m_DomainChangeDelegate;
        /// <summary>
        /// Only this sink has fields for the events from here up to the last three; the
        /// _WMPCoreEvents sink has none for them.
        /// </summary>
        public _WMPOCXEvents_SwitchedToPlayerApplicationEventHandler m_SwitchedToPlayerApplicationDelegate;
        public _WMPOCXEvents_SwitchedToControlEventHandler m_SwitchedToControlDelegate;
        public _WMPOCXEvents_PlayerDockedStateChangeEventHandler m_PlayerDockedStateChangeDelegate;
        public _WMPOCXEvents_PlayerReconnectEventHandler m_PlayerReconnectDelegate;
        /// <summary>
        /// Click and DoubleClick each get their own delegate; Player.cs fires Click(1, 0, 120, 80),
        /// and the control's ClickEvent handler prints nButton, nShiftState, fX and fY.
        /// </summary>
        public _WMPOCXEvents_ClickEventHandler m_ClickDelegate;
        public _WMPOCXEvents_DoubleClickEventHandler m_DoubleClickDelegate;
        /// <summary>
        /// Keyboard and mouse input come as separate down, press, move and up events, each with its
        /// own field and handler type.
        /// </summary>
        public _WMPOCXEvents_KeyDownEventHandler m_KeyDownDelegate;
        public _WMPOCXEvents_KeyPressEventHandler m_KeyPressDelegate;
        public _WMPOCXEvents_KeyUpEventHandler m_KeyUpDelegate;
        public _WMPOCXEvents_MouseDownEventHandler m_MouseDownDelegate;
        public _WMPOCXEvents_MouseMoveEventHandler m_MouseMoveDelegate;
        public _WMPOCXEvents_MouseUpEventHandler m_MouseUpDelegate;
        /// <summary>
        /// Device events cover connect, disconnect, status, sync state, sync error, partnership
        /// completion and estimation, one field each.
        /// </summary>
        public _WMPOCXEvents_DeviceConnectEventHandler m_DeviceConnectDelegate;
        public _WMPOCXEvents_DeviceDisconnectEventHandler m_DeviceDisconnectDelegate;
        public _WMPOCXEvents_DeviceStatusChangeEventHandler m_DeviceStatusChangeDelegate;
        public _WMPOCXEvents_DeviceSyncStateChangeEventHandler m_DeviceSyncStateChangeDelegate;
        public _WMPOCXEvents_DeviceSyncErrorEventHandler m_DeviceSyncErrorDelegate;
        public _WMPOCXEvents_CreatePartnershipCompleteEventHandler m_CreatePartnershipCompleteDelegate;
        public _WMPOCXEvents_DeviceEstimationEventHandler m_DeviceEstimationDelegate;
        /// <summary>
        /// CD rip and burn each report state changes and media errors separately; burning also has
        /// a general error field of its own.
        /// </summary>
        public _WMPOCXEvents_CdromRipStateChangeEventHandler m_CdromRipStateChangeDelegate;
        public _WMPOCXEvents_CdromRipMediaErrorEventHandler m_CdromRipMediaErrorDelegate;
        public _WMPOCXEvents_CdromBurnStateChangeEventHandler m_CdromBurnStateChangeDelegate;
        public _WMPOCXEvents_CdromBurnMediaErrorEventHandler m_CdromBurnMediaErrorDelegate;
        public _WMPOCXEvents_CdromBurnErrorEventHandler m_CdromBurnErrorDelegate;
        public _WMPOCXEvents_LibraryConnectEventHandler m_LibraryConnectDelegate;
        public _WMPOCXEvents_LibraryDisconnectEventHandler m_LibraryDisconnectDelegate;
        public _WMPOCXEvents_FolderScanStateChangeEventHandler m_FolderScanStateChangeDelegate;
        /// <summary>
        /// The last three fields repeat the last three of the _WMPCoreEvents sink, but with this
        /// interface's own handler types, so handlers can't be moved between the two sinks.
        /// </summary>
        public _WMPOCXEvents_StringCollectionChangeEventHandler m_StringCollectionChangeDelegate;
        public _WMPOCXEvents_MediaCollectionMediaAddedEventHandler m_MediaCollectionMediaAddedDelegate;
        public _WMPOCXEvents_MediaCollectionMediaRemovedEventHandler m_MediaCollectionMediaRemovedDelegate;
    }
}
