// Stand-in for the COM interop of the native MITETOR product-registration component (the
// marketing registration dialog). The component is not installed here: creating its object fails
// with the COMException of an unregistered class, which the callers already catch.
// _RemotableHandle: the marshalled window handle (wireHWND) the registration dialog takes.

namespace MITETORProductRegistrationLib
{
    public struct _RemotableHandle
    {
        public int fContext;
        public __MIDL_IWinTypes_0009 u;
    }
}
