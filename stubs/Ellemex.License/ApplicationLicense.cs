// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// ApplicationLicense: the application's licence as the SDK's LicenseHelper reads it. No serial
// is activated and no trial has been started, so no limitation is granted and no trial has run out.

namespace Ellemex.License
{
    public class ApplicationLicense
    {
        /// <summary>
        /// The amount of the limitation that the licence grants (0: not granted). Without a valid
        /// serial nothing is granted, whatever the request flags.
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
        /// The state of the limitation in the licence: without a valid serial, InvalidLicense.
        /// </summary>
        public EnumLicenseLimitationState GetLimitationState(LicenseLimitationId id)
        {
            return EnumLicenseLimitationState.InvalidLicense;
        }
    }
}
