// Stand-in for the native NMDataServices component's COM interop: INMDSSubscribeEvents, the accessor of a
// directory (a device root) through which an event queue subscribes to the events of its source; the
// returned subscription lasts until Unsubscribe.
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public interface INMDSSubscribeEvents
    {
        INMCFEventSubscription SubscribeEvents(INMCFEventQueue eventQueue, object eventFilter, SUBSCRIBE_EVENT_FLAGS flags);
    }
}
