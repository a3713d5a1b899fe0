/*
 * Bridges COM connection-point events from a media-player object to .NET delegates. The slider
 * event provider takes the source object as an IConnectionPointContainer and finds the
 * slider-event connection point on the first add. Each add creates a new sink helper, advises it,
 * and records the returned cookie and the handler on it before keeping it in a list. When the
 * source raises an event it calls the helper's interface method, which forwards to the stored
 * delegate only if one is set. Remove finds a helper by delegate equality, unadvises it with its
 * cookie, and releases the connection point once the list empties.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace WMPLib
{
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed partial class IWMPCustomSliderCtrlEvents_SinkHelper : IWMPCustomSliderCtrlEvents
    {
        /// <summary>
        /// Called by the event source through the connection point; with no handler attached the
        /// call is simply dropped.
        /// </summary>
        public void ondragbegin()
        {
            // Each helper carries one handler set by one add_ method, so on a given helper at most
            // one of these delegate fields is non-null and the others stay silent.
            if (m_ondragbeginDelegate != null)
                m_ondragbeginDelegate();
        }

        public void ondragend()
        {
            if (m_ondragendDelegate != null)
                m_ondragendDelegate();
        }

        /// <summary>
        /// Like the drag callbacks, this passes no position value, so a handler must query the
        /// control itself if it needs the new value.
        /// </summary>
        public void onpositionchange()
        {
            if (m_onpositionchangeDelegate != null)
                m_onpositionchangeDelegate();
        }

        /// <summary>
        /// Internal so that only the provider creates helpers; a new helper is not attached to any
        /// connection point until the provider calls Advise on it.
        /// </summary>
        internal IWMPCustomSliderCtrlEvents_SinkHelper()
        {
            // Zero means not yet advised; the provider overwrites it with the cookie from Advise,
            // and remove passes that cookie back to Unadvise.
            m_dwCookie = 0;

            m_ondragbeginDelegate = null;
            m_ondragendDelegate = null;
            m_onpositionchangeDelegate = null;
        }
    }

    internal sealed partial class IWMPCustomSliderCtrlEvents_EventProvider : IDisposable
    {
        /// <summary>
        /// Lazy setup run by any add_ method whenever the connection point is null, which happens
        /// both before the first subscription and after the last one has been removed.
        /// </summary>
        private void Init()
        {
            ComTypes.IConnectionPoint connectionPoint = null;

            // Interface identifier of the slider event interface, used to select the matching
            // connection point from the container.
            Guid riid = new Guid(new byte[] { 164, 90, 244, 149, 10, 237, 210, 17, 186, 103, 0, 0, 248, 8, 85, 230 });
            // The identifier is passed by ref because
            // IConnectionPointContainer.FindConnectionPoint declares it that way.
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;

            // A fresh list replaces any earlier one; remove nulls both fields together, so no
            // registered helpers are lost here.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each call creates its own sink and its own Advise. Adding the same handler twice
        /// therefore yields two sinks, and the handler runs twice per event until it is removed
        /// twice.
        /// </summary>
        public void add_ondragbegin(IWMPCustomSliderCtrlEvents_ondragbeginEventHandler handler)
        {
            unchecked
            {
                // Add and remove lock the same object, so Init, the list and the connection point
                // change under one lock.
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    IWMPCustomSliderCtrlEvents_SinkHelper helper = new IWMPCustomSliderCtrlEvents_SinkHelper();
                    int cookie;
                    // Advise hands the helper to the COM source as its sink and returns the cookie
                    // needed later to detach it; if it throws, nothing has been added to the list.
                    m_ConnectionPoint.Advise(helper, out cookie);

                    // The cookie and handler are set after Advise returns but still inside the
                    // lock.
                    helper.m_dwCookie = cookie;
                    helper.m_ondragbeginDelegate = handler;
                    // The list holds the helper so remove can find it by delegate and reach its
                    // cookie.
                    m_aEventSinkHelpers.Add(helper);
                }
            }
        }

        /// <summary>
        /// Removes one subscription for the given delegate; if no helper matches, or nothing was
        /// ever added, the call does nothing.
        /// </summary>
        public void remove_ondragbegin(IWMPCustomSliderCtrlEvents_ondragbeginEventHandler handler)
        {
            unchecked
            {
                lock (this)
                {
                    // A null list means no helpers are registered, because the last remove cleared
                    // it, or no add has run yet.
                    if (m_aEventSinkHelpers == null)
                        return;

                    // Count is taken before any removal so it can tell afterwards whether the list
                    // has just become empty.
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IWMPCustomSliderCtrlEvents_SinkHelper helper = (IWMPCustomSliderCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Delegate equality compares target and method, so a new delegate built
                        // from the same instance method still matches. Only the first match is
                        // removed; for example, two identical adds need two removes.
                        if ((helper.m_ondragbeginDelegate != null) && helper.m_ondragbeginDelegate.Equals(handler))
                        {
                            // Removing while looping is safe because the loop breaks right after,
                            // so the shifted indexes are never visited.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // A count of 1 before removal means the list is now empty. Releasing
                            // the connection point and clearing both fields lets the next add
                            // start over through Init.
                            if (count == 1)
                            {
                                // ReleaseComObject applies only to runtime-callable wrappers, so
                                // the check skips it when the object is not a COM object.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as add_ondragbegin, storing the handler in the drag-end slot of a new
        /// helper.
        /// </summary>
        public void add_ondragend(IWMPCustomSliderCtrlEvents_ondragendEventHandler handler)
        {
            unchecked
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    IWMPCustomSliderCtrlEvents_SinkHelper helper = new IWMPCustomSliderCtrlEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);

                    helper.m_dwCookie = cookie;
                    helper.m_ondragendDelegate = handler;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
        }

        /// <summary>
        /// Same scheme as remove_ondragbegin, matching on the drag-end delegate; a helper created
        /// for another event never matches because its drag-end field is null.
        /// </summary>
        public void remove_ondragend(IWMPCustomSliderCtrlEvents_ondragendEventHandler handler)
        {
            unchecked
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null)
                        return;

                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IWMPCustomSliderCtrlEvents_SinkHelper helper = (IWMPCustomSliderCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if ((helper.m_ondragendDelegate != null) && helper.m_ondragendDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise uses the cookie from the helper's own Advise, so only this
                            // helper is detached from the source.
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as the other add_ methods, storing the handler in the position-change slot
        /// of a new helper.
        /// </summary>
        public void add_onpositionchange(IWMPCustomSliderCtrlEvents_onpositionchangeEventHandler handler)
        {
            unchecked
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    IWMPCustomSliderCtrlEvents_SinkHelper helper = new IWMPCustomSliderCtrlEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);

                    helper.m_dwCookie = cookie;
                    helper.m_onpositionchangeDelegate = handler;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
        }

        /// <summary>
        /// Same scheme as the other remove_ methods, matching on the position-change delegate.
        /// </summary>
        public void remove_onpositionchange(IWMPCustomSliderCtrlEvents_onpositionchangeEventHandler handler)
        {
            unchecked
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null)
                        return;

                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        IWMPCustomSliderCtrlEvents_SinkHelper helper = (IWMPCustomSliderCtrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if ((helper.m_onpositionchangeDelegate != null) && helper.m_onpositionchangeDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the container; no connection point is looked up until the first add.
        /// </summary>
        public IWMPCustomSliderCtrlEvents_EventProvider(Object o)
        {
            // The cast throws InvalidCastException at construction if the object does not
            // implement IConnectionPointContainer.
            m_ConnectionPointContainer = (ComTypes.IConnectionPointContainer)o;
        }

        /// <summary>
        /// Invokes Finalize on this instance through reflection, then suppresses finalization so
        /// the runtime does not call it a second time.
        /// </summary>
        public void Dispose()
        {
            typeof(IWMPCustomSliderCtrlEvents_EventProvider)
                .GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(this, null);
            // Must follow the reflective call; otherwise the garbage collector would run the
            // finalizer again later.
            GC.SuppressFinalize(this);
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed partial class _WMPCoreEvents_SinkHelper : _WMPCoreEvents
    {
        /// <summary>
        /// Each method on this helper forwards the COM event's arguments unchanged to one stored
        /// delegate and does nothing if that delegate is null.
        /// </summary>
        public void OpenStateChange(Int32 NewState)
        {
            if (m_OpenStateChangeDelegate != null)
                m_OpenStateChangeDelegate(NewState);
        }

        /// <summary>
        /// NewState is passed through as a raw integer; this helper does not check or convert it.
        /// </summary>
        public void PlayStateChange(Int32 NewState)
        {
            if (m_PlayStateChangeDelegate != null)
                m_PlayStateChangeDelegate(NewState);
        }

        public void AudioLanguageChange(Int32 LangID)
        {
            if (m_AudioLanguageChangeDelegate != null)
                m_AudioLanguageChangeDelegate(LangID);
        }

        public void StatusChange()
        {
            if (m_StatusChangeDelegate != null)
                m_StatusChangeDelegate();
        }

        /// <summary>
        /// Both strings come from the event source and are handed on as received, including null.
        /// </summary>
        public void ScriptCommand(String scType, String Param)
        {
            if (m_ScriptCommandDelegate != null)
                m_ScriptCommandDelegate(scType, Param);
        }

        public void NewStream()
        {
            if (m_NewStreamDelegate != null)
                m_NewStreamDelegate();
        }

        public void Disconnect(Int32 Result)
        {
            if (m_DisconnectDelegate != null)
                m_DisconnectDelegate(Result);
        }

        public void Buffering(Boolean Start)
        {
            if (m_BufferingDelegate != null)
                m_BufferingDelegate(Start);
        }

        public void Error()
        {
            if (m_ErrorDelegate != null)
                m_ErrorDelegate();
        }

        /// <summary>
        /// Forwards all three warning arguments in the order they arrive.
        /// </summary>
        public void Warning(Int32 WarningType, Int32 Param, String Description)
        {
            if (m_WarningDelegate != null)
                m_WarningDelegate(WarningType, Param, Description);
        }

        public void EndOfStream(Int32 Result)
        {
            if (m_EndOfStreamDelegate != null)
                m_EndOfStreamDelegate(Result);
        }

        /// <summary>
        /// Both positions are forwarded together so a handler can compare old and new without
        /// keeping state of its own.
        /// </summary>
        public void PositionChange(double oldPosition, double newPosition)
        {
            if (m_PositionChangeDelegate != null)
                m_PositionChangeDelegate(oldPosition, newPosition);
        }

        public void MarkerHit(Int32 MarkerNum)
        {
            if (m_MarkerHitDelegate != null)
                m_MarkerHitDelegate(MarkerNum);
        }

        public void DurationUnitChange(Int32 NewDurationUnit)
        {
            if (m_DurationUnitChangeDelegate != null)
                m_DurationUnitChangeDelegate(NewDurationUnit);
        }

        public void CdromMediaChange(Int32 CdromNum)
        {
            if (m_CdromMediaChangeDelegate != null)
                m_CdromMediaChangeDelegate(CdromNum);
        }

        /// <summary>
        /// The playlist arrives as a plain object and is handed on without a cast, together with
        /// the change kind.
        /// </summary>
        public void PlaylistChange(Object Playlist, WMPPlaylistChangeEventType change)
        {
            if (m_PlaylistChangeDelegate != null)
                m_PlaylistChangeDelegate(Playlist, change);
        }

        public void CurrentPlaylistChange(WMPPlaylistChangeEventType change)
        {
            if (m_CurrentPlaylistChangeDelegate != null)
                m_CurrentPlaylistChangeDelegate(change);
        }

        public void CurrentPlaylistItemAvailable(String bstrItemName)
        {
            if (m_CurrentPlaylistItemAvailableDelegate != null)
                m_CurrentPlaylistItemAvailableDelegate(bstrItemName);
        }

        public void MediaChange(Object Item)
        {
            if (m_MediaChangeDelegate != null)
                m_MediaChangeDelegate(Item);
        }

        public void CurrentMediaItemAvailable(String bstrItemName)
        {
            if (m_CurrentMediaItemAvailableDelegate != null)
                m_CurrentMediaItemAvailableDelegate(bstrItemName);
        }

        public void CurrentItemChange(Object pdispMedia)
        {
            if (m_CurrentItemChangeDelegate != null)
                m_CurrentItemChangeDelegate(pdispMedia);
        }

        public void MediaCollectionChange()
        {
            if (m_MediaCollectionChangeDelegate != null)
                m_MediaCollectionChangeDelegate();
        }

        public void MediaCollectionAttributeStringAdded(String bstrAttribName, String bstrAttribVal)
        {
            if (m_MediaCollectionAttributeStringAddedDelegate != null)
                m_MediaCollectionAttributeStringAddedDelegate(bstrAttribName, bstrAttribVal);
        }

        public void MediaCollectionAttributeStringRemoved(String bstrAttribName, String bstrAttribVal)
        {
            if (m_MediaCollectionAttributeStringRemovedDelegate != null)
                m_MediaCollectionAttributeStringRemovedDelegate(bstrAttribName, bstrAttribVal);
        }

        /// <summary>
        /// Forwards the attribute name with both the old and the new value so a handler can see
        /// what changed.
        /// </summary>
        public void MediaCollectionAttributeStringChanged(String bstrAttribName, String bstrOldAttribVal, String bstrNewAttribVal)
        {
            if (m_MediaCollectionAttributeStringChangedDelegate != null)
                m_MediaCollectionAttributeStringChangedDelegate(bstrAttribName, bstrOldAttribVal, bstrNewAttribVal);
        }

        public void PlaylistCollectionChange()
        {
            if (m_PlaylistCollectionChangeDelegate != null)
                m_PlaylistCollectionChangeDelegate();
        }

        public void PlaylistCollectionPlaylistAdded(String bstrPlaylistName)
        {
            if (m_PlaylistCollectionPlaylistAddedDelegate != null)
                m_PlaylistCollectionPlaylistAddedDelegate(bstrPlaylistName);
        }

        public void PlaylistCollectionPlaylistRemoved(String bstrPlaylistName)
        {
            if (m_PlaylistCollectionPlaylistRemovedDelegate != null)
                m_PlaylistCollectionPlaylistRemovedDelegate(bstrPlaylistName);
        }

        /// <summary>
        /// The flag is passed through so one handler can deal with both marking and unmarking.
        /// </summary>
        public void PlaylistCollectionPlaylistSetAsDeleted(String bstrPlaylistName, Boolean varfIsDeleted)
        {
            if (m_PlaylistCollectionPlaylistSetAsDeletedDelegate != null)
                m_PlaylistCollectionPlaylistSetAsDeletedDelegate(bstrPlaylistName, varfIsDeleted);
        }

        public void ModeChange(String ModeName, Boolean NewValue)
        {
            if (m_ModeChangeDelegate != null)
                m_ModeChangeDelegate(ModeName, NewValue);
        }

        public void MediaError(Object pMediaObject)
        {
            if (m_MediaErrorDelegate != null)
                m_MediaErrorDelegate(pMediaObject);
        }

        public void OpenPlaylistSwitch(Object pItem)
        {
            if (m_OpenPlaylistSwitchDelegate != null)
                m_OpenPlaylistSwitchDelegate(pItem);
        }

        public void DomainChange(String strDomain)
        {
            if (m_DomainChangeDelegate != null)
                m_DomainChangeDelegate(strDomain);
        }

        /// <summary>
        /// Forwards the collection, the kind of change and the affected index exactly as received.
        /// </summary>
        public void StringCollectionChange(Object pdispStringCollection, WMPStringCollectionChangeEventType change, Int32 lCollectionIndex)
        {
            if (m_StringCollectionChangeDelegate != null)
                m_StringCollectionChangeDelegate(pdispStringCollection, change, lCollectionIndex);
        }

        public void MediaCollectionMediaAdded(Object pdispMedia)
        {
            if (m_MediaCollectionMediaAddedDelegate != null)
                m_MediaCollectionMediaAddedDelegate(pdispMedia);
        }

        public void MediaCollectionMediaRemoved(Object pdispMedia)
        {
            if (m_MediaCollectionMediaRemovedDelegate != null)
                m_MediaCollectionMediaRemovedDelegate(pdispMedia);
        }

        /// <summary>
        /// Internal so helpers are created only from within this assembly; every delegate starts
        /// null, so an event delivered before a handler is set is ignored.
        /// </summary>
        internal _WMPCoreEvents_SinkHelper()
        {
            // Zero until a provider stores the cookie from Advise; that cookie is what Unadvise
            // needs to detach this sink.
            m_dwCookie = 0;

            // Each forwarding method above checks its own field for null, so leaving a field null
            // turns that event into a no-op.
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
            m_StringCollectionChangeDelegate = null;
            m_MediaCollectionMediaAddedDelegate = null;
            m_MediaCollectionMediaRemovedDelegate = null;
        }
    }
}
