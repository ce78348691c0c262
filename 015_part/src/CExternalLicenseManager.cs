/*
 * Answers license limitation queries by forwarding the one-argument GetLimitation to its
 * two-argument overload with false.
 */
using Ellemex.Vision.Utilities.ExternalFunction;
using Ellemex.License;

internal partial class CExternalLicenseManager : ILicenseManager
{
    unsafe public static ILicenseProxyNotify* LicenseProxyNotify = null;

    public CExternalLicenseManager()
		: base()
    {
        
    }

    public virtual int GetLimitation(LicenseLimitationId nLimitationId)
    {
        return GetLimitation(nLimitationId, false);
    }
}
