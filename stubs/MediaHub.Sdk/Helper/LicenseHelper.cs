// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LicenseHelper: the plug-ins' licence queries, answered by the application's licence
// (Ellemex.License.ApplicationLicense).

using Ellemex.License;

namespace Elnolin.Sdk.Helper
{
    public static class LicenseHelper
    {
        private static readonly ApplicationLicense License = new ApplicationLicense();

        /// <summary>
        /// True when the licence grants the limitation for this request.
        /// </summary>
        public static bool GetLimitation(LicenseLimitationId id, GetLimitation_Flag flag)
        {
            return License.GetLimitation(id, flag) > 0;
        }

        /// <summary>
        /// True when the licence grants the feature; only looks, consumes nothing.
        /// </summary>
        public static bool IsFeatureAvailable(LicenseLimitationId id)
        {
            return License.GetLimitation(id, GetLimitation_Flag.JustForView) > 0;
        }

        public static bool IsTrialPluginExpired(LicenseLimitationId id)
        {
            return License.IsTrialExpired(id);
        }

        public static EnumLicenseLimitationState GetLimitationState(LicenseLimitationId id)
        {
            return License.GetLimitationState(id);
        }
    }
}
