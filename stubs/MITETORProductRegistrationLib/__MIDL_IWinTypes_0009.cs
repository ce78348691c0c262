// Stand-in for the COM interop of the native MITETOR product-registration component (the
// marketing registration dialog). The component is not installed here: creating its object fails
// with the COMException of an unregistered class, which the callers already catch.
// __MIDL_IWinTypes_0009: the union inside _RemotableHandle (an in-process or a remote handle).

using System.Runtime.InteropServices;

namespace MITETORProductRegistrationLib
{
    [StructLayout(LayoutKind.Explicit)]
    public struct __MIDL_IWinTypes_0009
    {
        [FieldOffset(0)] public int hInproc;
        [FieldOffset(0)] public int hRemote;
    }
}
