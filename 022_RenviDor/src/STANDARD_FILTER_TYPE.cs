/*
 * Numbers the standard filter kinds from 0 to 10 with no gaps, so default(STANDARD_FILTER_TYPE) is
 * eStandardFilterTypeNone and any int outside 0 to 10 names no member.
 */
namespace RenviDor
{
    public enum STANDARD_FILTER_TYPE : int
    {
        eStandardFilterTypeNone = 0,
        eStandardFilterTypePictures = 1,
        eStandardFilterTypeWordDocs = 2,
        eStandardFilterTypeMSOfficeDocs = 3,
        eStandardFilterTypePredefList = 4,
        eStandardFilterTypeDocs = 5,
        eStandardFilterTypeMusic = 6,
        eStandardFilterTypeVideos = 7,
        eStandardFilterTypeSysPaths = 8,
        eStandardFilterTypeIncludePaths = 9,
        eStandardFilterTypeApplicatoinData = 10
    }
}
