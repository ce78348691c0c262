// Stand-in for the native NMCoFoundation component's COM interop: INMCFEventQueue, the event queue
// that a client implements and subscribes to a native event source.
namespace NMCoFoundationLib
{
    public interface INMCFEventQueue
    {
        bool HasEvents();
        INMCFEvent PeekEvent();
        void PushEvent(INMCFEvent pEvent);
        bool GetNonBlockingMode();
        void SetNonBlockingMode(bool vbNonBLockingMode);
        INMCFEvent WaitEvent(int nTimeOutMillis);
    }
}
