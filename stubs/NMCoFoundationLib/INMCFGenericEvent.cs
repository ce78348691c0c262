// Stand-in for the native NMCoFoundation component's COM interop: INMCFGenericEvent, an event that
// carries its data as named parameters (a name not set gives null).
namespace NMCoFoundationLib
{
    public interface INMCFGenericEvent : INMCFEvent
    {
        object GetParameter(string name);
    }
}
