/*
 * Bridges the player's COM connection-point events to ordinary .NET events on a Windows Forms
 * control. A caller passes the player object to CreateSink. CreateSink looks up the connection
 * point for the _WMPOCXEvents interface, builds one multicaster bound to this control, advises it,
 * and keeps the connection point and cookie. After that, each player event arrives at an internal
 * RaiseOn method, which hands the sender and argument object to the subscribed handlers, or does
 * nothing when there are none. DetachSink cancels the advise with the stored cookie, and Dispose
 * calls DetachSink, so the three fields are the only state that setup and teardown share.
 */
namespace AxWMPLib
{
    using System;
    using System.Runtime.InteropServices.ComTypes;
    using System.Windows.Forms;
    using WMPLib;

    /// <summary>
    /// The host control of the player. CreateSink advises an event multicaster on the player's
    /// _WMPOCXEvents connection point; the multicaster calls the RaiseOn methods below, which raise
    /// the control's .NET events with the control as sender. It is a plain Control, as an AxHost
    /// cannot run under Mono.
    /// </summary>
    public class AxWindowsMediaPlayer : Control
    {
        /// <summary>
        /// The sink object handed to Advise. Holding it in a field keeps this control referring to
        /// it for as long as the subscription lasts. DetachSink sets it back to null after
        /// unadvising.
        /// </summary>
        private AxWindowsMediaPlayerEventMulticaster m_EventMulticaster;
        /// <summary>
        /// Set by CreateSink and reset to null by DetachSink. DetachSink treats a non-null value as
        /// the sign that there is an advise to undo, so this field must stay in step with
        /// m_dwCookie.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Cookie returned by Advise. It only means something while m_ConnectionPoint is non-null,
        /// and it is the value Unadvise needs to cancel that particular subscription.
        /// </summary>
        private int m_dwCookie;

        /// <summary>
        /// Connects the control to the player's events. The player object must implement
        /// IConnectionPointContainer.
        /// </summary>
        public void CreateSink(object ocx)
        {
            // The GUID attribute of the _WMPOCXEvents interface type names the outgoing interface
            // to look up. It sits in a local variable because FindConnectionPoint takes the GUID
            // by ref, and a ref argument needs a variable.
            Guid riid = typeof(_WMPOCXEvents).GUID;
            ((IConnectionPointContainer)ocx).FindConnectionPoint(ref riid, out m_ConnectionPoint);
            // This line is reached only after the cast and lookup above returned. If the cast
            // throws InvalidCastException because the object is not a connection-point container,
            // the method stops before any multicaster is created or advised.
            m_EventMulticaster = new AxWindowsMediaPlayerEventMulticaster(this);
            // Advise registers the multicaster with the player and writes the cookie into the
            // field. CreateSink is meant to run once per connection. A second call replaces the
            // stored connection point and cookie, so DetachSink can then undo only the latest
            // advise.
            m_ConnectionPoint.Advise(m_EventMulticaster, out m_dwCookie);
        }

        /// <summary>
        /// Disconnects the control from the player's events, if CreateSink connected it.
        /// </summary>
        public void DetachSink()
        {
            // The null check makes DetachSink do nothing when CreateSink never ran or DetachSink
            // already ran. That is why Dispose can call it without checking anything first.
            if (m_ConnectionPoint != null)
            {
                // Unadvise must get the cookie from the same Advise call. It runs before the
                // fields are cleared, because clearing first would lose the connection point the
                // call is made on.
                m_ConnectionPoint.Unadvise(m_dwCookie);
                // Clearing the connection point is what turns a second DetachSink call into a
                // no-op.
                m_ConnectionPoint = null;
                // Dropping the multicaster after unadvising removes this control's own reference
                // to the sink.
                m_EventMulticaster = null;
            }
        }

        /// <summary>
        /// Disposal detaches from the player's events first and only then lets the base control
        /// release its resources. Handlers therefore stop receiving player events before the
        /// control is torn down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // DetachSink runs only when disposing is true, following the usual dispose pattern.
            // That path calls into another object through the stored connection point, and the
            // finalizer path skips it.
            if (disposing)
                DetachSink();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each public event below has a matching internal RaiseOn method. Events whose player
        /// counterpart has parameters use an argument class from this namespace. Events without
        /// parameters use plain EventHandler and EventArgs.
        /// </summary>
        public event EventHandler<_WMPOCXEvents_OpenStateChangeEvent> OpenStateChange;

