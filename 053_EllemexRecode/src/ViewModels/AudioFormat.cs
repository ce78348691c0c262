/*
 * Audio format filter choices, each labelled through a LocalizableDescription key; All, value 0,
 * comes before the specific formats.
 */
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.ViewModels
{
    public enum AudioFormat
    {
        [LocalizableDescription("idsAll")]
        All,
        [LocalizableDescription("idsDolbyDigital")]
        DolbyDigital,
        [LocalizableDescription("idsDTS")]
        DTS,
        [LocalizableDescription("idsMPEG2")]
        MPEG2,
        [LocalizableDescription("idsLinearPCM")]
        LinearPCM
    }
}
