// Stand-in for the native NMCoFoundation component's COM interop: _FILETIME, a point in time as 100-ns ticks since
// 1601 (UTC), split into two 32-bit halves.
namespace NMCoFoundationLib
{
    public struct _FILETIME
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }
}
