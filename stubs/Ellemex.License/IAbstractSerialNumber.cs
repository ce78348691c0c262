// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// IAbstractSerialNumber: a decoded serial number; GetProduct tells the product it activates, the
// others its group, distribution, generation, printed form and the limitations it grants. The
// stand-in decodes no serial, so none is made here.

namespace Ellemex.License
{
    public interface IAbstractSerialNumber
    {
        EllemexProductId GetProduct();
        int GetProductGroup();
        int GetDistrib();
        int GetOEM();
        SerialNumberGenerationId GetGeneration();
        string GetFormattedSerialString(SerialFormat_Flag flag);
        bool IsDemo();
        bool IsAppStoreDistributon();
        bool IsOEMDistribution();
        bool IsRetailDistribution();
        InternalGetLimitation_Error InternalGetLimitation(LicenseLimitationId id, ref int period, ref EnumLicenseLimitationState state);
    }
}
