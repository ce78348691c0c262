/*
 * Encoder settings tabs, each labelled through a localizable description key; GeneralSettings is
 * 0.
 */
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.ViewModels
{
    public enum EncoderSettingsTabs
    {
        [LocalizableDescription("idsGeneralEncoderSettings")]
        GeneralSettings,
        [LocalizableDescription("idsEncoderTools")]
        EncoderTools
    }
}
