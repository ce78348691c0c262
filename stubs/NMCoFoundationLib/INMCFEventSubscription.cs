// Stand-in for the native NMCoFoundation component's COM interop: INMCFEventSubscription, the handle
// of an event queue's subscription to a native event source.
namespace NMCoFoundationLib
{
    public interface INMCFEventSubscription
    {
        void Unsubscribe();
    }
}
