// Stand-in for the native NMDataServices component's COM interop: INMDSDriveDeviceEvent, the event the
// native drive monitor pushes when a drive or device arrives or leaves.
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public interface INMDSDriveDeviceEvent : INMCFEvent
    {
        void Process(bool processed);
    }
}
