// Stand-in for the native NMDataServices component's COM interop: SUBSCRIBE_EVENT_FLAGS, the options of
// INMDSSubscribeEvents.SubscribeEvents.
namespace NMDataServicesLib
{
    public enum SUBSCRIBE_EVENT_FLAGS
    {
        NMDS_SEF_ABSORB_SYNCHRONOUS_EVENTS = 1
    }
}
