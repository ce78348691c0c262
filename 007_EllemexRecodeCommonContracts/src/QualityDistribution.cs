/*
 * Three options; BestQualityToMain is value 0, the default.
 */
namespace Ellemex.Recode.CommonContracts
{
    public enum QualityDistribution
    {
        BestQualityToMain,
        EvenQuality,
        BestQualityToExtras
    }
}
