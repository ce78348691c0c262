/*
 * Lists disc ripping modes with localizable description keys; None, at zero, is the default value.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
    public enum RippingMode
    {
		[LocalizableDescription("idsNoneMode")]
		None = 0,

		[LocalizableDescription("idsEntireDiscMode")]
		EntireDisc,

		[LocalizableDescription("idsMainMovieMode")]
		MainMovie,

		[LocalizableDescription("idsCustomMode")]
		CustomMode
    }
}
