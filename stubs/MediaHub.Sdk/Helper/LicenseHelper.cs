// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LicenseHelper: the plug-ins' licence queries, answered by the application's licence
// (Ellemex.License.ApplicationLicense).

using System.Collections.Generic;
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

        /// <summary>
        /// The serial numbers installed in the licence. The licence stand-in installs none (its
        /// set-up refuses every serial), so the list is empty.
        /// </summary>
        public static IEnumerable<IAbstractSerialNumber> AbstractSerialNumbers
        {
            get { return new IAbstractSerialNumber[0]; }
        }

        /// <summary>
        /// Makes the application re-read its licence after a serial was stored or removed. The
        /// licence is asked afresh on every query, so there is nothing cached to drop.
        /// </summary>
        public static void ReloadLicense()
        {
        }
    }
}
