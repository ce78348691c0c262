using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.ViewModels
{
    // The order HAS TO BE the same as on the UI
    // hence, DO NOT CHANGE or sort differently!
    public enum CPUPriorityOption
    {
        /// <summary>
        /// Member index is the position in the UI list, from High down to Low; keep the order.
        /// </summary>
        [LocalizableDescription("idsHigh")]
        High,
        [LocalizableDescription("idsAboveNormal")]
        AboveNormal,
        [LocalizableDescription("idsNormal")]
        Normal,
        [LocalizableDescription("idsBelowNormal")]
        BelowNormal,
        [LocalizableDescription("idsLow")]
        Low
    }
}
