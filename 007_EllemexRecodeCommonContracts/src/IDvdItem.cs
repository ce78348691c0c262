/*
 * Contracts for DVD items that expose their disable strategy both as a plain type value and as a
 * strategy object.
 */
namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// None is value 0, so it is the default.
    /// </summary>
    public enum DvdDisableStrategyType
    {
        None = 0,

        Delete = 1,

        SlideShow = 2,

        Picture = 3,

        Color = 4,

        Mixed = 5,
        DvdDeleteTitleWithoutWarning = 6,
    }


    public interface IDvdDisableStrategy
    {
        DvdDisableStrategyType DisableStrategyType { get; }
    }

    public interface IDvdItem : ICompressableItem
    {
        DvdDisableStrategyType DisableStrategyType { get; }

        IDvdDisableStrategy DisableStrategy { get; }
    }
}
