// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// Global: the licence library's entry points. No serial of any generation is installed, so
// CheckAndInitLicense finds no licence: the licence it returns grants nothing.

namespace Ellemex.License
{
    public static class Global
    {
        /// <summary>
        /// Lets serials of older product generations count. No serial is installed, so the answer
        /// of CheckAndInitLicense does not change.
        /// </summary>
        public static void EnableOldGenProducts(bool enable)
        {
        }

        /// <summary>
        /// Looks up the licence of the application: none is found, so the licence returned carries
        /// no serial, no names and no brand.
        /// </summary>
        public static IApplicationLicense CheckAndInitLicense(EllemexApplicationId applicationId)
        {
            return new ApplicationLicense();
        }

        /// <summary>
        /// The licence set-up that stores serial numbers: it refuses every serial (see
        /// CLicenseSetupAdapter).
        /// </summary>
        public static ILicenseSetup GetLicenseSetup(bool allUsers)
        {
            return new CLicenseSetupAdapter();
        }

        /// <summary>
        /// Decodes a serial number. Decoding needs the licence library's keys, which the stand-in
        /// does not have: no serial is found (null), whatever the text.
        /// </summary>
        public static IAbstractSerialNumber GetAbstractSerialNumber(string serialNumber)
        {
            return null;
        }
    }
}
