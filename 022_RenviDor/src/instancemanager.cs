/*
 * Connects .NET delegates to COM connection-point events for three event interfaces, and defines
 * sink classes that receive the incoming COM calls. Each event provider holds only a weak
 * reference to the source object's IConnectionPointContainer. When the first handler is added, the
 * provider looks up the connection point by the interface GUID and starts a list of sink helpers.
 * Every add creates a fresh sink holding that one delegate, advises it on the connection point and
 * keeps the returned cookie. Every remove finds the first sink whose delegate equals the handler,
 * unadvises its cookie and, when that sink was the last one, releases the connection point so the
 * next add reconnects. Adds and removes lock on the provider instance, while the shown sink
 * helpers simply forward each call to their delegate when one is set.
 */
namespace RenviDor {
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <remarks>
    /// _IInstanceManagerEvents_EventProvider
    /// </remarks>
    internal sealed partial class _IInstanceManagerEvents_EventProvider : _IInstanceManagerEvents_Event, IDisposable
    {
        /// <summary>
        /// Weak, so the provider does not keep the COM source alive. Init reads Target, so the
        /// container has to still be alive when the first handler is added, or re-added after the
        /// last removal.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per added handler, in the order they were added. It is null before
        /// the first add and again after the last removal, and the remove methods check for that
        /// before scanning.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not yet connected or fully disconnected. Every add method tests it to decide
        /// whether Init must run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Connects to the source. It casts the weakly held container back to
        /// IConnectionPointContainer, asks it for the connection point of the event interface
        /// identified by the GUID below, and starts an empty sink list. Only the add methods call
        /// it, and they hold the lock when they do.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp_ConnectionPoint = null;
            System.Guid tmp_guid;
            // Identifies the event interface whose connection point is requested;
            // FindConnectionPoint matches it against the interfaces the container supports.
            tmp_guid = new System.Guid(new byte[] {
                    164,
                    17,
                    190,
                    60,
                    143,
                    200,
                    187,
                    72,
                    167,
                    34,
                    219,
                    209,
                    43,
                    143,
                    149,
                    244});
            System.Runtime.InteropServices.ComTypes.IConnectionPointContainer tmp_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target));
            // If the container has no connection point for this GUID, the COM call fails and the
            // exception leaves the add method before either field is assigned, so the next add
            // simply tries again.
            tmp_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out tmp_ConnectionPoint);
            m_ConnectionPoint = tmp_ConnectionPoint;
            // The list is created only here, right after the connection point is stored, so both
            // fields are set together and later cleared together on the last removal.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        // event SetJobStatus
        
        public void add_SetJobStatus(_IInstanceManagerEvents_SetJobStatusEventHandler handler)
        {
            // Monitor.Enter sits inside try and Exit in finally, so the lock is released even when
            // Init or Advise throws.
            try {
                // Locks on the provider itself, so each add and remove changes the list, the
                // cookies and the connection point as one step.
                System.Threading.Monitor.Enter(this);
                if ((m_ConnectionPoint == null)) {
                    // Reached for the first handler, or for the first handler after the previous
                    // last one was removed.
                    Init();
                }
                // Each handler gets its own sink and its own advised connection, so adding the
                // same handler twice gives two sinks and two calls per event.
                _IInstanceManagerEvents_SinkHelper tmp_sinkHelper = new _IInstanceManagerEvents_SinkHelper();
                int tmp_dwCookie;
                // Advise hands the sink to the COM source, which calls its interface methods from
                // then on. The returned cookie is the only key Unadvise accepts later.
                m_ConnectionPoint.Advise(tmp_sinkHelper, out tmp_dwCookie);
                // Stored on the sink so the remove method can unadvise exactly this connection.
                tmp_sinkHelper.m_dwCookie = tmp_dwCookie;
                tmp_sinkHelper.m_SetJobStatusDelegate = handler;
                // Added only after Advise has succeeded; if Advise throws, the new sink is dropped
                // and the list is unchanged.
                m_aEventSinkHelpers.Add(tmp_sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Undoes one earlier add. It finds the first sink whose SetJobStatus delegate equals
        /// handler, unadvises its cookie and drops it from the list. If the handler was never added
        /// or no sink is left, it does nothing.
        /// </summary>
        public void remove_SetJobStatus(_IInstanceManagerEvents_SetJobStatusEventHandler handler)
        {
            try {
                System.Threading.Monitor.Enter(this);
                // Null when no handler is attached, so a remove before any add does nothing
                // instead of failing.
                if ((m_aEventSinkHelpers != null)) {
                    // Read once before the loop, and stale after a removal, which is why the loop
                    // stops right after removing.
                    int tmp_count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_count); i = (i + 1)) {
                        _IInstanceManagerEvents_SinkHelper helper = ((_IInstanceManagerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Delegate equality compares target and method, so a separately created
                        // delegate for the same method on the same object still matches. Sinks
                        // whose field is null are skipped.
                        if (((helper.m_SetJobStatusDelegate != null) 
                                    && ((helper.m_SetJobStatusDelegate == handler) == true))) {
                            // Only the first match is removed, so a handler that was added twice
                            // needs two removes.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // tmp_count is the size before RemoveAt, so 1 means the list is now
                            // empty. Example: after adding A then B the list is [A, B]; removing A
                            // sees a count of 2 and keeps the connection, then removing B sees 1
                            // and disconnects.
                            if ((tmp_count == 1)) {
                                // Drops the runtime's reference to the COM connection point. The
                                // two nulls below make the next add method call Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // The list is now one shorter, so continuing up to the old count could
                            // index past its end.
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        // event SetOverallProgress
        
        public void add_SetOverallProgress(_IInstanceManagerEvents_SetOverallProgressEventHandler handler)
        {
            // Uses the same lock, lazy Init and one-sink-per-handler scheme as add_SetJobStatus.
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IInstanceManagerEvents_SinkHelper tmp_sinkHelper = new _IInstanceManagerEvents_SinkHelper();
                int tmp_dwCookie;
                m_ConnectionPoint.Advise(tmp_sinkHelper, out tmp_dwCookie);
                tmp_sinkHelper.m_dwCookie = tmp_dwCookie;
                // The handler goes into the SetOverallProgress field; remove_SetOverallProgress
                // matches on this same field.
                tmp_sinkHelper.m_SetOverallProgressDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Matches only sinks carrying a SetOverallProgress delegate, so a handler registered for
        /// another event is never removed here.
        /// </summary>
        public void remove_SetOverallProgress(_IInstanceManagerEvents_SetOverallProgressEventHandler handler)
        {
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_aEventSinkHelpers != null)) {
                    int tmp_count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_count); i = (i + 1)) {
                        _IInstanceManagerEvents_SinkHelper helper = ((_IInstanceManagerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_SetOverallProgressDelegate != null) 
                                    && ((helper.m_SetOverallProgressDelegate == handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The last sink is gone: release the connection point and reset both
                            // fields to their unconnected state.
                            if ((tmp_count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // Stops after the first match, because the count read before the loop
                            // is now too high by one.
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        // event SelectPathList
        
        public void add_SelectPathList(_IInstanceManagerEvents_SelectPathListEventHandler handler)
        {
            // Lock first, then connect lazily; both the list and the connection point are read
            // below.
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IInstanceManagerEvents_SinkHelper tmp_sinkHelper = new _IInstanceManagerEvents_SinkHelper();
                int tmp_dwCookie;
                m_ConnectionPoint.Advise(tmp_sinkHelper, out tmp_dwCookie);
                tmp_sinkHelper.m_dwCookie = tmp_dwCookie;
                // Only this field is set on the new sink.
                tmp_sinkHelper.m_SelectPathListDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same scan-unadvise-release sequence as remove_SetJobStatus, keyed on the SelectPathList
        /// delegate.
        /// </summary>
        public void remove_SelectPathList(_IInstanceManagerEvents_SelectPathListEventHandler handler)
        {
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_aEventSinkHelpers != null)) {
                    int tmp_count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_count); i = (i + 1)) {
                        _IInstanceManagerEvents_SinkHelper helper = ((_IInstanceManagerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_SelectPathListDelegate != null) 
                                    && ((helper.m_SelectPathListDelegate == handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Tears down the connection only when this removal emptied the list.
                            if ((tmp_count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        // event SetForegroundWindow
        
        public void add_SetForegroundWindow(_IInstanceManagerEvents_SetForegroundWindowEventHandler handler)
        {
            // The lock is held across Advise, so two threads adding at once cannot both run Init.
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IInstanceManagerEvents_SinkHelper tmp_sinkHelper = new _IInstanceManagerEvents_SinkHelper();
                int tmp_dwCookie;
                // The source may start calling the sink as soon as Advise returns, even before the
                // delegate is stored two lines below.
                m_ConnectionPoint.Advise(tmp_sinkHelper, out tmp_dwCookie);
                tmp_sinkHelper.m_dwCookie = tmp_dwCookie;
                tmp_sinkHelper.m_SetForegroundWindowDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removing a handler that is not registered leaves every sink and the connection
        /// untouched.
        /// </summary>
        public void remove_SetForegroundWindow(_IInstanceManagerEvents_SetForegroundWindowEventHandler handler)
        {
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_aEventSinkHelpers != null)) {
                    int tmp_count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_count); i = (i + 1)) {
                        _IInstanceManagerEvents_SinkHelper helper = ((_IInstanceManagerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_SetForegroundWindowDelegate != null) 
                                    && ((helper.m_SetForegroundWindowDelegate == handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise tells the source to stop calling this sink; the sink has
                            // already been taken out of the list.
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((tmp_count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        // event ExecuteCommand
        
        public void add_ExecuteCommand(_IInstanceManagerEvents_ExecuteCommandEventHandler handler)
        {
            // Adds one ExecuteCommand subscription with its own cookie.
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IInstanceManagerEvents_SinkHelper tmp_sinkHelper = new _IInstanceManagerEvents_SinkHelper();
                int tmp_dwCookie;
                m_ConnectionPoint.Advise(tmp_sinkHelper, out tmp_dwCookie);
                tmp_sinkHelper.m_dwCookie = tmp_dwCookie;
                tmp_sinkHelper.m_ExecuteCommandDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// The check on m_aEventSinkHelpers also covers m_ConnectionPoint, since both are null or
        /// both set.
        /// </summary>
        public void remove_ExecuteCommand(_IInstanceManagerEvents_ExecuteCommandEventHandler handler)
        {
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_aEventSinkHelpers != null)) {
                    int tmp_count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_count); i = (i + 1)) {
                        _IInstanceManagerEvents_SinkHelper helper = ((_IInstanceManagerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_ExecuteCommandDelegate != null) 
                                    && ((helper.m_ExecuteCommandDelegate == handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Count before removal was 1, so no subscriptions remain.
                            if ((tmp_count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        // event GetActiveWizard
        
        public void add_GetActiveWizard(_IInstanceManagerEvents_GetActiveWizardEventHandler handler)
        {
            // Adds one GetActiveWizard subscription, reconnecting first if no connection point is
            // held.
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IInstanceManagerEvents_SinkHelper tmp_sinkHelper = new _IInstanceManagerEvents_SinkHelper();
                int tmp_dwCookie;
                m_ConnectionPoint.Advise(tmp_sinkHelper, out tmp_dwCookie);
                tmp_sinkHelper.m_dwCookie = tmp_dwCookie;
                tmp_sinkHelper.m_GetActiveWizardDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Walks the sinks in the order they were added and removes the earliest one whose
        /// GetActiveWizard delegate matches.
        /// </summary>
        public void remove_GetActiveWizard(_IInstanceManagerEvents_GetActiveWizardEventHandler handler)
        {
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_aEventSinkHelpers != null)) {
                    int tmp_count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_count); i = (i + 1)) {
                        _IInstanceManagerEvents_SinkHelper helper = ((_IInstanceManagerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_GetActiveWizardDelegate != null) 
                                    && ((helper.m_GetActiveWizardDelegate == handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((tmp_count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        // event GetActivePage
        
        public void add_GetActivePage(_IInstanceManagerEvents_GetActivePageEventHandler handler)
        {
            // Adds one GetActivePage subscription under the provider lock.
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IInstanceManagerEvents_SinkHelper tmp_sinkHelper = new _IInstanceManagerEvents_SinkHelper();
                int tmp_dwCookie;
                m_ConnectionPoint.Advise(tmp_sinkHelper, out tmp_dwCookie);
                tmp_sinkHelper.m_dwCookie = tmp_dwCookie;
                tmp_sinkHelper.m_GetActivePageDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Last event of this provider; any sink, whatever its event, counts toward the list size
        /// that decides when to disconnect.
        /// </summary>
        public void remove_GetActivePage(_IInstanceManagerEvents_GetActivePageEventHandler handler)
        {
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_aEventSinkHelpers != null)) {
                    int tmp_count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_count); i = (i + 1)) {
                        _IInstanceManagerEvents_SinkHelper helper = ((_IInstanceManagerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_GetActivePageDelegate != null) 
                                    && ((helper.m_GetActivePageDelegate == handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Disconnects only when no subscription for any of this provider's
                            // events is left.
                            if ((tmp_count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Only records the container; no COM call happens until the first handler is added. The
        /// cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer, and false means the weak reference stops tracking the object
        /// once it is finalized.
        /// </summary>
        public _IInstanceManagerEvents_EventProvider(object container)
        {
            m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container)), false);
        }
        
        /// <summary>
        /// Looks up the type's non-public instance Finalize method by reflection and runs it
        /// immediately. SuppressFinalize then keeps the garbage collector from running it a second
        /// time.
        /// </summary>
        public void Dispose()
        {
            typeof(_IInstanceManagerEvents_EventProvider).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Receives SetRunningJobProgress calls from the COM source for one advised connection and
    /// forwards them to a single delegate. ClassInterfaceType.None exposes only the implemented
    /// event interface to COM, and FHidden marks the type as hidden to type-library browsers. The
    /// internal constructor means only this assembly creates instances, one per added handler.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IInstanceManagerEvents2_SinkHelper : _IInstanceManagerEvents2
    {
        /// <summary>
        /// Set by the provider right after Advise; while it is null, incoming calls are ignored.
        /// </summary>
        public _IInstanceManagerEvents2_SetRunningJobProgressEventHandler m_SetRunningJobProgressDelegate;
        /// <summary>
        /// The cookie from IConnectionPoint.Advise for this sink. It stays zero until the provider
        /// assigns it, and is passed to Unadvise on removal.
        /// </summary>
        public int m_dwCookie;
        
        // _IInstanceManagerEvents2_SetRunningJobProgressEventHandler
        
        public void SetRunningJobProgress(string strProgress)
        {
            // A call that arrives before the delegate is set, or for which none was set, returns
            // without effect instead of throwing back to the COM caller.
            if ((this.m_SetRunningJobProgressDelegate != null)) {
                // Runs on whatever thread the COM source uses for the callback; the provider's
                // lock is not taken here.
                this.m_SetRunningJobProgressDelegate(strProgress);
                return;
            }
        }
        
        /// <summary>
        /// Creates an unconnected sink: no cookie and no handler until the provider fills them in.
        /// </summary>
        internal _IInstanceManagerEvents2_SinkHelper()
        {
            m_dwCookie = 0;
            m_SetRunningJobProgressDelegate = null;
        }
    }
    
    /// <remarks>
    /// _IInstanceManagerEvents2_EventProvider
    /// </remarks>
    internal sealed partial class _IInstanceManagerEvents2_EventProvider : _IInstanceManagerEvents2_Event, IDisposable
    {
        /// <summary>
        /// The COM source for SetRunningJobProgress, held weakly as in the first provider.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Sinks for SetRunningJobProgress, one per added handler; null while no handler is
        /// attached.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// The connection point for the second event interface; it is non-null exactly while at
        /// least one sink is advised.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Connects to the second event interface, looked up by its own GUID, in the same way as
        /// the first provider's Init.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp_ConnectionPoint = null;
            System.Guid tmp_guid;
            tmp_guid = new System.Guid(new byte[] {
                    147,
                    64,
                    26,
                    136,
                    80,
                    209,
                    230,
                    66,
                    183,
                    136,
                    73,
                    209,
                    145,
                    212,
                    16,
                    238});
            // The cast works on the weak reference's current target, so the container must still
            // be alive here.
            System.Runtime.InteropServices.ComTypes.IConnectionPointContainer tmp_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target));
            tmp_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out tmp_ConnectionPoint);
            m_ConnectionPoint = tmp_ConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        // event SetRunningJobProgress
        
        public void add_SetRunningJobProgress(_IInstanceManagerEvents2_SetRunningJobProgressEventHandler handler)
        {
            // Locks the provider so the lazy connect and the list update happen as one step.
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _IInstanceManagerEvents2_SinkHelper tmp_sinkHelper = new _IInstanceManagerEvents2_SinkHelper();
                int tmp_dwCookie;
                // Registers the new sink with the source; the returned cookie is kept for
                // remove_SetRunningJobProgress.
                m_ConnectionPoint.Advise(tmp_sinkHelper, out tmp_dwCookie);
                tmp_sinkHelper.m_dwCookie = tmp_dwCookie;
                tmp_sinkHelper.m_SetRunningJobProgressDelegate = handler;
                // Recorded only after Advise has succeeded.
                m_aEventSinkHelpers.Add(tmp_sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the first sink whose delegate equals handler and disconnects once none is left.
        /// </summary>
        public void remove_SetRunningJobProgress(_IInstanceManagerEvents2_SetRunningJobProgressEventHandler handler)
        {
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_aEventSinkHelpers != null)) {
                    int tmp_count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_count); i = (i + 1)) {
                        _IInstanceManagerEvents2_SinkHelper helper = ((_IInstanceManagerEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_SetRunningJobProgressDelegate != null) 
                                    && ((helper.m_SetRunningJobProgressDelegate == handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The size before removal was 1, so this was the last subscription.
                            if ((tmp_count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // The old count no longer matches the shortened list.
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Stores the container without contacting it; connecting waits for the first add.
        /// </summary>
        public _IInstanceManagerEvents2_EventProvider(object container)
        {
            m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container)), false);
        }
        
        /// <summary>
        /// Runs the type's non-public Finalize through reflection now, then suppresses the later
        /// finalizer run.
        /// </summary>
        public void Dispose()
        {
            typeof(_IInstanceManagerEvents2_EventProvider).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Sink for the two job events, PreOpenBackup and PostOpenBackup. The provider fills only one
    /// delegate per sink, so each sink forwards just one of the two events and does nothing for the
    /// other.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _INBJobEvents_SinkHelper : _INBJobEvents
    {
        /// <summary>
        /// Set only on sinks created by add_PreOpenBackup.
        /// </summary>
        public _INBJobEvents_PreOpenBackupEventHandler m_PreOpenBackupDelegate;
        /// <summary>
        /// Set only on sinks created by add_PostOpenBackup.
        /// </summary>
        public _INBJobEvents_PostOpenBackupEventHandler m_PostOpenBackupDelegate;
        /// <summary>
        /// The Advise cookie that identifies this sink's connection when it is unadvised.
        /// </summary>
        public int m_dwCookie;
        
        // _INBJobEvents_PreOpenBackupEventHandler
        
        public void PreOpenBackup()
        {
            // On a sink made for PostOpenBackup this field is null, so the call is ignored.
            if ((this.m_PreOpenBackupDelegate != null)) {
                this.m_PreOpenBackupDelegate();
                return;
            }
        }
        
        // PostOpenBackup
        
        public void PostOpenBackup(NB_ERROR_CODE dwResult)
        {
            // Passes the source's NB_ERROR_CODE result to the handler unchanged.
            if ((this.m_PostOpenBackupDelegate != null)) {
                this.m_PostOpenBackupDelegate(dwResult);
                return;
            }
        }
        
        /// <summary>
        /// Both delegates start null; the provider assigns exactly one after Advise.
        /// </summary>
        internal _INBJobEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_PreOpenBackupDelegate = null;
            m_PostOpenBackupDelegate = null;
        }
    }
    
    /// <remarks>
    /// _INBJobEvents_EventProvider
    /// </remarks>
    internal sealed partial class _INBJobEvents_EventProvider : _INBJobEvents_Event, IDisposable
    {
        /// <summary>
        /// Weak reference to the job object's connection-point container.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds sinks for both job events together; its count decides when to disconnect.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Shared by both job events; released only when the combined list empties.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Connects to the job event interface by its GUID and starts the shared sink list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp_ConnectionPoint = null;
            System.Guid tmp_guid;
            tmp_guid = new System.Guid(new byte[] {
                    176,
                    131,
                    40,
                    188,
                    122,
                    43,
                    84,
                    76,
                    184,
                    85,
                    111,
                    184,
                    55,
                    215,
                    228,
                    71});
            System.Runtime.InteropServices.ComTypes.IConnectionPointContainer tmp_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target));
            // Throws if the container does not offer this event interface, leaving the provider
            // unconnected.
            tmp_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out tmp_ConnectionPoint);
            m_ConnectionPoint = tmp_ConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        // event PreOpenBackup
        
        public void add_PreOpenBackup(_INBJobEvents_PreOpenBackupEventHandler handler)
        {
            // Adds one PreOpenBackup subscription, connecting first if needed.
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _INBJobEvents_SinkHelper tmp_sinkHelper = new _INBJobEvents_SinkHelper();
                int tmp_dwCookie;
                m_ConnectionPoint.Advise(tmp_sinkHelper, out tmp_dwCookie);
                tmp_sinkHelper.m_dwCookie = tmp_dwCookie;
                // Fills only the PreOpenBackup field of the new sink.
                tmp_sinkHelper.m_PreOpenBackupDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Looks only at PreOpenBackup delegates; PostOpenBackup sinks in the same list are left
        /// alone.
        /// </summary>
        public void remove_PreOpenBackup(_INBJobEvents_PreOpenBackupEventHandler handler)
        {
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_aEventSinkHelpers != null)) {
                    int tmp_count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_count); i = (i + 1)) {
                        _INBJobEvents_SinkHelper helper = ((_INBJobEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_PreOpenBackupDelegate != null) 
                                    && ((helper.m_PreOpenBackupDelegate == handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Count before removal was 1, so no subscription for either job event
                            // remains.
                            if ((tmp_count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        // event PostOpenBackup
        
        public void add_PostOpenBackup(_INBJobEvents_PostOpenBackupEventHandler handler)
        {
            // Adds one PostOpenBackup subscription under the provider lock.
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                _INBJobEvents_SinkHelper tmp_sinkHelper = new _INBJobEvents_SinkHelper();
                int tmp_dwCookie;
                m_ConnectionPoint.Advise(tmp_sinkHelper, out tmp_dwCookie);
                tmp_sinkHelper.m_dwCookie = tmp_dwCookie;
                // Fills only the PostOpenBackup field, so PreOpenBackup calls on this sink are
                // ignored.
                tmp_sinkHelper.m_PostOpenBackupDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the earliest matching PostOpenBackup sink; any remaining PreOpenBackup sinks
        /// keep the connection open.
        /// </summary>
        public void remove_PostOpenBackup(_INBJobEvents_PostOpenBackupEventHandler handler)
        {
            try {
                System.Threading.Monitor.Enter(this);
                if ((m_aEventSinkHelpers != null)) {
                    int tmp_count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp_count); i = (i + 1)) {
                        _INBJobEvents_SinkHelper helper = ((_INBJobEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_PostOpenBackupDelegate != null) 
                                    && ((helper.m_PostOpenBackupDelegate == handler) == true))) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Disconnects only once sinks for both events are gone.
                            if ((tmp_count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Casts and stores the container weakly; no connection point is requested yet.
        /// </summary>
        public _INBJobEvents_EventProvider(object container)
        {
            m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container)), false);
        }
        
        /// <summary>
        /// Runs the non-public Finalize now through reflection, then tells the garbage collector to
        /// skip it.
        /// </summary>
        public void Dispose()
        {
            typeof(_INBJobEvents_EventProvider).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Sink for the two history-list events. Each method forwards to its own delegate when set and
    /// otherwise ignores the call. Only code in this assembly can create it.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IHistoryListEvents_SinkHelper : _IHistoryListEvents
    {
        /// <summary>
        /// Called when PreLoadBackups arrives; null means such calls are ignored.
        /// </summary>
        public _IHistoryListEvents_PreLoadBackupsEventHandler m_PreLoadBackupsDelegate;
        /// <summary>
        /// Receives the NB_ERROR_CODE result carried by PostLoadBackups.
        /// </summary>
        public _IHistoryListEvents_PostLoadBackupsEventHandler m_PostLoadBackupsDelegate;
        /// <summary>
        /// The cookie from Advise, zero until assigned.
        /// </summary>
        public int m_dwCookie;
        
        // _IHistoryListEvents_PreLoadBackupsEventHandler
        
        public void PreLoadBackups()
        {
            // Null when this sink was created for the other event, in which case nothing runs.
            if ((this.m_PreLoadBackupsDelegate != null)) {
                this.m_PreLoadBackupsDelegate();
                return;
            }
        }
        
        // PostLoadBackups
        
        public void PostLoadBackups(NB_ERROR_CODE dwResult)
        {
            // Forwards the result code as received.
            if ((this.m_PostLoadBackupsDelegate != null)) {
                this.m_PostLoadBackupsDelegate(dwResult);
                return;
            }
        }
        
        /// <summary>
        /// Starts with no cookie and no handlers.
        /// </summary>
        internal _IHistoryListEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_PreLoadBackupsDelegate = null;
            m_PostLoadBackupsDelegate = null;
        }
    }
}
