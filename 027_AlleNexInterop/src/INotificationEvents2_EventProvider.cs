/*
 * Maps subscriptions to the single OnNotification2 event onto COM connection point advisories, in
 * the same way as the auto-update event provider. Each add creates and advises its own
 * INotificationEvents2_SinkHelper and keeps it in a list. Each remove unadvises and drops the
 * first helper whose delegate equals the handler. The connection point is found lazily on the
 * first add and released once the list empties, so later adds look it up again.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace AlleNex.Interop
{
    internal sealed partial class INotificationEvents2_EventProvider : INotificationEvents2_Event, IDisposable
    {
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A weak reference, so the provider does not keep the source object alive; the object must
        /// still be alive when Init reads Target.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            Guid tmpIId = new Guid(new byte[] { 0x7a, 0x81, 0x65, 0x84, 0x1b, 0xc9, 0x42, 0x48, 0x97, 0x8d, 0xf7, 0x9b, 0x92, 0x19, 0xf5, 0x1b });

            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmpIId, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public void add_OnNotification2(INotificationEvents2_OnNotification2EventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                INotificationEvents2_SinkHelper tmpSinkHelper = new INotificationEvents2_SinkHelper();
                int tmpCookie = 0;
                // The cookie and the delegate are set after Advise, so an early event reaches a
                // helper with a null delegate and is skipped.
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnNotification2Delegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        public void remove_OnNotification2(INotificationEvents2_OnNotification2EventHandler handler)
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
                    INotificationEvents2_SinkHelper tmpSinkHelper =
                        (INotificationEvents2_SinkHelper)m_aEventSinkHelpers[tmpIndex];

                    if ((tmpSinkHelper.m_OnNotification2Delegate != null) &&
                        (tmpSinkHelper.m_OnNotification2Delegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                        // tmpCount was read before RemoveAt, so 1 means the last subscription is
                        // gone and the connection point can be released.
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

        public INotificationEvents2_EventProvider(object ContainerObj)
        {
            m_wkConnectionPointContainer = new WeakReference(((IConnectionPointContainer)ContainerObj));
        }

        public void Dispose()
        {
            // Runs Finalize through reflection, then stops the garbage collector from running it
            // again.
            typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}
