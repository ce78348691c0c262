// Stand-in for the COM interop of the native MITETOR usage-statistics component (reports when an
// application starts and closes). The component is not installed here: creating its object fails
// with the COMException of an unregistered class, which the callers already catch.

namespace MITETORUsageStatisticsLib
{
    public interface INOSMarketingCollectApplicationInfo
    {
        void ApplicationWasStarted(uint applicationId);
        void ApplicationWasClosed(uint applicationId);
    }
}
