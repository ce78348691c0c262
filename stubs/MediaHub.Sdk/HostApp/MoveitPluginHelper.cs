// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MoveitPluginHelper (Elnolin.Helper): whether the Moveit (device transfer) extension may be used:
// the licence decides (LicenseLimitationId.MvitBase).

using Ellemex.License;
using Elnolin.Sdk.Helper;

namespace Elnolin.Helper
{
    public static class MoveitPluginHelper
    {
        public static bool IsAvailable
        {
            get { return LicenseHelper.IsFeatureAvailable(LicenseLimitationId.MvitBase); }
        }
    }
}
