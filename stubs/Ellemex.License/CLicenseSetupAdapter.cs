// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// CLicenseSetupAdapter: the licence set-up Global.GetLicenseSetup returns. The licence service that
// checks serial numbers is not here, so every serial, whether only validated or to be committed,
// is refused as an invalid serial (LIC_INVALID_SERIAL_NUMBER), and nothing is stored; no serial is
// installed, so none can be removed.

namespace Ellemex.License
{
    internal sealed class CLicenseSetupAdapter : ILicenseSetup
    {
        public ILicenseSetup.Error StoreSerialNumber(string serialNumber, ILicenseSetup.StoreSerialNumberInputFlags flags,
                                                     InstallerCategory category, EllemexApplicationId applicationId)
        {
            return ILicenseSetup.Error.LIC_INVALID_SERIAL_NUMBER;
        }

        public int RemoveSerialNumber(IAbstractSerialNumber serialNumber)
        {
            return (int)ILicenseSetup.Error.LIC_INVALID_SERIAL_NUMBER;
        }

        public void Dispose()
        {
        }
    }
}