        /// <summary>
        /// Every RaiseOn method has this shape. The null check skips the call when no handler is
        /// subscribed, so an unhandled player event costs nothing. The sender passed in is
        /// forwarded unchanged, not replaced with this.
        /// </summary>
        internal void RaiseOnOpenStateChange(object sender, _WMPOCXEvents_OpenStateChangeEvent e)
        {
            if (OpenStateChange != null)
                OpenStateChange(sender, e);
        }

        /// <summary>
        /// newState reaches handlers as a raw int inside the argument object. No conversion to an
        /// enum happens on the way through.
        /// </summary>
        public event EventHandler<_WMPOCXEvents_PlayStateChangeEvent> PlayStateChange;

        internal void RaiseOnPlayStateChange(object sender, _WMPOCXEvents_PlayStateChangeEvent e)
        {
            if (PlayStateChange != null)
                PlayStateChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_AudioLanguageChangeEvent> AudioLanguageChange;

        internal void RaiseOnAudioLanguageChange(object sender, _WMPOCXEvents_AudioLanguageChangeEvent e)
        {
            if (AudioLanguageChange != null)
                AudioLanguageChange(sender, e);
        }

        /// <summary>
        /// StatusChange passes only the sender and an EventArgs, so handlers get no status value
        /// from the event itself.
        /// </summary>
        public event EventHandler StatusChange;

        internal void RaiseOnStatusChange(object sender, EventArgs e)
        {
            if (StatusChange != null)
                StatusChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_ScriptCommandEvent> ScriptCommand;

        internal void RaiseOnScriptCommand(object sender, _WMPOCXEvents_ScriptCommandEvent e)
        {
            if (ScriptCommand != null)
                ScriptCommand(sender, e);
        }

        public event EventHandler NewStream;

        internal void RaiseOnNewStream(object sender, EventArgs e)
        {
            if (NewStream != null)
                NewStream(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_DisconnectEvent> Disconnect;

        internal void RaiseOnDisconnect(object sender, _WMPOCXEvents_DisconnectEvent e)
        {
            if (Disconnect != null)
                Disconnect(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_BufferingEvent> Buffering;

        internal void RaiseOnBuffering(object sender, _WMPOCXEvents_BufferingEvent e)
        {
            if (Buffering != null)
                Buffering(sender, e);
        }

        /// <summary>
        /// ErrorEvent passes plain EventArgs, so no error code or description travels with it.
        /// Compare MediaError below, whose argument object carries the media object.
        /// </summary>
        public event EventHandler ErrorEvent;

        internal void RaiseOnErrorEvent(object sender, EventArgs e)
        {
            if (ErrorEvent != null)
                ErrorEvent(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_WarningEvent> Warning;

        internal void RaiseOnWarning(object sender, _WMPOCXEvents_WarningEvent e)
        {
            if (Warning != null)
                Warning(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_EndOfStreamEvent> EndOfStream;

        internal void RaiseOnEndOfStream(object sender, _WMPOCXEvents_EndOfStreamEvent e)
        {
            if (EndOfStream != null)
                EndOfStream(sender, e);
        }

        /// <summary>
        /// Both the old and new positions are forwarded together in one argument object, so a
        /// handler can compare them without keeping its own record of the previous value.
        /// </summary>
        public event EventHandler<_WMPOCXEvents_PositionChangeEvent> PositionChange;

        internal void RaiseOnPositionChange(object sender, _WMPOCXEvents_PositionChangeEvent e)
        {
            if (PositionChange != null)
                PositionChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MarkerHitEvent> MarkerHit;

        internal void RaiseOnMarkerHit(object sender, _WMPOCXEvents_MarkerHitEvent e)
        {
            if (MarkerHit != null)
                MarkerHit(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_DurationUnitChangeEvent> DurationUnitChange;

        internal void RaiseOnDurationUnitChange(object sender, _WMPOCXEvents_DurationUnitChangeEvent e)
        {
            if (DurationUnitChange != null)
                DurationUnitChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CdromMediaChangeEvent> CdromMediaChange;

        internal void RaiseOnCdromMediaChange(object sender, _WMPOCXEvents_CdromMediaChangeEvent e)
        {
            if (CdromMediaChange != null)
                CdromMediaChange(sender, e);
        }

        /// <summary>
        /// PlaylistChange and CurrentPlaylistChange both carry a WMPLib change-type enum. Only
        /// PlaylistChange also carries the playlist object.
        /// </summary>
        public event EventHandler<_WMPOCXEvents_PlaylistChangeEvent> PlaylistChange;

        internal void RaiseOnPlaylistChange(object sender, _WMPOCXEvents_PlaylistChangeEvent e)
        {
            if (PlaylistChange != null)
                PlaylistChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CurrentPlaylistChangeEvent> CurrentPlaylistChange;

        internal void RaiseOnCurrentPlaylistChange(object sender, _WMPOCXEvents_CurrentPlaylistChangeEvent e)
        {
            if (CurrentPlaylistChange != null)
                CurrentPlaylistChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CurrentPlaylistItemAvailableEvent> CurrentPlaylistItemAvailable;

        internal void RaiseOnCurrentPlaylistItemAvailable(object sender, _WMPOCXEvents_CurrentPlaylistItemAvailableEvent e)
        {
            if (CurrentPlaylistItemAvailable != null)
                CurrentPlaylistItemAvailable(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MediaChangeEvent> MediaChange;

        internal void RaiseOnMediaChange(object sender, _WMPOCXEvents_MediaChangeEvent e)
        {
            if (MediaChange != null)
                MediaChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CurrentMediaItemAvailableEvent> CurrentMediaItemAvailable;

        internal void RaiseOnCurrentMediaItemAvailable(object sender, _WMPOCXEvents_CurrentMediaItemAvailableEvent e)
        {
            if (CurrentMediaItemAvailable != null)
                CurrentMediaItemAvailable(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CurrentItemChangeEvent> CurrentItemChange;

        internal void RaiseOnCurrentItemChange(object sender, _WMPOCXEvents_CurrentItemChangeEvent e)
        {
            if (CurrentItemChange != null)
                CurrentItemChange(sender, e);
        }

        /// <summary>
        /// MediaCollectionChange and PlaylistCollectionChange carry no details. The
        /// attribute-string and playlist add/remove events around them carry names and values as
        /// strings.
        /// </summary>
        public event EventHandler MediaCollectionChange;

        internal void RaiseOnMediaCollectionChange(object sender, EventArgs e)
        {
            if (MediaCollectionChange != null)
                MediaCollectionChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MediaCollectionAttributeStringAddedEvent> MediaCollectionAttributeStringAdded;

        internal void RaiseOnMediaCollectionAttributeStringAdded(object sender, _WMPOCXEvents_MediaCollectionAttributeStringAddedEvent e)
        {
            if (MediaCollectionAttributeStringAdded != null)
                MediaCollectionAttributeStringAdded(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent> MediaCollectionAttributeStringRemoved;

        internal void RaiseOnMediaCollectionAttributeStringRemoved(object sender, _WMPOCXEvents_MediaCollectionAttributeStringRemovedEvent e)
        {
            if (MediaCollectionAttributeStringRemoved != null)
                MediaCollectionAttributeStringRemoved(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MediaCollectionAttributeStringChangedEvent> MediaCollectionAttributeStringChanged;

        internal void RaiseOnMediaCollectionAttributeStringChanged(object sender, _WMPOCXEvents_MediaCollectionAttributeStringChangedEvent e)
        {
            if (MediaCollectionAttributeStringChanged != null)
                MediaCollectionAttributeStringChanged(sender, e);
        }

        public event EventHandler PlaylistCollectionChange;

        internal void RaiseOnPlaylistCollectionChange(object sender, EventArgs e)
        {
            if (PlaylistCollectionChange != null)
                PlaylistCollectionChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent> PlaylistCollectionPlaylistAdded;

        internal void RaiseOnPlaylistCollectionPlaylistAdded(object sender, _WMPOCXEvents_PlaylistCollectionPlaylistAddedEvent e)
        {
            if (PlaylistCollectionPlaylistAdded != null)
                PlaylistCollectionPlaylistAdded(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent> PlaylistCollectionPlaylistRemoved;

        internal void RaiseOnPlaylistCollectionPlaylistRemoved(object sender, _WMPOCXEvents_PlaylistCollectionPlaylistRemovedEvent e)
        {
            if (PlaylistCollectionPlaylistRemoved != null)
                PlaylistCollectionPlaylistRemoved(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent> PlaylistCollectionPlaylistSetAsDeleted;

        internal void RaiseOnPlaylistCollectionPlaylistSetAsDeleted(object sender, _WMPOCXEvents_PlaylistCollectionPlaylistSetAsDeletedEvent e)
        {
            if (PlaylistCollectionPlaylistSetAsDeleted != null)
                PlaylistCollectionPlaylistSetAsDeleted(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_ModeChangeEvent> ModeChange;

        internal void RaiseOnModeChange(object sender, _WMPOCXEvents_ModeChangeEvent e)
        {
            if (ModeChange != null)
                ModeChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MediaErrorEvent> MediaError;

        internal void RaiseOnMediaError(object sender, _WMPOCXEvents_MediaErrorEvent e)
        {
            if (MediaError != null)
                MediaError(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_OpenPlaylistSwitchEvent> OpenPlaylistSwitch;

        internal void RaiseOnOpenPlaylistSwitch(object sender, _WMPOCXEvents_OpenPlaylistSwitchEvent e)
        {
            if (OpenPlaylistSwitch != null)
                OpenPlaylistSwitch(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_DomainChangeEvent> DomainChange;

        internal void RaiseOnDomainChange(object sender, _WMPOCXEvents_DomainChangeEvent e)
        {
            if (DomainChange != null)
                DomainChange(sender, e);
        }

        /// <summary>
        /// The switch, docked-state and reconnect events below all carry plain EventArgs.
        /// </summary>
        public event EventHandler SwitchedToPlayerApplication;

        internal void RaiseOnSwitchedToPlayerApplication(object sender, EventArgs e)
        {
            if (SwitchedToPlayerApplication != null)
                SwitchedToPlayerApplication(sender, e);
        }

        public event EventHandler SwitchedToControl;

        internal void RaiseOnSwitchedToControl(object sender, EventArgs e)
        {
            if (SwitchedToControl != null)
                SwitchedToControl(sender, e);
        }

        public event EventHandler PlayerDockedStateChange;

        internal void RaiseOnPlayerDockedStateChange(object sender, EventArgs e)
        {
            if (PlayerDockedStateChange != null)
                PlayerDockedStateChange(sender, e);
        }

        public event EventHandler PlayerReconnect;

        internal void RaiseOnPlayerReconnect(object sender, EventArgs e)
        {
            if (PlayerReconnect != null)
                PlayerReconnect(sender, e);
        }

        /// <summary>
        /// These input events keep an Event suffix and are separate from the Control events with
        /// the same base names, such as Click and MouseDown. Subscribing to Control.Click does not
        /// receive what arrives through RaiseOnClickEvent, and the reverse is also true.
        /// </summary>
        public event EventHandler<_WMPOCXEvents_ClickEvent> ClickEvent;

        internal void RaiseOnClickEvent(object sender, _WMPOCXEvents_ClickEvent e)
        {
            if (ClickEvent != null)
                ClickEvent(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_DoubleClickEvent> DoubleClickEvent;

        internal void RaiseOnDoubleClickEvent(object sender, _WMPOCXEvents_DoubleClickEvent e)
        {
            if (DoubleClickEvent != null)
                DoubleClickEvent(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_KeyDownEvent> KeyDownEvent;

        internal void RaiseOnKeyDownEvent(object sender, _WMPOCXEvents_KeyDownEvent e)
        {
            if (KeyDownEvent != null)
                KeyDownEvent(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_KeyPressEvent> KeyPressEvent;

        internal void RaiseOnKeyPressEvent(object sender, _WMPOCXEvents_KeyPressEvent e)
        {
            if (KeyPressEvent != null)
                KeyPressEvent(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_KeyUpEvent> KeyUpEvent;

        internal void RaiseOnKeyUpEvent(object sender, _WMPOCXEvents_KeyUpEvent e)
        {
            if (KeyUpEvent != null)
                KeyUpEvent(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MouseDownEvent> MouseDownEvent;

        internal void RaiseOnMouseDownEvent(object sender, _WMPOCXEvents_MouseDownEvent e)
        {
            if (MouseDownEvent != null)
                MouseDownEvent(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MouseMoveEvent> MouseMoveEvent;

        internal void RaiseOnMouseMoveEvent(object sender, _WMPOCXEvents_MouseMoveEvent e)
        {
            if (MouseMoveEvent != null)
                MouseMoveEvent(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MouseUpEvent> MouseUpEvent;

        internal void RaiseOnMouseUpEvent(object sender, _WMPOCXEvents_MouseUpEvent e)
        {
            if (MouseUpEvent != null)
                MouseUpEvent(sender, e);
        }

        /// <summary>
        /// The device, CD rip/burn and library events forward WMPLib interface references inside
        /// their argument objects. This control does not wrap them or act on them.
        /// </summary>
        public event EventHandler<_WMPOCXEvents_DeviceConnectEvent> DeviceConnect;

        internal void RaiseOnDeviceConnect(object sender, _WMPOCXEvents_DeviceConnectEvent e)
        {
            if (DeviceConnect != null)
                DeviceConnect(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_DeviceDisconnectEvent> DeviceDisconnect;

        internal void RaiseOnDeviceDisconnect(object sender, _WMPOCXEvents_DeviceDisconnectEvent e)
        {
            if (DeviceDisconnect != null)
                DeviceDisconnect(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_DeviceStatusChangeEvent> DeviceStatusChange;

        internal void RaiseOnDeviceStatusChange(object sender, _WMPOCXEvents_DeviceStatusChangeEvent e)
        {
            if (DeviceStatusChange != null)
                DeviceStatusChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_DeviceSyncStateChangeEvent> DeviceSyncStateChange;

        internal void RaiseOnDeviceSyncStateChange(object sender, _WMPOCXEvents_DeviceSyncStateChangeEvent e)
        {
            if (DeviceSyncStateChange != null)
                DeviceSyncStateChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_DeviceSyncErrorEvent> DeviceSyncError;

        internal void RaiseOnDeviceSyncError(object sender, _WMPOCXEvents_DeviceSyncErrorEvent e)
        {
            if (DeviceSyncError != null)
                DeviceSyncError(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CreatePartnershipCompleteEvent> CreatePartnershipComplete;

        internal void RaiseOnCreatePartnershipComplete(object sender, _WMPOCXEvents_CreatePartnershipCompleteEvent e)
        {
            if (CreatePartnershipComplete != null)
                CreatePartnershipComplete(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_DeviceEstimationEvent> DeviceEstimation;

        internal void RaiseOnDeviceEstimation(object sender, _WMPOCXEvents_DeviceEstimationEvent e)
        {
            if (DeviceEstimation != null)
                DeviceEstimation(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CdromRipStateChangeEvent> CdromRipStateChange;

        internal void RaiseOnCdromRipStateChange(object sender, _WMPOCXEvents_CdromRipStateChangeEvent e)
        {
            if (CdromRipStateChange != null)
                CdromRipStateChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CdromRipMediaErrorEvent> CdromRipMediaError;

        internal void RaiseOnCdromRipMediaError(object sender, _WMPOCXEvents_CdromRipMediaErrorEvent e)
        {
            if (CdromRipMediaError != null)
                CdromRipMediaError(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CdromBurnStateChangeEvent> CdromBurnStateChange;

        internal void RaiseOnCdromBurnStateChange(object sender, _WMPOCXEvents_CdromBurnStateChangeEvent e)
        {
            if (CdromBurnStateChange != null)
                CdromBurnStateChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CdromBurnMediaErrorEvent> CdromBurnMediaError;

        internal void RaiseOnCdromBurnMediaError(object sender, _WMPOCXEvents_CdromBurnMediaErrorEvent e)
        {
            if (CdromBurnMediaError != null)
                CdromBurnMediaError(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_CdromBurnErrorEvent> CdromBurnError;

        internal void RaiseOnCdromBurnError(object sender, _WMPOCXEvents_CdromBurnErrorEvent e)
        {
            if (CdromBurnError != null)
                CdromBurnError(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_LibraryConnectEvent> LibraryConnect;

        internal void RaiseOnLibraryConnect(object sender, _WMPOCXEvents_LibraryConnectEvent e)
        {
            if (LibraryConnect != null)
                LibraryConnect(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_LibraryDisconnectEvent> LibraryDisconnect;

        internal void RaiseOnLibraryDisconnect(object sender, _WMPOCXEvents_LibraryDisconnectEvent e)
        {
            if (LibraryDisconnect != null)
                LibraryDisconnect(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_FolderScanStateChangeEvent> FolderScanStateChange;

        internal void RaiseOnFolderScanStateChange(object sender, _WMPOCXEvents_FolderScanStateChangeEvent e)
        {
            if (FolderScanStateChange != null)
                FolderScanStateChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_StringCollectionChangeEvent> StringCollectionChange;

        internal void RaiseOnStringCollectionChange(object sender, _WMPOCXEvents_StringCollectionChangeEvent e)
        {
            if (StringCollectionChange != null)
                StringCollectionChange(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MediaCollectionMediaAddedEvent> MediaCollectionMediaAdded;

        internal void RaiseOnMediaCollectionMediaAdded(object sender, _WMPOCXEvents_MediaCollectionMediaAddedEvent e)
        {
            if (MediaCollectionMediaAdded != null)
                MediaCollectionMediaAdded(sender, e);
        }

        public event EventHandler<_WMPOCXEvents_MediaCollectionMediaRemovedEvent> MediaCollectionMediaRemoved;

        internal void RaiseOnMediaCollectionMediaRemoved(object sender, _WMPOCXEvents_MediaCollectionMediaRemovedEvent e)
        {
            // MediaCollectionMediaRemoved is the last pairing in the class. Adding another player
            // event means adding both a public event and an internal RaiseOn method here, along
            // with an argument class if the event has parameters.
            if (MediaCollectionMediaRemoved != null)
                MediaCollectionMediaRemoved(sender, e);
        }
    }
}
