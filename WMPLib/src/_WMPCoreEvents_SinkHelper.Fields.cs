/*
 * Holds the fields of a sink for the _WMPCoreEvents events: the Advise cookie and one public
 * delegate per event. Each delegate is named m_ plus the event's name plus Delegate, and is typed
 * with that event's own handler type. The fields are public, so whoever creates and advises the
 * sink stores the handler and the cookie straight into them. The event list matches the
 * _WMPOCXEvents sink's list up to DomainChange, and its last three fields.
 */
namespace WMPLib
{
    public sealed partial class _WMPCoreEvents_SinkHelper
    {
        // The Advise cookie of this sink; 0 until the provider has advised it.
        public int m_dwCookie;

        // The handler of the one event this sink was advised for; the others stay null.
        public _WMPCoreEvents_OpenStateChangeEventHandler m_OpenStateChangeDelegate;
        /// <summary>
        /// The PlayStateChange handler takes the new state as its one value; Player.cs attaches and
        /// detaches handlers of this type through the provider's add_PlayStateChange and
        /// remove_PlayStateChange.
        /// </summary>
        public _WMPCoreEvents_PlayStateChangeEventHandler m_PlayStateChangeDelegate;
        public _WMPCoreEvents_AudioLanguageChangeEventHandler m_AudioLanguageChangeDelegate;
        public _WMPCoreEvents_StatusChangeEventHandler m_StatusChangeDelegate;
        /// <summary>
        /// ScriptCommand's handler takes two values, a command type and its parameter, as in the
        /// ("URL", "caption.htm") pair Player.cs fires.
        /// </summary>
        public _WMPCoreEvents_ScriptCommandEventHandler m_ScriptCommandDelegate;
        public _WMPCoreEvents_NewStreamEventHandler m_NewStreamDelegate;
        public _WMPCoreEvents_DisconnectEventHandler m_DisconnectDelegate;
        public _WMPCoreEvents_BufferingEventHandler m_BufferingDelegate;
        public _WMPCoreEvents_ErrorEventHandler m_ErrorDelegate;
        public _WMPCoreEvents_WarningEventHandler m_WarningDelegate;
        public _WMPCoreEvents_EndOfStreamEventHandler m_EndOfStreamDelegate;
        /// <summary>
        /// PositionChange's handler takes the old and the new position; Player.cs fires it with 1.5
        /// and 42.25.
        /// </summary>
        public _WMPCoreEvents_PositionChangeEventHandler m_PositionChangeDelegate;
        public _WMPCoreEvents_MarkerHitEventHandler m_MarkerHitDelegate;
        public _WMPCoreEvents_DurationUnitChangeEventHandler m_DurationUnitChangeDelegate;
        public _WMPCoreEvents_CdromMediaChangeEventHandler m_CdromMediaChangeDelegate;
        public _WMPCoreEvents_PlaylistChangeEventHandler m_PlaylistChangeDelegate;
        public _WMPCoreEvents_CurrentPlaylistChangeEventHandler m_CurrentPlaylistChangeDelegate;
        public _WMPCoreEvents_CurrentPlaylistItemAvailableEventHandler m_CurrentPlaylistItemAvailableDelegate;
        public _WMPCoreEvents_MediaChangeEventHandler m_MediaChangeDelegate;
        public _WMPCoreEvents_CurrentMediaItemAvailableEventHandler m_CurrentMediaItemAvailableDelegate;
        public _WMPCoreEvents_CurrentItemChangeEventHandler m_CurrentItemChangeDelegate;
        /// <summary>
        /// Each collection event below has a distinct handler type, so a handler for one can't be
        /// stored in another's field.
        /// </summary>
        public _WMPCoreEvents_MediaCollectionChangeEventHandler m_MediaCollectionChangeDelegate;
        public _WMPCoreEvents_MediaCollectionAttributeStringAddedEventHandler m_MediaCollectionAttributeStringAddedDelegate;
        public _WMPCoreEvents_MediaCollectionAttributeStringRemovedEventHandler m_MediaCollectionAttributeStringRemovedDelegate;
        public _WMPCoreEvents_MediaCollectionAttributeStringChangedEventHandler m_MediaCollectionAttributeStringChangedDelegate;
        public _WMPCoreEvents_PlaylistCollectionChangeEventHandler m_PlaylistCollectionChangeDelegate;
        public _WMPCoreEvents_PlaylistCollectionPlaylistAddedEventHandler m_PlaylistCollectionPlaylistAddedDelegate;
        public _WMPCoreEvents_PlaylistCollectionPlaylistRemovedEventHandler m_PlaylistCollectionPlaylistRemovedDelegate;
        public _WMPCoreEvents_PlaylistCollectionPlaylistSetAsDeletedEventHandler m_PlaylistCollectionPlaylistSetAsDeletedDelegate;
        public _WMPCoreEvents_ModeChangeEventHandler m_ModeChangeDelegate;
        public _WMPCoreEvents_MediaErrorEventHandler m_MediaErrorDelegate;
        public _WMPCoreEvents_OpenPlaylistSwitchEventHandler m_OpenPlaylistSwitchDelegate;
        public _WMPCoreEvents_DomainChangeEventHandler m_DomainChangeDelegate;
        public _WMPCoreEvents_StringCollectionChangeEventHandler m_StringCollectionChangeDelegate;
        public _WMPCoreEvents_MediaCollectionMediaAddedEventHandler m_MediaCollectionMediaAddedDelegate;
        public _WMPCoreEvents_MediaCollectionMediaRemovedEventHandler m_MediaCollectionMediaRemovedDelegate;
    }
}
