/*
 * Answers two license questions about a single limitation id by delegating to LicenseHelper.
 */
namespace Elnolin.StartPage.Helper
{
    using Ellemex.License;
    using Elnolin.Sdk.Helper;

    public static class TaskLicenseHelper
    {
        public static bool CheckForTrial(LicenseLimitationId limitation)
        {
            EnumLicenseLimitationState state = LicenseHelper.GetLimitationState(limitation);

            // Only None, Undefined and InvalidLicense return true. Every other state falls through
            // to false.
            switch (state)
            {
                case EnumLicenseLimitationState.None:
                case EnumLicenseLimitationState.Undefined:
                case EnumLicenseLimitationState.InvalidLicense:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// This asks whether the feature is available rather than what state the limitation is in.
        /// </summary>
        public static bool CheckForLicense(LicenseLimitationId limitation)
        {
            return LicenseHelper.IsFeatureAvailable(limitation);
        }
    }
}
