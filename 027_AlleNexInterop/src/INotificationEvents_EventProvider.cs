/*
 * Connects .NET handlers for the OnNotification and OnTerminate events to a COM source through its
 * connection point. Each add creates a new INotificationEvents_SinkHelper with only that handler
 * set, advises it and stores it in a shared list, so the two events share one connection point and
 * one list. Each remove unadvises the first helper whose delegate for that event equals the
 * handler. When the list held a single helper, the connection point is released, both fields are
 * reset, and the next add calls Init again. Add and remove run under a lock on the instance.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace AlleNex.Interop
{
    internal sealed partial class INotificationEvents_EventProvider : INotificationEvents_Event, IDisposable
    {
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private WeakReference m_wkConnectionPointContainer;
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            // Interface ID passed to FindConnectionPoint. The container behind the weak reference
            // must still be alive at this point.
            Guid tmpIId = new Guid(new byte[] { 0x54, 0x89, 0xd4, 0x08, 0x63, 0x87, 0x76, 0x47, 0x9d, 0x44, 0x52, 0xfb, 0x27, 0x48, 0x92, 0x23 });

            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmpIId, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public void add_OnNotification(INotificationEvents_OnNotificationEventHandler handler)
        {
            lock (this)
            {
                // Lazy setup that runs on the first add, and again after the last remove has
                // cleared the connection point.
                if (m_ConnectionPoint == null)
                    Init();

                INotificationEvents_SinkHelper tmpSinkHelper = new INotificationEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnNotificationDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        public void remove_OnNotification(INotificationEvents_OnNotificationEventHandler handler)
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
                    INotificationEvents_SinkHelper tmpSinkHelper =
                        (INotificationEvents_SinkHelper)m_aEventSinkHelpers[tmpIndex];

                    // Helpers made by add_OnTerminate have this field null and are skipped.
                    // Duplicate handlers were advised separately, so one call removes only one of
                    // them.
                    if ((tmpSinkHelper.m_OnNotificationDelegate != null) &&
                        (tmpSinkHelper.m_OnNotificationDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                        // The count covers helpers of both events. With one OnNotification and one
                        // OnTerminate subscription, removing either one leaves the connection
                        // point open.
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

        public void add_OnTerminate(INotificationEvents_OnTerminateEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                // OnTerminate subscriptions get their own helper and cookie, separate from any
                // OnNotification helper for the same source.
                INotificationEvents_SinkHelper tmpSinkHelper = new INotificationEvents_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnTerminateDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        public void remove_OnTerminate(INotificationEvents_OnTerminateEventHandler handler)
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
                    INotificationEvents_SinkHelper tmpSinkHelper =
                        (INotificationEvents_SinkHelper)m_aEventSinkHelpers[tmpIndex];

                    if ((tmpSinkHelper.m_OnTerminateDelegate != null) &&
                        (tmpSinkHelper.m_OnTerminateDelegate.Equals(handler)))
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
        /// No COM call happens here; the connection point is looked up only when a handler is first
        /// added.
        /// </summary>
        public INotificationEvents_EventProvider(object ContainerObj)
        {
            m_wkConnectionPointContainer = new WeakReference(((IConnectionPointContainer)ContainerObj));
        }

        public void Dispose()
        {
            // Finalize cannot be called directly from C#, so reflection invokes it, and
            // SuppressFinalize keeps it from running again.
            typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}
