// Stand-in for the COM interop of the native MITETOR product-registration component (the
// marketing registration dialog). The component is not installed here: creating its object fails
// with the COMException of an unregistered class, which the callers already catch.

using System.Runtime.InteropServices;

namespace MITETORProductRegistrationLib
{
    public class MITETORMarketingRegistration : INOSMarketingRegistration
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public MITETORMarketingRegistration()
        {
            throw new COMException("The product registration component is not registered", REGDB_E_CLASSNOTREG);
        }

        public bool ShouldDialogBeShown()
        {
            throw new COMException("The product registration component is not registered", REGDB_E_CLASSNOTREG);
        }

        public void ShowDialog(ref _RemotableHandle hwndParent)
        {
            throw new COMException("The product registration component is not registered", REGDB_E_CLASSNOTREG);
        }
    }
}
