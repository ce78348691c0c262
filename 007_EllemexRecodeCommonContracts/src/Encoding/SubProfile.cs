/*
 * Names device sub-profiles; Unknown is zero, and the others count up from one.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
    public enum SubProfile
    {
        Unknown = 0,
        AppleIPOD25,
        AppleIPOD40,
        SonyPS3,
        SonyPSP,
    }
}
