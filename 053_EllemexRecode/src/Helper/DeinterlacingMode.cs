/*
 * String constants equal to the Description strings on the matching PlayerDeinterlacingMode
 * members, Disabled through Adaptive, so the deinterlacing setting can be held as text and
 * compared with either form.
 */
namespace Ellemex.Recode.Helper
{
    public static class DeinterlacingMode
    {
        public const string Disabled = "NMPC.Settings.Value.Deinterlacing.Mode.Disabled..{1A6BB061-A299-4C72-8B8B-BF78FD58354F}";
        public const string Bob = "NMPC.Settings.Value.Deinterlacing.Mode.Bob..{A3C85D0C-5290-484A-B931-54152ACC7346}";
        public const string Weave = "NMPC.Settings.Value.Deinterlacing.Mode.Weave..{E85BDD78-E5ED-4351-967D-D791FEA1BC23}";
        public const string Blend = "NMPC.Settings.Value.Deinterlacing.Mode.Blend..{E123D33D-B136-41DE-A471-3BCD8E54A8CA}";
        public const string Adaptive = "NMPC.Settings.Value.Deinterlacing.Mode.Adaptive..{64ACEC0E-2C2A-4870-920B-1A973BC731BA}";
    }
}
