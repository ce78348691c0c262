// Stand-in for the native NMDataServices component's COM interop: the NMDSDriveDeviceMonitor coclass.
// The native drive monitor is not available here: a subscription is taken and can be cancelled,
// and no drive or device event is ever pushed into its queue.
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public class NMDSDriveDeviceMonitorClass : INMDSDriveDeviceMonitor
    {
        public INMCFEventSubscription Subscribe(INMCFEventQueue queue, object filter)
        {
            return new Subscription();
        }

        private class Subscription : INMCFEventSubscription
        {
            public void Unsubscribe()
            {
            }
        }
    }
}
