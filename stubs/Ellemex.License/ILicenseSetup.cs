// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// ILicenseSetup: stores serial numbers in the licence (or only validates them) and removes them.
// Error holds the licence library's answers (LIC_NO_ERROR is 0, every refusal is negative, so an
// unknown code is never success); StoreSerialNumberInputFlags says whether a serial is only
// validated or committed to the licence.

using System;

namespace Ellemex.License
{
    public interface ILicenseSetup : IDisposable
    {
        Error StoreSerialNumber(string serialNumber, StoreSerialNumberInputFlags flags, InstallerCategory category, EllemexApplicationId applicationId);

        /// <summary>
        /// Removes the serial from the licence: 0 or more when removed, negative when not.
        /// </summary>
        int RemoveSerialNumber(IAbstractSerialNumber serialNumber);

        public enum Error
        {
            LIC_NO_ERROR = 0,
            LIC_INVALID_SERIAL_NUMBER = -1,
            LIC_INVALID_FORMAT_OF_SERIAL_NUMBER = -2,
            LIC_MAX_INSTALLATION_COUNT_EXCEEDED = -3,
            LIC_INSTALL_TIME_LIMIT_EXCEEDED = -4,
            LIC_NO_ROOT_PUBLIC_KEY = -5,
        }

        [Flags]
        public enum StoreSerialNumberInputFlags
        {
            SNIF_VALIDATE_SERNO = 0x1,
            SNIF_COMMIT_LICENSE = 0x2,
        }
    }
}
