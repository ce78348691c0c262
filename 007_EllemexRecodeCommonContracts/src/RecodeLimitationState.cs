/*
 * Three limitation states with implicit values 0 to 2.
 */
namespace Ellemex.Recode.CommonContracts
{
    public enum RecodeLimitationState
    {
        LimNoHidden,
        LimNo,
        LimOK
    }
}
