/*
 * Colour choices for the crop selection, each with a localizable description key.
 */
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.ViewModels
{
    public enum CropSelectionColor
    {
        [LocalizableDescription("idsBlack")]
        Black,
        [LocalizableDescription("idsWhite")]
        White
    }
}
