// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// IApplicationLicense: the licence of the running application.

using System;
using System.Globalization;

namespace Ellemex.License
{
    public interface IApplicationLicense : IDisposable
    {
        string GetApplicationName();
        string GetApplicationNameEx(GetApplicationNameEx_Flag flag);
        string GetProductName();
        void GetBranding(out EnumBrandingId brandingId, out EnumSubBrandId subBrandId);
        bool IsLanguageAllowed(CultureInfo culture);
        int GetLimitation(LicenseLimitationId id, GetLimitation_Flag flag);

        IAbstractSerialNumber GetUsedSerial();
        bool IsLimitationVisible(LicenseLimitationId id);
        EnumLicenseLimitationState GetLimitationState(LicenseLimitationId id);
        bool GetApplicationState(EllemexApplicationId applicationId, EllemexApplicationVariant variant);
    }
}
