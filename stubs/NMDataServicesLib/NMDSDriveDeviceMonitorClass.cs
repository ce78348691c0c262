// Stand-in for the native NMDataServices component's COM interop: the NMDSDriveDeviceMonitor coclass.
// The native drive monitor is not available here: a subscription is kept until it is
// unsubscribed, and no drive or device event is ever pushed into its queue.
using System.Collections.Generic;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public class NMDSDriveDeviceMonitorClass : INMDSDriveDeviceMonitor
    {
        private readonly List<INMCFEventQueue> _queues = new List<INMCFEventQueue>();

        public INMCFEventSubscription Subscribe(INMCFEventQueue queue, object filter)
        {
            lock (_queues)
            {
                _queues.Add(queue);
            }
            return new Subscription(this, queue);
        }

        private class Subscription : INMCFEventSubscription
        {
            private readonly NMDSDriveDeviceMonitorClass _owner;
            private readonly INMCFEventQueue _queue;

            public Subscription(NMDSDriveDeviceMonitorClass owner, INMCFEventQueue queue)
            {
                _owner = owner;
                _queue = queue;
            }

            public void Unsubscribe()
            {
                lock (_owner._queues)
                {
                    _owner._queues.Remove(_queue);
                }
            }
        }
    }
}
