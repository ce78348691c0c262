/*
 * Deinterlacing modes whose Description attributes hold the same strings as the DeinterlacingMode
 * constants, so each enum value pairs with one constant; values run from Disabled (0) to Adaptive
 * (4).
 */
using System.ComponentModel;

namespace Ellemex.Recode.Helper
{
    // This order MUST be the same as the order in the Options dialog
    public enum PlayerDeinterlacingMode
    {
        /// <summary>
        /// Disabled is value 0, so a default-initialised field of this type reads as Disabled.
        /// </summary>
        [Description("NMPC.Settings.Value.Deinterlacing.Mode.Disabled..{1A6BB061-A299-4C72-8B8B-BF78FD58354F}")]
        Disabled,
        [Description("NMPC.Settings.Value.Deinterlacing.Mode.Bob..{A3C85D0C-5290-484A-B931-54152ACC7346}")]
        Bob,
        [Description("NMPC.Settings.Value.Deinterlacing.Mode.Weave..{E85BDD78-E5ED-4351-967D-D791FEA1BC23}")]
        Weave,
        [Description("NMPC.Settings.Value.Deinterlacing.Mode.Blend..{E123D33D-B136-41DE-A471-3BCD8E54A8CA}")]
        Blend,
        [Description("NMPC.Settings.Value.Deinterlacing.Mode.Adaptive..{64ACEC0E-2C2A-4870-920B-1A973BC731BA}")]
        Adaptive
    }

}
