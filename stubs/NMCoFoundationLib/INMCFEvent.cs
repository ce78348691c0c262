// Stand-in for the native NMCoFoundation component's COM interop: INMCFEvent, the base interface of
// the events native components push into an event queue.
namespace NMCoFoundationLib
{
    public interface INMCFEvent
    {
    }
}
