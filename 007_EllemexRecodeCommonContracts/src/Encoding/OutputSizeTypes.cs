/*
 * Lists the ways an output size can be chosen, each member tagged with a localizable description
 * key; Unknown is zero, so a default value reads as Unknown.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
    public enum OutputSizeTypes
    {
		[LocalizableDescription("idsUnknown")]
		Unknown = 0,
		[LocalizableDescription("idsFitToTargetSubTitle")]
		FitToTarget,
		[LocalizableDescription("idsSetQuality")]
		SetQuality,

		[LocalizableDescription("idsLowQuality")]
		Low,
		[LocalizableDescription("idsGoodQuality")]
		Good,
		[LocalizableDescription("idsVeryGoodQuality")]
		VeryGood,
		[LocalizableDescription("idsModerateQuality")]
		Moderate
    }
}
