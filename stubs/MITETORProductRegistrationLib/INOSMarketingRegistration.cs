// Stand-in for the COM interop of the native MITETOR product-registration component (the
// marketing registration dialog). The component is not installed here: creating its object fails
// with the COMException of an unregistered class, which the callers already catch.

namespace MITETORProductRegistrationLib
{
    public interface INOSMarketingRegistration
    {
        bool ShouldDialogBeShown();
        void ShowDialog(ref _RemotableHandle hwndParent);
    }
}
