using System.ComponentModel;

namespace Ellemex.Recode.Helper
{
    // This order MUST be the same as the order in the Options dialog
    public enum DynamicRangeControlType
    {
        /// <summary>
        /// Member order is the index used by the Options dialog; inserting or reordering shifts
        /// every stored or selected value.
        /// </summary>
        [Description("NMPC.Settings.Value.Mode.Audio.Dynamic.Range.Control.Auto..{DA3862F3-4F3C-4452-A4E4-6EA71B56F9D4}")]
        Auto,
        [Description("NMPC.Settings.Value.Mode.Audio.Dynamic.Range.Control.On..{BABD6357-5B5D-49C0-8C54-019F08620A3A}")]
        On,
        [Description("NMPC.Settings.Value.Mode.Audio.Dynamic.Range.Control.Off..{8F369D30-E7A3-4F3A-AE9C-931D13351A4B}")]
        Off
    }

}
