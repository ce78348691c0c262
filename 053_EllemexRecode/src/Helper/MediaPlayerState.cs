/*
 * Media player states: stopped, starting, playing, paused or error.
 */
namespace Ellemex.Recode.Helper
{
    public enum MediaPlayerState
    {
        Stop,
        Starting,
        Play,
        Pause,
        Error
    }
}
