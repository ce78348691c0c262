using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.ViewModels
{
    // The order HAS TO BE the same as on the UI
    // hence, DO NOT CHANGE or sort differently!
    public enum AudioPreview
    {
        /// <summary>
        /// Resource keys are labels; member indexes follow the UI list, so reordering changes the
        /// selected item.
        /// </summary>
        [LocalizableDescription("idsUseWindowsAudioSettings")]
        Use_Windows_Audio_Settings,
        [LocalizableDescription("idsUseStereo")]
        Use_Stereo,
        [LocalizableDescription("idsUseSPDIFHDMI")]
        Use_S_PDIF_HDMI
    }
}
