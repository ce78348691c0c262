/*
 * Pages of the options dialog, each titled through a LocalizableDescription key; General is value
 * 0 and Disc is 5.
 */
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.ViewModels
{
    public enum OptionsPage
    {
        [LocalizableDescription("idsGeneralOption")]
        General,
        [LocalizableDescription("idsImportOption")]
        Import,
        [LocalizableDescription("idsOutputOption")]
        Output,
        [LocalizableDescription("idsDevicesOption")]
        DevicesAndProfiles,
        [LocalizableDescription("idsPerformanceOption")]
        Performance,
        [LocalizableDescription("idsDiscOption")]
        Disc
    }
}
