// Stand-in for the native NMDataServices component's COM interop: INMDSDriveDeviceMonitor, the native
// monitor that pushes drive/device events into a subscribed event queue.
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public interface INMDSDriveDeviceMonitor
    {
        INMCFEventSubscription Subscribe(INMCFEventQueue queue, object filter);
    }
}
