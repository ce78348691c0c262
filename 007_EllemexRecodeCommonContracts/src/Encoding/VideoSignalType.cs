/*
 * Names a video's scan type or field order with fixed explicit values, Unknown being zero.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
    public enum VideoSignalType
    {
        Unknown = 0,
        Progressive = 1,
        Passthrough = 2,
        BottomFieldFirst = 3,
        TopFieldFirst = 4,
        Interlaced = 5,
    }
}
