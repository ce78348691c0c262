// Stand-in for the native NMCoFoundation component's COM interop: INMCFNamedEvent, an event that
// carries the name of what happened (native components push such events into an event queue).
namespace NMCoFoundationLib
{
    public interface INMCFNamedEvent : INMCFEvent
    {
        string GetName();
    }
}
