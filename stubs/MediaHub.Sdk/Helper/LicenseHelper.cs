// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LicenseHelper: the plug-ins' licence queries, answered by the application's licence
// (Ellemex.License.ApplicationLicense). AddKwikFreeSerial asks the licence set-up to commit the
// application's free serial; the stand-in holds no serial of the product, so it hands over none
// (an empty one), which the licence set-up refuses: nothing is stored and no check passes.

using System.Collections.Generic;
using Ellemex.License;

namespace Elnolin.Sdk.Helper
{
    public static class LicenseHelper
    {
        private static readonly ApplicationLicense License = new ApplicationLicense();

        public static void AddKwikFreeSerial(EllemexApplicationId applicationId)
        {
            using (var setup = Global.GetLicenseSetup(false))
            {
                var result = setup.StoreSerialNumber(string.Empty,
                                                     ILicenseSetup.StoreSerialNumberInputFlags.SNIF_VALIDATE_SERNO | ILicenseSetup.StoreSerialNumberInputFlags.SNIF_COMMIT_LICENSE,
                                                     InstallerCategory.ICA_MAIN, applicationId);
                if (result != ILicenseSetup.Error.LIC_NO_ERROR)
                {
                    System.Diagnostics.Trace.TraceWarning("Free serial not stored: " + result);
                }
            }
        }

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
