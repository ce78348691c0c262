/*
 * Turns .NET event subscriptions for the IAutoUpdateEvents interface into COM connection point
 * advisories on a source object. Each add_ call creates a fresh IAutoUpdateEvents_SinkHelper that
 * holds only that handler, advises it on the connection point and keeps it in a list. Each remove_
 * call finds the first helper whose delegate for that event equals the handler, unadvises its
 * cookie and drops it. Init looks up the connection point lazily on the first add, and it is
 * released when the last helper is removed, so a later add looks it up again. All add and remove
 * calls run under a lock on the provider instance.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using AlleNex;

namespace AlleNex.Interop
{
    internal sealed partial class IAutoUpdateEvents_EventProvider : IAutoUpdateEvents_Event, IDisposable
    {
        /// <summary>
        /// Holds one sink helper per subscribed handler, across all five events. It is null before
        /// the first add and again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A weak reference, so the provider does not keep the source object alive; only Init reads
        /// its Target.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Null means Init has not run yet, or every subscription has been removed since.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            // Interface ID passed to FindConnectionPoint. The container must still be alive here,
            // because a collected WeakReference returns a null Target.
            Guid tmpIId = new Guid(new byte[] { 0x9e, 0xda, 0x40, 0x42, 0x36, 0xa0, 0xf5, 0x4a, 0xb5, 0x8a, 0x51, 0x6b, 0xf2, 0x30, 0x7e, 0x06 });

            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmpIId, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            // The list is created together with the connection point, and remove clears both
            // together, so the two fields are either both null or both set.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public void add_OnStateChanged(IAutoUpdateEvents_OnStateChangedEventHandler handler)
        {
            // The lock serializes subscription changes, so Init runs once and two threads never
            // change the list at the same time.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                IAutoUpdateEvents_SinkHelper tmpSinkHelper = new IAutoUpdateEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise runs before the delegate is stored. An event that arrives in between
                // reaches the helper with a null field and is skipped. If Advise throws, the
                // helper is never added to the list.
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                // The cookie is kept on the helper because Unadvise needs it to cut exactly this
                // connection.
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnStateChangedDelegate = handler;
                // Adding the same handler twice creates two helpers and two connections, and each
                // remove call takes away only one of them.
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        public void remove_OnStateChanged(IAutoUpdateEvents_OnStateChangedEventHandler handler)
        {
            lock (this)
            {
                // Nothing has been subscribed yet, or the last subscription is already gone, so
                // there is nothing to unadvise.
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                int tmpCount = m_aEventSinkHelpers.Count;
                // Only the first matching helper is removed, and the break right after RemoveAt
                // keeps the shifted indices from being read. A handler that matches nothing leaves
                // the list and the connection point unchanged.
                for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                {
                    IAutoUpdateEvents_SinkHelper tmpSinkHelper =
                        (IAutoUpdateEvents_SinkHelper)m_aEventSinkHelpers[tmpIndex];

                    // Helpers for other events leave this field null, so they are skipped.
                    // Example: after add_OnProgress and then add_OnError, the list is [A, B].
                    // remove_OnError skips A, matches B at index 1 and unadvises B's cookie. It
                    // keeps the connection point, because tmpCount is 2.
                    if ((tmpSinkHelper.m_OnStateChangedDelegate != null) &&
                        (tmpSinkHelper.m_OnStateChangedDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                        // tmpCount was read before RemoveAt and counts helpers of every event, so
                        // 1 means the list is now empty. The connection point is released and both
                        // fields return to null, so the next add runs Init again.
                        if (tmpCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnStateChanged; only the delegate field that receives the handler
        /// differs.
        /// </summary>
        public void add_OnProgressInit(IAutoUpdateEvents_OnProgressInitEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                IAutoUpdateEvents_SinkHelper tmpSinkHelper = new IAutoUpdateEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnProgressInitDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Matches against m_OnProgressInitDelegate; otherwise it behaves like
        /// remove_OnStateChanged, including the release when the list held one helper.
        /// </summary>
        public void remove_OnProgressInit(IAutoUpdateEvents_OnProgressInitEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                int tmpCount = m_aEventSinkHelpers.Count;
                for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                {
                    IAutoUpdateEvents_SinkHelper tmpSinkHelper =
                        (IAutoUpdateEvents_SinkHelper)m_aEventSinkHelpers[tmpIndex];

                    if ((tmpSinkHelper.m_OnProgressInitDelegate != null) &&
                        (tmpSinkHelper.m_OnProgressInitDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                        if (tmpCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each of these add methods advises its own helper, so a client subscribed to several
        /// events holds one connection per event.
        /// </summary>
        public void add_OnProgressFinish(IAutoUpdateEvents_OnProgressFinishEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                IAutoUpdateEvents_SinkHelper tmpSinkHelper = new IAutoUpdateEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnProgressFinishDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        public void remove_OnProgressFinish(IAutoUpdateEvents_OnProgressFinishEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                int tmpCount = m_aEventSinkHelpers.Count;
                for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                {
                    IAutoUpdateEvents_SinkHelper tmpSinkHelper =
                        (IAutoUpdateEvents_SinkHelper)m_aEventSinkHelpers[tmpIndex];

                    if ((tmpSinkHelper.m_OnProgressFinishDelegate != null) &&
                        (tmpSinkHelper.m_OnProgressFinishDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                        if (tmpCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        public void add_OnProgress(IAutoUpdateEvents_OnProgressEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                IAutoUpdateEvents_SinkHelper tmpSinkHelper = new IAutoUpdateEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnProgressDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        public void remove_OnProgress(IAutoUpdateEvents_OnProgressEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                int tmpCount = m_aEventSinkHelpers.Count;
                for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                {
                    IAutoUpdateEvents_SinkHelper tmpSinkHelper =
                        (IAutoUpdateEvents_SinkHelper)m_aEventSinkHelpers[tmpIndex];

                    if ((tmpSinkHelper.m_OnProgressDelegate != null) &&
                        (tmpSinkHelper.m_OnProgressDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                        if (tmpCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Errors arrive through a separate helper and cookie, independent of any progress or state
        /// subscriptions.
        /// </summary>
        public void add_OnError(IAutoUpdateEvents_OnErrorEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                IAutoUpdateEvents_SinkHelper tmpSinkHelper = new IAutoUpdateEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnErrorDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        public void remove_OnError(IAutoUpdateEvents_OnErrorEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                int tmpCount = m_aEventSinkHelpers.Count;
                for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                {
                    IAutoUpdateEvents_SinkHelper tmpSinkHelper =
                        (IAutoUpdateEvents_SinkHelper)m_aEventSinkHelpers[tmpIndex];

                    if ((tmpSinkHelper.m_OnErrorDelegate != null) &&
                        (tmpSinkHelper.m_OnErrorDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                        if (tmpCount == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only the weak reference is stored, and no COM call is made until the first handler is
        /// added. The cast throws InvalidCastException if the object is not a connection point
        /// container.
        /// </summary>
        public IAutoUpdateEvents_EventProvider(object ContainerObj)
        {
            m_wkConnectionPointContainer = new WeakReference(((IConnectionPointContainer)ContainerObj));
        }

        public void Dispose()
        {
            // C# cannot call Finalize directly, so it is invoked through reflection, which
            // dispatches to the most-derived override. SuppressFinalize then keeps the garbage
            // collector from running it a second time.
            typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}
