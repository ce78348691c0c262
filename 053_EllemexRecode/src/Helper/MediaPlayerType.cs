/*
 * Kind of media being played: audio CD, DVD, BD, file or unknown.
 */
namespace Ellemex.Recode.Helper
{
    public enum MediaPlayerType
    {
        Unknown,
        AudioCD,
        DVD,
        BD,
        File
    }
}
