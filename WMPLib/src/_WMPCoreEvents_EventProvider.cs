/*
 * Connects a COM event source to .NET handlers. Each add_ method advises a new sink helper on a
 * connection point, and each remove_ method unadvises one matching sink. The connection point is
 * looked up lazily through the container given to the constructor and is shared by every event, so
 * one list holds the sinks of all event kinds. Each sink carries the cookie from its Advise call
 * and the single delegate its add_ method set. The first add after construction, or after the list
 * was emptied, runs Init; removing the last sink releases the connection point and nulls both
 * fields, returning to that starting state. Every add_ and remove_ body runs under a Monitor lock
 * on the instance.
 */
namespace WMPLib
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class _WMPCoreEvents_EventProvider : IDisposable
    {
        /// <summary>
        /// Stores only the container; no connection point is looked up and no list is created until
        /// the first add_ call reaches Init. The explicit cast throws InvalidCastException when obj
        /// does not expose IConnectionPointContainer, so a wrong object fails at construction. A
        /// null obj passes the cast and is stored as null.
        /// </summary>
        public _WMPCoreEvents_EventProvider(object obj)
        {
            // This is the only state set at construction. m_ConnectionPoint stays null, and that
            // null is what every add_ method tests to decide whether Init must run.
            m_ConnectionPointContainer = (IConnectionPointContainer)obj;
        }

        /// <summary>
        /// Called only from the add_ methods, with the instance lock already held and
        /// m_ConnectionPoint null. It binds the event interface's connection point and starts a
        /// fresh, empty sink list.
        /// </summary>
        private void Init()
        {
            // Set to null only so the local is definitely assigned; FindConnectionPoint supplies
            // the real value through its out parameter.
            IConnectionPoint connectionPoint = null;
            // The sixteen bytes form the identifier of the outgoing interface whose connection
            // point is requested. The Guid(byte[]) constructor requires exactly 16 bytes.
            Guid riid = new Guid(new byte[] { 150, 0xca, 0x4c, 0xd8, 0xe2, 0xcc, 210, 0x11, 0x9e, 0xcc, 0, 0, 0xf8, 8, 0x59, 0x81 });
            // Through the ComTypes declaration, a failing HRESULT surfaces as an exception. The
            // exception leaves Init before either field is assigned, so m_ConnectionPoint stays
            // null and the next add_ call tries the lookup again.
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out connectionPoint);
            // From here on a non-null m_ConnectionPoint stops later add_ calls from running Init,
            // until a remove_ method nulls it again.
            m_ConnectionPoint = connectionPoint;
            // A new list replaces whatever m_aEventSinkHelpers held. Init runs only while
            // m_ConnectionPoint is null, and a remove_ method that drops the last sink nulls both
            // fields together, so the next subscription starts from an empty list.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes handler to OpenStateChange by advising a dedicated sink on the shared
        /// connection point. Nothing is combined with earlier handlers: each call costs one Advise
        /// and one list entry, and adding the same handler twice creates two separate sinks.
        /// </summary>
        public void add_OpenStateChange(_WMPCoreEvents_OpenStateChangeEventHandler handler)
        {
            // Records whether Monitor.Enter actually took the lock, so the finally block exits
            // only a lock this call owns, even if an exception interrupts Enter.
            bool lockTaken = false;
            try
            {
                // Locks on the provider instance itself. All add_ and remove_ methods use this
                // same lock, so Init, Advise and list changes from different threads do not
                // interleave.
                Monitor.Enter(this, ref lockTaken);
                // A null connection point means no sink is currently registered. Either nothing
                // has been added yet, an earlier lookup failed, or the last remove_ call released
                // the point.
                if (m_ConnectionPoint == null)
                {
                    // If Init throws, control goes straight to finally, the lock is released and
                    // no helper is created. The provider is left as it was before the call.
                    Init();
                }
                // Every subscription gets its own helper object, so each handler has its own
                // cookie and can be unadvised without touching the others.
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                // Only an initial value for the out argument; the value Advise writes replaces it.
                int pdwCookie = 0;
                // Advise hands the helper to the COM source and returns the cookie identifying
                // this registration. If it throws, the helper never reaches the list, so the list
                // holds only sinks that were actually advised.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                // The cookie is kept on the helper because the matching remove_ method passes it
                // to Unadvise; without it this registration could not be detached.
                helper.m_dwCookie = pdwCookie;
                // Only the open-state field of this helper is set here, and remove_OpenStateChange
                // looks only at that field. This sink is therefore matched only by that method.
                helper.m_OpenStateChangeDelegate = handler;
                // Appended at the end, so the list keeps registration order. A remove_ scan starts
                // at index 0, so it detaches the oldest matching registration first.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                // False only when Monitor.Enter threw before acquiring the lock. Calling Exit in
                // that case would throw SynchronizationLockException and hide the original error.
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Registers handler for PlayStateChange through its own sink and cookie. The first call of
        /// any add_ method, not only this one, triggers the connection-point lookup.
        /// </summary>
        public void add_PlayStateChange(_WMPCoreEvents_PlayStateChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Because every add_ and remove_ method locks this same object, a concurrent
                // remove_ that releases the connection point cannot run between the null test and
                // Advise below.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // Example: three add_ calls for any mix of events leave three helpers in the list,
                // each with the cookie the source returned for its own Advise, all advised on one
                // connection point.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // Stored after Advise. The remove_PlayStateChange scan compares this field with
                // its argument using Delegate.Equals.
                helper.m_PlayStateChangeDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Adds an AudioLanguageChange subscription. Apart from the delegate field it assigns, the
        /// steps match every other add_ method, so any change to the advise sequence has to be
        /// repeated in each of them.
        /// </summary>
        public void add_AudioLanguageChange(_WMPCoreEvents_AudioLanguageChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                // Tested inside the lock, so two threads adding at the same moment cannot both see
                // null and both run Init.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // The out cookie is what ties this helper to the source; the helper's position in
                // the list plays no part in that.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_AudioLanguageChangeDelegate = handler;
                // From this point the helper counts toward the count that remove_ methods read on
                // entry, which decides when the connection point is released.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to StatusChange through a new sink. The first subscription of any kind also
        /// sets up the connection point.
        /// </summary>
        public void add_StatusChange(_WMPCoreEvents_StatusChangeEventHandler handler)
        {
            // Must start false, because Monitor.Enter(object, ref bool) sets it to true only once
            // the lock is held.
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Runs on the first subscription after construction or after the list was
                    // emptied. While sinks are registered, the existing point is reused.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // A StatusChange sink is advised on the same connection point as the sinks for
                // every other event; only the stored delegate field tells them apart.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_StatusChangeDelegate = handler;
                // ArrayList is not synchronized on its own. In this class it is read and changed
                // only inside the add_ and remove_ methods, which all hold the instance lock.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to ScriptCommand. Passing the same handler instance again is not
        /// deduplicated: a second helper and a second cookie are created.
        /// </summary>
        public void add_ScriptCommand(_WMPCoreEvents_ScriptCommandEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // If Advise fails, the exception reaches the caller after the lock is released. A
                // connection point found by Init during this call stays in place for later adds,
                // even though the list is still empty.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // Only this delegate field is set. remove_ScriptCommand tests it for null before
                // Equals, so its scan passes over any sink whose ScriptCommand field is null.
                helper.m_ScriptCommandDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    // Releases the lock on every path, including when Init or Advise threw.
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Adds a NewStream handler through a fresh sink helper on the lazily found connection
        /// point.
        /// </summary>
        public void add_NewStream(_WMPCoreEvents_NewStreamEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // This is the same acquire, flag and finally shape that a C# lock statement uses.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                // Zero is only the starting value; the registration's real cookie comes from
                // Advise.
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_NewStreamDelegate = handler;
                // Example: after adds for PlayStateChange and then NewStream, the list is
                // [PlayStateChange sink, NewStream sink], and the next remove_ call reads a count
                // of 2.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Registers a Disconnect handler. The sink is advised before the delegate is attached, and
        /// the list entry is added last, once the helper holds both its cookie and its delegate.
        /// </summary>
        public void add_Disconnect(_WMPCoreEvents_DisconnectEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                // The test is on the point rather than the list. An empty but existing list, as
                // left when Advise failed after a successful Init, therefore does not trigger
                // another lookup.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                // helper.m_dwCookie is the only record of this registration that the source
                // understands; remove_Disconnect hands it back to Unadvise.
                helper.m_dwCookie = pdwCookie;
                helper.m_DisconnectDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to Buffering using its own sink. Removing it later needs a handler
        /// that Delegate.Equals treats as equal to this one.
        /// </summary>
        public void add_Buffering(_WMPCoreEvents_BufferingEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // The lock is held across Advise, so a slow Advise also holds up other threads
                // adding or removing handlers on this provider.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // If a null handler is passed, this field stays null. The remove_ scans skip sinks
                // whose field is null, so remove_Buffering does not match such a sink.
                helper.m_BufferingDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to Error with its own sink and cookie.
        /// </summary>
        public void add_Error(_WMPCoreEvents_ErrorEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Blocks until no other add_ or remove_ call on this instance is running.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Init both finds the connection point and creates the list, so when it
                    // returns, the list is non-null for the Add below.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // Each Advise call yields its own cookie, so two Error subscriptions of the same
                // handler are still told apart on the source side.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ErrorDelegate = handler;
                // Error sinks share the list with the sinks of all other events; a position in it
                // says nothing about the event kind.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Adds a Warning handler with one Advise per call. Every successful call adds exactly one
        /// list entry.
        /// </summary>
        public void add_Warning(_WMPCoreEvents_WarningEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // An exception from Advise leaves the list unchanged; the new helper is simply
                // dropped.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // remove_Warning finds this sink by comparing this field with its argument.
                helper.m_WarningDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to EndOfStream. Like the other add_ methods it returns nothing and
        /// gives the caller no cookie, so the handler itself is the only key for removal.
        /// </summary>
        public void add_EndOfStream(_WMPCoreEvents_EndOfStreamEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Example: once the last sink has been removed, both the point and the list
                    // are null. Init restores both here, and the Add below makes the list length
                    // 1.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_EndOfStreamDelegate = handler;
                // Appended after earlier subscriptions of any kind, so removal scans reach older
                // registrations first.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Registers a PositionChange handler on its own sink and cookie.
        /// </summary>
        public void add_PositionChange(_WMPCoreEvents_PositionChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Taken before the null test, so Init, Advise and the list update happen as one
                // step with respect to other callers.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                // Set straight after Advise, so the helper holds its cookie before it becomes
                // visible in the list.
                helper.m_dwCookie = pdwCookie;
                helper.m_PositionChangeDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to MarkerHit through a new sink helper; the connection point is
        /// shared with every other subscription.
        /// </summary>
        public void add_MarkerHit(_WMPCoreEvents_MarkerHitEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                // If another thread's remove_ call released the point while this thread waited for
                // the lock, the test sees null here and Init finds the point again.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // Under COM's Advise contract the source keeps its own reference to the helper.
                // The list entry keeps the cookie reachable for a later Unadvise.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MarkerHitDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Adds a DurationUnitChange handler; each successful call leaves one more entry in the
        /// shared list.
        /// </summary>
        public void add_DurationUnitChange(_WMPCoreEvents_DurationUnitChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise runs against the point that Init found for the interface identifier built
                // there.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_DurationUnitChangeDelegate = handler;
                // The list grows by exactly one per successful call: 0 becomes 1 on the first
                // subscription, and 5 becomes 6 on a later one.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to CdromMediaChange using a dedicated sink and cookie.
        /// </summary>
        public void add_CdromMediaChange(_WMPCoreEvents_CdromMediaChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // The source writes the out parameter. If Advise throws, the method leaves through
                // the exception before pdwCookie is read.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // Setting this field is the only step that differs from the other add_ methods.
                helper.m_CdromMediaChangeDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Registers a PlaylistChange handler. One call of remove_PlaylistChange with an equal
        /// handler undoes one such call.
        /// </summary>
        public void add_PlaylistChange(_WMPCoreEvents_PlaylistChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                // Skips Init whenever any subscription of any event is already registered.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_PlaylistChangeDelegate = handler;
                // remove_PlaylistChange can see the registration only after this Add.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Adds a CurrentPlaylistChange handler through a new sink; the steps are the same as in
        /// the other add_ methods.
        /// </summary>
        public void add_CurrentPlaylistChange(_WMPCoreEvents_CurrentPlaylistChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // Each helper is advised separately, so the source treats this registration as
                // independent of all earlier ones.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // remove_CurrentPlaylistChange matches on this field, so it is set before the
                // helper is listed.
                helper.m_CurrentPlaylistChangeDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to CurrentPlaylistItemAvailable through a new sink.
        /// </summary>
        public void add_CurrentPlaylistItemAvailable(_WMPCoreEvents_CurrentPlaylistItemAvailableEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Serializes this subscription with every other add_ and remove_ call on the
                // instance.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Runs only if no connection point is currently held.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // The cookie written here is unique to this helper's registration on the source.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_CurrentPlaylistItemAvailableDelegate = handler;
                // The helper joins the shared list, where remove_CurrentPlaylistItemAvailable will
                // look for it.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to MediaChange with its own advised sink. The same handler added
        /// twice needs two removals.
        /// </summary>
        public void add_MediaChange(_WMPCoreEvents_MediaChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                // The point can be null here even after earlier adds if a remove_ call emptied the
                // list in between.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // A failing Advise propagates after the finally block runs; the list is left as it
                // was.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // Only this field is assigned; remove_MediaChange tests it for null before
                // comparing.
                helper.m_MediaChangeDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Adds a CurrentMediaItemAvailable handler through a dedicated sink and cookie.
        /// </summary>
        public void add_CurrentMediaItemAvailable(_WMPCoreEvents_CurrentMediaItemAvailableEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Waits for any concurrent add_ or remove_ call on this instance to finish.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // One Advise per subscription, with no sharing of helpers between handlers.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_CurrentMediaItemAvailableDelegate = handler;
                // Example: with two sinks already listed, this makes the list length 3, and the
                // next remove_ call reads count 3.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Registers a CurrentItemChange handler on its own sink; the connection point is created
        /// on demand.
        /// </summary>
        public void add_CurrentItemChange(_WMPCoreEvents_CurrentItemChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Creates both the connection point and an empty list when neither is held.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // Gets this registration's cookie; nothing is listed if this call throws.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_CurrentItemChangeDelegate = handler;
                // Listed only after both the cookie and the delegate are set on the helper.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to MediaCollectionChange through a new sink helper on the shared
        /// connection point.
        /// </summary>
        public void add_MediaCollectionChange(_WMPCoreEvents_MediaCollectionChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // The first subscription of any kind pays for the connection-point lookup;
                    // later ones reuse it.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // The returned cookie is stored on the helper on the next line.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MediaCollectionChangeDelegate = handler;
                // Adds to the same list that every remove_ method scans.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to MediaCollectionAttributeStringAdded; each call is its own registration.
        /// </summary>
        public void add_MediaCollectionAttributeStringAdded(_WMPCoreEvents_MediaCollectionAttributeStringAddedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Keeps Init, Advise and the list update together with respect to other threads.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Lazily binds the connection point if none is held.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // Registers the helper with the source and receives its cookie.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MediaCollectionAttributeStringAddedDelegate = handler;
                // remove_MediaCollectionAttributeStringAdded detaches one such entry per call.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Adds a MediaCollectionAttributeStringRemoved handler through its own advised sink;
        /// repeated calls with the same handler produce separate entries.
        /// </summary>
        public void add_MediaCollectionAttributeStringRemoved(_WMPCoreEvents_MediaCollectionAttributeStringRemovedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Uses the same instance lock as every other subscription method.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // One Advise per handler; on failure no list entry is created.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // Only this event's delegate is recorded on the helper.
                helper.m_MediaCollectionAttributeStringRemovedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to MediaCollectionAttributeStringChanged with a fresh sink; removal
        /// needs an equal delegate.
        /// </summary>
        public void add_MediaCollectionAttributeStringChanged(_WMPCoreEvents_MediaCollectionAttributeStringChangedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Blocks until concurrent add_ and remove_ calls finish.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // The cookie identifies this registration for the later Unadvise.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MediaCollectionAttributeStringChangedDelegate = handler;
                // Listed last, after the helper holds its cookie and delegate.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Registers a PlaylistCollectionChange handler; every call advises a new sink, even for a
        /// handler already registered.
        /// </summary>
        public void add_PlaylistCollectionChange(_WMPCoreEvents_PlaylistCollectionChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Init replaces the list only while no connection point is held, so no
                    // registered sink is lost here.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // If this throws, the lock is still released by the finally block below.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_PlaylistCollectionChangeDelegate = handler;
                // The shared list now holds one more entry for remove_PlaylistCollectionChange to
                // find.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Adds a PlaylistCollectionPlaylistAdded handler through a dedicated sink and cookie.
        /// </summary>
        public void add_PlaylistCollectionPlaylistAdded(_WMPCoreEvents_PlaylistCollectionPlaylistAddedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Same lock object as all other subscription changes on this provider.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // Advises this helper separately from every other registration.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // Only this event's delegate field is assigned.
                helper.m_PlaylistCollectionPlaylistAddedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to PlaylistCollectionPlaylistRemoved through its own advised sink.
        /// </summary>
        public void add_PlaylistCollectionPlaylistRemoved(_WMPCoreEvents_PlaylistCollectionPlaylistRemovedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Runs the lookup when no point is held, as after the last removal.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // The source returns a cookie for this helper alone.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_PlaylistCollectionPlaylistRemovedDelegate = handler;
                // Appended in registration order after all earlier sinks.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Registers a PlaylistCollectionPlaylistSetAsDeleted handler with a new sink on the shared
        /// connection point.
        /// </summary>
        public void add_PlaylistCollectionPlaylistSetAsDeleted(_WMPCoreEvents_PlaylistCollectionPlaylistSetAsDeletedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Serializes with all other add_ and remove_ calls.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // On failure no list entry exists for this call, so there is nothing to undo.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_PlaylistCollectionPlaylistSetAsDeletedDelegate = handler;
                // Becomes visible to remove_PlaylistCollectionPlaylistSetAsDeleted from here.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to ModeChange through a new sink; the same handler twice gives two
        /// registrations.
        /// </summary>
        public void add_ModeChange(_WMPCoreEvents_ModeChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Held until the finally block, across Init, Advise and Add.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Lazily binds the point; the list Init creates is the one the Add below
                    // appends to.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // Each call gets its own cookie, which is why two calls with one handler are two
                // registrations.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ModeChangeDelegate = handler;
                // Adds this helper to the list shared by all events.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Adds a MediaError handler through a dedicated sink and cookie. Removal matches the
        /// handler with Delegate.Equals.
        /// </summary>
        public void add_MediaError(_WMPCoreEvents_MediaErrorEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Lock on the instance, shared with every other add_ and remove_ method.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // A failing Advise leaves no list entry behind.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // remove_MediaError looks only at this field.
                helper.m_MediaErrorDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to OpenPlaylistSwitch by advising a fresh sink on the shared
        /// connection point.
        /// </summary>
        public void add_OpenPlaylistSwitch(_WMPCoreEvents_OpenPlaylistSwitchEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // The lookup happens here only when no point is currently held.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // The returned cookie is kept on the helper for remove_OpenPlaylistSwitch.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_OpenPlaylistSwitchDelegate = handler;
                // Joins the list after any earlier sinks.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Registers a DomainChange handler on its own sink; each call adds one registration.
        /// </summary>
        public void add_DomainChange(_WMPCoreEvents_DomainChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Same instance lock as every other subscription change.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // One Advise per call, so one cookie per registration.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // Only the DomainChange field of this helper is set.
                helper.m_DomainChangeDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Adds a StringCollectionChange handler through a dedicated advised sink.
        /// </summary>
        public void add_StringCollectionChange(_WMPCoreEvents_StringCollectionChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Creates the point and an empty list when neither is held.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // Registers this helper alone with the source.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_StringCollectionChangeDelegate = handler;
                // The shared list gains one entry for remove_StringCollectionChange to find.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to MediaCollectionMediaAdded through a new sink.
        /// </summary>
        public void add_MediaCollectionMediaAdded(_WMPCoreEvents_MediaCollectionMediaAddedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Blocks while another add_ or remove_ call runs on this instance.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Lazily binds the connection point for the first subscription after an empty
                    // state.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // The cookie returned is specific to this helper.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MediaCollectionMediaAddedDelegate = handler;
                // Listed once the helper holds both its cookie and its delegate.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes handler to MediaCollectionMediaRemoved with its own sink and cookie; this is
        /// the last of the add_ methods and follows the same sequence.
        /// </summary>
        public void add_MediaCollectionMediaRemoved(_WMPCoreEvents_MediaCollectionMediaRemovedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Taken with the ref flag so the finally block knows whether to exit.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                {
                    // Runs only when no connection point is held.
                    Init();
                }
                _WMPCoreEvents_SinkHelper helper = new _WMPCoreEvents_SinkHelper();
                int pdwCookie = 0;
                // On failure the exception passes through the finally block and the list is
                // unchanged.
                m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                // remove_MediaCollectionMediaRemoved compares its argument with this field.
                helper.m_MediaCollectionMediaRemovedDelegate = handler;
                // Appended to the shared list in registration order.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                // Exits only a lock that this call actually took.
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Runs the type's non-public instance Finalize method through reflection, then tells the
        /// runtime not to finalize this object later. The finalization logic therefore runs at
        /// Dispose time instead of when the collector reclaims the object. Dispose does not take
        /// the instance lock that the add_ and remove_ methods use.
        /// </summary>
        public void Dispose()
        {
            // GetMethod with Instance and NonPublic finds the protected Finalize, and Invoke with
            // a null argument array calls it on this instance with no parameters.
            typeof(_WMPCoreEvents_EventProvider)
                .GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(this, null);
            // Coming after the call, this stops the finalizer thread from running the same logic
            // again for this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches the first sink whose open-state delegate equals handler. Matching uses
        /// Delegate.Equals, so a handler built anew from the same method and target still matches.
        /// A null handler, or one that was never added, leaves everything unchanged.
        /// </summary>
        public void remove_OpenStateChange(_WMPCoreEvents_OpenStateChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                // A null list means no sink is registered, as after the last removal. The method
                // then leaves the connection point alone and returns.
                if (m_aEventSinkHelpers != null)
                {
                    // Taken once, before any removal; the count > 1 test below depends on it being
                    // the size the list had on entry.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips the do-while for an empty list, which exists after Init succeeded but
                    // Advise failed. Without this test, the first pass would read index 0 of an
                    // empty list and throw.
                    if (0 < count)
                    {
                        // A do-while works here only because the test above guarantees at least
                        // one element.
                        do
                        {
                            // ArrayList stores object, so each entry is cast back. Every entry was
                            // put there by an add_ method as a sink helper.
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // The null test passes over sinks whose open-state field is null, such
                            // as those created by the other add_ methods.
                            if ((helper.m_OpenStateChangeDelegate != null) &&
                                helper.m_OpenStateChangeDelegate.Equals(handler))
                            {
                                // Removed from the list before Unadvise. If Unadvise throws, the
                                // sink is already out of the list and the exception reaches the
                                // caller after the finally block unlocks.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Uses the cookie saved by add_OpenStateChange to detach exactly
                                // this registration; every other sink stays advised.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count is the size from before RemoveAt, so count > 1 means at least
                                // one other sink is still registered and the connection point must
                                // stay. Example: with 3 sinks the list drops to 2 and the method
                                // returns here; with 1 sink the list is now empty and the code
                                // falls through to the release.
                                if (count > 1)
                                {
                                    break;
                                }
                                // IsComObject guards ReleaseComObject, which throws
                                // ArgumentException for an object that is not a runtime callable
                                // wrapper.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // With the point nulled, the next add_ call for any event runs
                                // Init again.
                                m_ConnectionPoint = null;
                                // With the list nulled as well, later remove_ calls return at the
                                // null check until an add_ call recreates it.
                                m_aEventSinkHelpers = null;
                                // Leaves the loop after the release; the loop cannot go on,
                                // because the list it was scanning is now null.
                                break;
                            }
                            // Reached only when the entry did not match, so nothing has shifted
                            // and the next index is the next unexamined entry.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first PlayStateChange sink whose delegate equals handler. Further equal handlers
        /// stay registered.
        /// </summary>
        public void remove_PlayStateChange(_WMPCoreEvents_PlayStateChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shares the instance lock with all add_ methods, so a sink cannot be half-added
                // while this scan runs.
                Monitor.Enter(this, ref lockTaken);
                // Returns without doing anything when no sink is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Read once under the lock; the loop bound and the release decision both use
                    // this value.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards the do-while against an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Example: with a list of [Error sink, PlayStateChange sink A,
                            // PlayStateChange sink A2], where A2 holds an equal delegate, index 1
                            // matches and is removed and the loop stops, so A2 stays registered.
                            if ((helper.m_PlayStateChangeDelegate != null) &&
                                helper.m_PlayStateChangeDelegate.Equals(handler))
                            {
                                // The list shrinks before the source is told, so a failing
                                // Unadvise leaves the list already shortened.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie stored at add time identifies which registration the
                                // source should drop.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Leaves the loop, not just the if: with other sinks left,
                                    // both the point and the list are kept.
                                    break;
                                }
                                // Reached only when the removed sink was the sole entry; this
                                // drops the runtime's reference to the connection point.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Returns the provider to its starting state, so the next add_
                                // call runs Init.
                                m_ConnectionPoint = null;
                                // The list goes with the point, so later remove_ calls return at
                                // the null test.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advances only past entries that did not match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one AudioLanguageChange sink matching handler. An unknown or null handler changes nothing.
        /// </summary>
        public void remove_AudioLanguageChange(_WMPCoreEvents_AudioLanguageChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                // No list means nothing to remove.
                if (m_aEventSinkHelpers != null)
                {
                    // The entry count on entry, before any removal.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // An empty list, possible after a failed Advise, skips the loop entirely.
                    if (0 < count)
                    {
                        do
                        {
                            // Cast back from object; every element is a sink helper added by an
                            // add_ method.
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Sinks whose AudioLanguageChange field is null are passed over, so
                            // only sinks created by add_AudioLanguageChange can match.
                            if ((helper.m_AudioLanguageChangeDelegate != null) &&
                                helper.m_AudioLanguageChangeDelegate.Equals(handler))
                            {
                                // Drops the entry first, then tells the source.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The saved cookie detaches only this registration.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count > 1 means other sinks remain; otherwise the list just became
                                // empty.
                                if (count > 1)
                                {
                                    break;
                                }
                                // Releases the runtime's reference to the connection point once no
                                // sink remains.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // A later add_ call will look the point up again through Init.
                                m_ConnectionPoint = null;
                                // Nulled together with the point so both signal the empty state.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Moves to the next entry only when this one did not match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unadvises the first StatusChange sink equal to handler and drops it from the list.
        /// </summary>
        public void remove_StatusChange(_WMPCoreEvents_StatusChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // The instance lock, shared with all add_ and remove_ methods.
                Monitor.Enter(this, ref lockTaken);
                // Null once the last sink was removed; nothing to do then.
                if (m_aEventSinkHelpers != null)
                {
                    // Fixed on entry and used as the loop bound.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Prevents reading index 0 of an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only sinks holding a non-null StatusChange delegate that equals
                            // handler qualify.
                            if ((helper.m_StatusChangeDelegate != null) &&
                                helper.m_StatusChangeDelegate.Equals(handler))
                            {
                                // Out of the list before Unadvise runs.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Detaches the registration identified by the cookie saved in
                                // add_StatusChange.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Other sinks remain registered; nothing more is released.
                                    break;
                                }
                                // Only a real COM wrapper is passed to ReleaseComObject.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Back to the lazily initialised state.
                                m_ConnectionPoint = null;
                                // Later removes return at the null check, and the next add creates
                                // a new list.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Reached only for non-matching entries, so indices have not shifted.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first ScriptCommand sink whose delegate equals handler and unadvises it
        /// with the sink's cookie. If that was the last sink of any event, the connection point is
        /// released and both fields are nulled. A null handler, or one never added, changes
        /// nothing.
        /// </summary>
        public void remove_ScriptCommand(_WMPCoreEvents_ScriptCommandEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Serializes with every add_ and remove_ call on this provider.
                Monitor.Enter(this, ref lockTaken);
                // Nothing is registered while the list is null.
                if (m_aEventSinkHelpers != null)
                {
                    // The list length on entry; it includes every sink of every event.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards the do-while against an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Sinks from the other add_ methods are passed over by the null test.
                            if ((helper.m_ScriptCommandDelegate != null) &&
                                helper.m_ScriptCommandDelegate.Equals(handler))
                            {
                                // Removed first, so the list no longer refers to this sink.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Detaches the registration whose cookie add_ScriptCommand saved.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Stops after one removal while other sinks exist.
                                    break;
                                }
                                // Drops the runtime reference to the point once no sinks remain.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ call runs Init.
                                m_ConnectionPoint = null;
                                // Null list marks the empty state for later removes.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advances only when no match was found.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first NewStream sink whose delegate equals handler.
        /// </summary>
        public void remove_NewStream(_WMPCoreEvents_NewStreamEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Held until the finally block unlocks.
                Monitor.Enter(this, ref lockTaken);
                // Returns at once if no sink is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Counts sinks of every event, not only NewStream sinks.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips the loop for an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Example: two NewStream sinks with equal handlers at indices 0 and 2;
                            // index 0 matches first, and index 2 stays registered.
                            if ((helper.m_NewStreamDelegate != null) &&
                                helper.m_NewStreamDelegate.Equals(handler))
                            {
                                // Removed from the list before the source is told.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvises the registration identified by the saved cookie.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Leaves the point and the list in place while other sinks
                                    // exist.
                                    break;
                                }
                                // Releases the COM reference only when this was the sole sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Forces Init on the next subscription.
                                m_ConnectionPoint = null;
                                // Nulled along with the point.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next entry; no element has moved.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one Disconnect sink; repeated adds of handler need repeated calls here.
        /// </summary>
        public void remove_Disconnect(_WMPCoreEvents_DisconnectEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // The instance lock guards the list and the point.
                Monitor.Enter(this, ref lockTaken);
                // A null list means there is nothing to detach.
                if (m_aEventSinkHelpers != null)
                {
                    // Read once, before any removal.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Avoids indexing an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only sinks whose Disconnect field is set and equal to handler
                            // qualify.
                            if ((helper.m_DisconnectDelegate != null) &&
                                helper.m_DisconnectDelegate.Equals(handler))
                            {
                                // The list entry goes first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Then the source drops the registration with that cookie.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count includes this sink too, so 1 means the list is now empty.
                                if (count > 1)
                                {
                                    break;
                                }
                                // Releasing the point is reached only for the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // The next add_ call runs Init again.
                                m_ConnectionPoint = null;
                                // Later remove_ calls return at the null check.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advances past non-matching entries only.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unadvises the first Buffering sink matching handler.
        /// </summary>
        public void remove_Buffering(_WMPCoreEvents_BufferingEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shares the lock with all subscription changes.
                Monitor.Enter(this, ref lockTaken);
                // Nothing to do when no sink is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // The list size on entry.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // An empty list skips the loop.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Sinks with no Buffering delegate cannot match.
                            if ((helper.m_BufferingDelegate != null) &&
                                helper.m_BufferingDelegate.Equals(handler))
                            {
                                // Removed before Unadvise, so the list no longer holds it whatever
                                // Unadvise does.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Cookie from add_Buffering names the registration to drop.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // One removal per call while other sinks exist.
                                    break;
                                }
                                // Only a COM wrapper is released.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // The point will be looked up again by the next add_.
                                m_ConnectionPoint = null;
                                // Cleared together with the point.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Only non-matching entries advance the index.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one Error registration matching handler; does nothing once the list has been cleared.
        /// </summary>
        public void remove_Error(_WMPCoreEvents_ErrorEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // The same lock as every add_ method.
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    // Bounds the scan and decides on release.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Protects the do-while from an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // The null test excludes sinks created for other events.
                            if ((helper.m_ErrorDelegate != null) &&
                                helper.m_ErrorDelegate.Equals(handler))
                            {
                                // List entry removed first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Detaches exactly the registration made by one add_Error call.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Other sinks remain, so the point stays.
                                    break;
                                }
                                // Last sink gone: release the runtime's reference.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Null list: later removes are no-ops until an add.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index; nothing has shifted.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first Warning sink equal to handler.
        /// </summary>
        public void remove_Warning(_WMPCoreEvents_WarningEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Serializes with all other add_ and remove_ calls.
                Monitor.Enter(this, ref lockTaken);
                // No list, nothing registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Read once at the start of the scan.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Matches only a set Warning delegate equal to handler.
                            if ((helper.m_WarningDelegate != null) &&
                                helper.m_WarningDelegate.Equals(handler))
                            {
                                // Dropped from the list before the source is told.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The saved cookie names the registration.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Example: 4 sinks on entry gives count = 4, so the method returns
                                // with 3 still advised.
                                if (count > 1)
                                {
                                    break;
                                }
                                // Releases the COM reference once the list has just become empty.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Back to the state before any subscription.
                                m_ConnectionPoint = null;
                                // Later remove_ calls stop at the null check.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advances past a non-matching entry.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first EndOfStream sink whose delegate equals handler and unadvises it. When
        /// the removed sink was the last of any event, the connection point is released and both
        /// fields become null. A handler never added, or a null one, leaves everything unchanged.
        /// </summary>
        public void remove_EndOfStream(_WMPCoreEvents_EndOfStreamEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Takes the instance lock shared with all subscription methods.
                Monitor.Enter(this, ref lockTaken);
                // Returns at once when no sink is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count before removal.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards against an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Sinks from other add_ methods are passed over by the null test.
                            if ((helper.m_EndOfStreamDelegate != null) &&
                                helper.m_EndOfStreamDelegate.Equals(handler))
                            {
                                // Removed before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Cookie saved by add_EndOfStream.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Other sinks remain; stop here.
                                    break;
                                }
                                // Only the last sink's removal releases the point.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // The empty-state marker for later removes.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next entry; indices unchanged.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unadvises the first PositionChange sink whose delegate equals handler.
        /// </summary>
        public void remove_PositionChange(_WMPCoreEvents_PositionChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Nothing registered when the list is null.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry size of the list, across all events.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Empty list: loop skipped.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only a non-null PositionChange delegate equal to handler matches.
                            if ((helper.m_PositionChangeDelegate != null) &&
                                helper.m_PositionChangeDelegate.Equals(handler))
                            {
                                // Out of the list first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Detaches the registration tied to this cookie.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count is fixed on entry; exactly 1 means this removal emptied the
                                // list.
                                if (count > 1)
                                {
                                    break;
                                }
                                // Reached only once the list is empty; releases the COM reference.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next subscription re-runs Init.
                                m_ConnectionPoint = null;
                                // Later removes find a null list.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Only non-matches advance the scan.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one MarkerHit registration matching handler.
        /// </summary>
        public void remove_MarkerHit(_WMPCoreEvents_MarkerHitEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock for all subscription changes.
                Monitor.Enter(this, ref lockTaken);
                // Nothing to do with a null list.
                if (m_aEventSinkHelpers != null)
                {
                    // List size on entry.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Prevents reading an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Example: a MarkerHit handler added three times gives three equal
                            // sinks; each call here removes only the first one still listed.
                            if ((helper.m_MarkerHitDelegate != null) &&
                                helper.m_MarkerHitDelegate.Equals(handler))
                            {
                                // Removed from the list before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Drops this one registration at the source.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Leaves both fields as they are while other sinks exist.
                                    break;
                                }
                                // Releases the COM reference after the final sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ looks the point up again.
                                m_ConnectionPoint = null;
                                // Null list marks the empty state.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advances only past non-matching entries.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first DurationUnitChange sink equal to handler.
        /// </summary>
        public void remove_DurationUnitChange(_WMPCoreEvents_DurationUnitChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // The instance lock, taken with the ref flag.
                Monitor.Enter(this, ref lockTaken);
                // Returns if no sink is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // The count on entry covers every event's sinks.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips the loop for an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Passes over sinks with no DurationUnitChange delegate.
                            if ((helper.m_DurationUnitChangeDelegate != null) &&
                                helper.m_DurationUnitChangeDelegate.Equals(handler))
                            {
                                // Out of the list before the source is told.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie from add_DurationUnitChange.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Other sinks keep the point alive.
                                    break;
                                }
                                // Release only for the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Later removes stop at the null check.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index; nothing shifted.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first CdromMediaChange sink whose delegate equals handler, unadvises it
        /// and, if it was the only sink of any event, releases the connection point and nulls the
        /// list. Any other call leaves the state unchanged.
        /// </summary>
        public void remove_CdromMediaChange(_WMPCoreEvents_CdromMediaChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared with all add_ and remove_ methods.
                Monitor.Enter(this, ref lockTaken);
                // A null list means no sink exists.
                if (m_aEventSinkHelpers != null)
                {
                    // Read once at entry.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards the do-while.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only sinks made by add_CdromMediaChange carry this delegate.
                            if ((helper.m_CdromMediaChangeDelegate != null) &&
                                helper.m_CdromMediaChangeDelegate.Equals(handler))
                            {
                                // List entry removed first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvises using the saved cookie.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Stops while other sinks remain.
                                    break;
                                }
                                // Releases the point after the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // The next add_ call runs Init.
                                m_ConnectionPoint = null;
                                // Nulled together with the point.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance past a non-match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unadvises the first PlaylistChange sink matching handler.
        /// </summary>
        public void remove_PlaylistChange(_WMPCoreEvents_PlaylistChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns when nothing is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Size on entry.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Empty list skips the scan.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only a non-null PlaylistChange delegate equal to handler matches.
                            if ((helper.m_PlaylistChangeDelegate != null) &&
                                helper.m_PlaylistChangeDelegate.Equals(handler))
                            {
                                // Removed before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie names the registration to drop.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // One removal per call; the rest stay.
                                    break;
                                }
                                // Releases the COM wrapper once no sink is left.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Back to the initial state.
                                m_ConnectionPoint = null;
                                // Later removes become no-ops.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next entry; indices unchanged.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one CurrentPlaylistChange registration equal to handler.
        /// </summary>
        public void remove_CurrentPlaylistChange(_WMPCoreEvents_CurrentPlaylistChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // The same lock as every subscription method.
                Monitor.Enter(this, ref lockTaken);
                // Nothing to do with a null list.
                if (m_aEventSinkHelpers != null)
                {
                    // Fixed at entry.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Sinks of other events are passed over by the null test.
                            if ((helper.m_CurrentPlaylistChangeDelegate != null) &&
                                helper.m_CurrentPlaylistChangeDelegate.Equals(handler))
                            {
                                // Entry removed first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Source detaches this cookie's registration.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count equal to 1 means this was the only sink left.
                                if (count > 1)
                                {
                                    break;
                                }
                                // Releases the COM reference once no sink remains.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // List cleared with the point.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Only non-matches advance.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first CurrentPlaylistItemAvailable sink whose delegate equals handler.
        /// </summary>
        public void remove_CurrentPlaylistItemAvailable(_WMPCoreEvents_CurrentPlaylistItemAvailableEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns if no sink exists.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count across all events.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards against an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only sinks set by add_CurrentPlaylistItemAvailable match.
                            if ((helper.m_CurrentPlaylistItemAvailableDelegate != null) &&
                                helper.m_CurrentPlaylistItemAvailableDelegate.Equals(handler))
                            {
                                // Removed before the source call.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Uses the cookie from the add call.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Stop after one removal while others remain.
                                    break;
                                }
                                // Last sink: release the point.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Forces Init next time.
                                m_ConnectionPoint = null;
                                // Later removes return at once.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first MediaChange sink whose delegate equals handler and unadvises it. If
        /// it was the only sink of any event, the connection point is released and both fields are
        /// nulled. An unmatched or null handler changes nothing.
        /// </summary>
        public void remove_MediaChange(_WMPCoreEvents_MediaChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns when no list exists.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry size, counting sinks of every event.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Empty list: no scan.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only a set MediaChange delegate equal to handler qualifies.
                            if ((helper.m_MediaChangeDelegate != null) &&
                                helper.m_MediaChangeDelegate.Equals(handler))
                            {
                                // Removed from the list first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvises the registration that owns this cookie.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Others remain; keep the point.
                                    break;
                                }
                                // Releases the COM reference for the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Null list for later removes.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance only on no match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unadvises the first CurrentMediaItemAvailable sink matching handler.
        /// </summary>
        public void remove_CurrentMediaItemAvailable(_WMPCoreEvents_CurrentMediaItemAvailableEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared lock across all subscription methods.
                Monitor.Enter(this, ref lockTaken);
                // A null list means nothing registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards the do-while.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Example: with list [MediaChange sink, CurrentMediaItemAvailable
                            // sink], count is 2; index 1 matches, the list drops to one entry and
                            // the point stays.
                            if ((helper.m_CurrentMediaItemAvailableDelegate != null) &&
                                helper.m_CurrentMediaItemAvailableDelegate.Equals(handler))
                            {
                                // Removed before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie from add_CurrentMediaItemAvailable.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Other sinks keep the point.
                                    break;
                                }
                                // Release after the last sink only.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ looks the point up again.
                                m_ConnectionPoint = null;
                                // Empty-state marker.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one CurrentItemChange registration equal to handler.
        /// </summary>
        public void remove_CurrentItemChange(_WMPCoreEvents_CurrentItemChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns when nothing is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Passes over sinks with no CurrentItemChange delegate.
                            if ((helper.m_CurrentItemChangeDelegate != null) &&
                                helper.m_CurrentItemChangeDelegate.Equals(handler))
                            {
                                // Out of the list first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie names the registration.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count includes the sink just removed.
                                if (count > 1)
                                {
                                    break;
                                }
                                // Last sink removed: release the point.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Later removes stop at the null check.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance past a non-match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first MediaCollectionChange sink whose delegate equals handler.
        /// </summary>
        public void remove_MediaCollectionChange(_WMPCoreEvents_MediaCollectionChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared lock.
                Monitor.Enter(this, ref lockTaken);
                // Nothing registered when null.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry size.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Empty list skips the loop.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only a set MediaCollectionChange delegate equal to handler matches.
                            if ((helper.m_MediaCollectionChangeDelegate != null) &&
                                helper.m_MediaCollectionChangeDelegate.Equals(handler))
                            {
                                // Removed before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Cookie from the add call.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Stop while other sinks remain.
                                    break;
                                }
                                // Release for the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Nulled with the point.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next entry.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one MediaCollectionAttributeStringAdded sink matching handler.
        /// </summary>
        public void remove_MediaCollectionAttributeStringAdded(_WMPCoreEvents_MediaCollectionAttributeStringAddedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns if no sink is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards against an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only sinks created by add_MediaCollectionAttributeStringAdded carry
                            // this delegate.
                            if ((helper.m_MediaCollectionAttributeStringAddedDelegate != null) &&
                                helper.m_MediaCollectionAttributeStringAddedDelegate.Equals(handler))
                            {
                                // List entry first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Detaches this cookie's registration.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Others remain; stop.
                                    break;
                                }
                                // Last sink: release.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Init runs on the next add_.
                                m_ConnectionPoint = null;
                                // Null list for later removes.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unadvises the first MediaCollectionAttributeStringRemoved sink equal to handler.
        /// </summary>
        public void remove_MediaCollectionAttributeStringRemoved(_WMPCoreEvents_MediaCollectionAttributeStringRemovedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared lock.
                Monitor.Enter(this, ref lockTaken);
                // Nothing to do with a null list.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry size.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Empty list: loop skipped.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Passes over sinks without this delegate.
                            if ((helper.m_MediaCollectionAttributeStringRemovedDelegate != null) &&
                                helper.m_MediaCollectionAttributeStringRemovedDelegate.Equals(handler))
                            {
                                // Removed before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Uses the saved cookie.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Keep the point while sinks remain.
                                    break;
                                }
                                // Release after the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Later removes are no-ops.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance on no match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first MediaCollectionAttributeStringChanged sink whose delegate equals
        /// handler and unadvises its cookie. Removing the only remaining sink of any event releases
        /// the connection point and nulls the list. A null or unknown handler changes nothing.
        /// </summary>
        public void remove_MediaCollectionAttributeStringChanged(_WMPCoreEvents_MediaCollectionAttributeStringChangedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns when no list exists.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards the do-while.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only a set delegate equal to handler matches.
                            if ((helper.m_MediaCollectionAttributeStringChangedDelegate != null) &&
                                helper.m_MediaCollectionAttributeStringChangedDelegate.Equals(handler))
                            {
                                // Removed first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The source drops the registration with this cookie.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Others remain; stop here.
                                    break;
                                }
                                // Last sink: release the COM reference.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Nulled with the point.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next entry.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first PlaylistCollectionChange sink whose delegate equals handler.
        /// </summary>
        public void remove_PlaylistCollectionChange(_WMPCoreEvents_PlaylistCollectionChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared lock.
                Monitor.Enter(this, ref lockTaken);
                // Nothing registered when null.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry size across all events.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only sinks created by add_PlaylistCollectionChange match.
                            if ((helper.m_PlaylistCollectionChangeDelegate != null) &&
                                helper.m_PlaylistCollectionChangeDelegate.Equals(handler))
                            {
                                // Out of the list first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise with the saved cookie.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count > 1 means sinks remain and the connection point stays.
                                if (count > 1)
                                {
                                    break;
                                }
                                // Reached only for the last sink; releases the point.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Later removes stop at the null check.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance past a non-match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one PlaylistCollectionPlaylistAdded sink matching handler.
        /// </summary>
        public void remove_PlaylistCollectionPlaylistAdded(_WMPCoreEvents_PlaylistCollectionPlaylistAddedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns if nothing is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Empty list: no scan.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Passes over sinks with no PlaylistCollectionPlaylistAdded delegate.
                            if ((helper.m_PlaylistCollectionPlaylistAddedDelegate != null) &&
                                helper.m_PlaylistCollectionPlaylistAddedDelegate.Equals(handler))
                            {
                                // Removed before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Cookie from the add call.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Stop while others remain.
                                    break;
                                }
                                // Release for the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Null list for later removes.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unadvises the first PlaylistCollectionPlaylistRemoved sink equal to handler.
        /// </summary>
        public void remove_PlaylistCollectionPlaylistRemoved(_WMPCoreEvents_PlaylistCollectionPlaylistRemovedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared lock.
                Monitor.Enter(this, ref lockTaken);
                // Nothing to do with a null list.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry size.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards against an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only a set delegate equal to handler matches.
                            if ((helper.m_PlaylistCollectionPlaylistRemovedDelegate != null) &&
                                helper.m_PlaylistCollectionPlaylistRemovedDelegate.Equals(handler))
                            {
                                // Removed first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Detaches this cookie's registration.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Keep the point while sinks remain.
                                    break;
                                }
                                // Last sink: release.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Later removes are no-ops.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance on no match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first PlaylistCollectionPlaylistSetAsDeleted sink whose delegate equals
        /// handler and unadvises it. The connection point is released only when that sink was the
        /// sole entry in the shared list. A null or unknown handler leaves the provider unchanged.
        /// </summary>
        public void remove_PlaylistCollectionPlaylistSetAsDeleted(_WMPCoreEvents_PlaylistCollectionPlaylistSetAsDeletedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns when no list exists.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips the loop for an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only sinks created by the matching add_ method carry this delegate.
                            if ((helper.m_PlaylistCollectionPlaylistSetAsDeletedDelegate != null) &&
                                helper.m_PlaylistCollectionPlaylistSetAsDeletedDelegate.Equals(handler))
                            {
                                // Removed first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Cookie from the add call.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Others remain; stop.
                                    break;
                                }
                                // Release the COM reference for the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Nulled with the point.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next entry.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first ModeChange sink whose delegate equals handler.
        /// </summary>
        public void remove_ModeChange(_WMPCoreEvents_ModeChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared lock.
                Monitor.Enter(this, ref lockTaken);
                // Nothing registered when null.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry size.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards the do-while.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Example: after add_ModeChange(h) twice, two sinks hold equal
                            // delegates; one call here removes the first, and a second call
                            // removes the other.
                            if ((helper.m_ModeChangeDelegate != null) &&
                                helper.m_ModeChangeDelegate.Equals(handler))
                            {
                                // Removed before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Uses the cookie saved when this sink was advised.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Stop while others remain.
                                    break;
                                }
                                // Release for the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Null list for later removes.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one MediaError sink; nothing happens if handler was never added.
        /// </summary>
        public void remove_MediaError(_WMPCoreEvents_MediaErrorEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns if nothing is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count across every event.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Empty list: loop skipped.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Passes over sinks without a MediaError delegate.
                            if ((helper.m_MediaErrorDelegate != null) &&
                                helper.m_MediaErrorDelegate.Equals(handler))
                            {
                                // Out of the list first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Detaches the registration tied to this cookie.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Keep the point while sinks remain.
                                    break;
                                }
                                // Last sink: release.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Later removes stop at the null check.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance past a non-match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unadvises the first OpenPlaylistSwitch sink matching handler.
        /// </summary>
        public void remove_OpenPlaylistSwitch(_WMPCoreEvents_OpenPlaylistSwitchEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared lock.
                Monitor.Enter(this, ref lockTaken);
                // Nothing to do with a null list.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry size.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards against an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only a set OpenPlaylistSwitch delegate equal to handler matches.
                            if ((helper.m_OpenPlaylistSwitchDelegate != null) &&
                                helper.m_OpenPlaylistSwitchDelegate.Equals(handler))
                            {
                                // Removed before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Cookie from add_OpenPlaylistSwitch.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Stop while others remain.
                                    break;
                                }
                                // Release after the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Nulled with the point.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next entry.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one DomainChange registration equal to handler.
        /// </summary>
        public void remove_DomainChange(_WMPCoreEvents_DomainChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns when no list exists.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only sinks created by add_DomainChange match.
                            if ((helper.m_DomainChangeDelegate != null) &&
                                helper.m_DomainChangeDelegate.Equals(handler))
                            {
                                // Removed first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The source drops this cookie's registration.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count equal to 1 means no sink of any event remains after this
                                // removal.
                                if (count > 1)
                                {
                                    break;
                                }
                                // Releases the COM reference once nothing is left.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Later removes are no-ops.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance on no match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first StringCollectionChange sink whose delegate equals handler.
        /// </summary>
        public void remove_StringCollectionChange(_WMPCoreEvents_StringCollectionChangeEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared lock.
                Monitor.Enter(this, ref lockTaken);
                // Nothing registered when null.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry size.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards the do-while.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Passes over sinks without a StringCollectionChange delegate.
                            if ((helper.m_StringCollectionChangeDelegate != null) &&
                                helper.m_StringCollectionChangeDelegate.Equals(handler))
                            {
                                // Out of the list first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Uses the saved cookie.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Others remain; stop.
                                    break;
                                }
                                // Last sink: release.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Null list for later removes.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one MediaCollectionMediaAdded sink matching handler.
        /// </summary>
        public void remove_MediaCollectionMediaAdded(_WMPCoreEvents_MediaCollectionMediaAddedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared instance lock.
                Monitor.Enter(this, ref lockTaken);
                // Returns if nothing is registered.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry count.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Empty list: no scan.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only a set MediaCollectionMediaAdded delegate equal to handler
                            // matches.
                            if ((helper.m_MediaCollectionMediaAddedDelegate != null) &&
                                helper.m_MediaCollectionMediaAddedDelegate.Equals(handler))
                            {
                                // Removed before Unadvise.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Cookie from the add call.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Keep the point while sinks remain.
                                    break;
                                }
                                // Release for the last sink.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Next add_ runs Init.
                                m_ConnectionPoint = null;
                                // Nulled with the point.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance past a non-match.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unadvises the first MediaCollectionMediaRemoved sink equal to handler.
        /// </summary>
        public void remove_MediaCollectionMediaRemoved(_WMPCoreEvents_MediaCollectionMediaRemovedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Shared lock, as in every add_ and remove_ method.
                Monitor.Enter(this, ref lockTaken);
                // Nothing to do with a null list.
                if (m_aEventSinkHelpers != null)
                {
                    // Entry size across every event.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards against an empty list.
                    if (0 < count)
                    {
                        do
                        {
                            _WMPCoreEvents_SinkHelper helper = (_WMPCoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Only sinks created by add_MediaCollectionMediaRemoved carry this
                            // delegate.
                            if ((helper.m_MediaCollectionMediaRemovedDelegate != null) &&
                                helper.m_MediaCollectionMediaRemovedDelegate.Equals(handler))
                            {
                                // Removed first.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Detaches this cookie's registration at the source.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count > 1)
                                {
                                    // Stop while other sinks remain.
                                    break;
                                }
                                // Last sink: release the COM reference.
                                if (Marshal.IsComObject(m_ConnectionPoint))
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                // The next add_ call of any event runs Init.
                                m_ConnectionPoint = null;
                                // Later removes return at the null check.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index; no element has shifted.
                            index++;
                        }while (index < count);
                    }
                }
            }
            finally
            {
                // True only if Monitor.Enter took the lock.
                if (lockTaken)
                {
                    // Releases the lock on every path out of the method.
                    Monitor.Exit(this);
                }
            }
        }
    }
}
