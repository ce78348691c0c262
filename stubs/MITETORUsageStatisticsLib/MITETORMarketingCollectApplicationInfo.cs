// Stand-in for the COM interop of the native MITETOR usage-statistics component (reports when an
// application starts and closes). The component is not installed here: creating its object fails
// with the COMException of an unregistered class, which the callers already catch.

using System.Runtime.InteropServices;

namespace MITETORUsageStatisticsLib
{
    public class MITETORMarketingCollectApplicationInfo : INOSMarketingCollectApplicationInfo
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public MITETORMarketingCollectApplicationInfo()
        {
            throw new COMException("The usage statistics component is not registered", REGDB_E_CLASSNOTREG);
        }

        public void ApplicationWasStarted(uint applicationId)
        {
            throw new COMException("The usage statistics component is not registered", REGDB_E_CLASSNOTREG);
        }

        public void ApplicationWasClosed(uint applicationId)
        {
            throw new COMException("The usage statistics component is not registered", REGDB_E_CLASSNOTREG);
        }
    }
}
