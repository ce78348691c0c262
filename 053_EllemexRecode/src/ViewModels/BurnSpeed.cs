/*
 * Disc burn speed choices, each with a localizable description key; Maximum is value 0.
 */
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.ViewModels
{
    public enum BurnSpeed
    {
        [LocalizableDescription("idsBurnSpeedMax")]
        Maximum,
        [LocalizableDescription("idsBurnSpeedSafeMode")]
        SafeMode,
        [LocalizableDescription("idsBurnSpeedMin")]
        Minimum
    };
}
