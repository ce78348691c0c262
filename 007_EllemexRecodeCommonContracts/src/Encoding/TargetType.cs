/*
 * Lists output destinations, hard drive, ISO image or disc burning, with Unknown as the zero
 * default.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
    public enum TargetType
    {
		[LocalizableDescription("idsUnknown")]
		Unknown = 0,

		[LocalizableDescription("idsJobTargetHDD")]
		SaveToHDD,

		[LocalizableDescription("idsJobTargetISO")]
        SaveToIso,

		[LocalizableDescription("idsJobTargetDisc")]
		BurnToDisc
    }
}
