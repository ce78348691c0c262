// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// ApplicationLicense: the application's licence, as Global.CheckAndInitLicense returns it and the
// SDK's LicenseHelper reads it. No serial is installed: it gives no application or product name (the
// names come with a serial), the end-of-list brand, allows no language and grants no limitation; no
// trial has been started, so no trial has run out.

using System.Globalization;

namespace Ellemex.License
{
    public class ApplicationLicense : IApplicationLicense
    {
        public string GetApplicationName()
        {
            return null;
        }

        public string GetApplicationNameEx(GetApplicationNameEx_Flag flag)
        {
            return null;
        }

        public string GetProductName()
        {
            return null;
        }

        public void GetBranding(out EnumBrandingId brandingId, out EnumSubBrandId subBrandId)
        {
            brandingId = EnumBrandingId.BrandingIdBrandingIdEnd;
            subBrandId = EnumSubBrandId.SubBrandIdEnd;
        }

        public bool IsLanguageAllowed(CultureInfo culture)
        {
            return false;
        }

        /// <summary>
        /// The amount of the limitation the licence grants: 0 (not granted), since no serial is
        /// installed, whatever the request flags (a forced update or a promotion asks no one here).
        /// </summary>
        public int GetLimitation(LicenseLimitationId id, GetLimitation_Flag flag)
        {
            return 0;
        }

        /// <summary>
        /// True only when a trial of the limitation was started and has run out; no trial was started.
        /// </summary>
        public bool IsTrialExpired(LicenseLimitationId id)
        {
            return false;
        }

        /// <summary>
        /// Every limitation is shown: without a serial a feature is offered locked, not hidden.
        /// </summary>
        public bool IsLimitationVisible(LicenseLimitationId id)
        {
            return true;
        }

        /// <summary>
        /// Without a valid serial every limitation is in the state InvalidLicense.
        /// </summary>
        public EnumLicenseLimitationState GetLimitationState(LicenseLimitationId id)
        {
            return EnumLicenseLimitationState.InvalidLicense;
        }

        /// <summary>
        /// No variant of any application is licensed without a serial.
        /// </summary>
        public bool GetApplicationState(EllemexApplicationId applicationId, EllemexApplicationVariant variant)
        {
            return false;
        }

        /// <summary>
        /// The serial the licence runs on: none, since no serial is installed.
        /// </summary>
        public IAbstractSerialNumber GetUsedSerial()
        {
            return null;
        }

        public void Dispose()
        {
        }
    }
}
