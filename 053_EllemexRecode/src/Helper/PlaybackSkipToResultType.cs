/*
 * Result types named for skip-to outcomes; Unknown is value 0.
 */
namespace Ellemex.Recode.Helper
{
    public enum PlaybackSkipToResultType
    {
        Unknown,
        CanSkipToChanged,
        TitleChanged
    }
}
