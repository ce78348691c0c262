/*
 * Playback states and feedback values for video playback, with Undefined as the zero value.
 */
namespace Ellemex.Recode.Controls
{
    public enum VideoPlaybackFeedback
    {
        Undefined = 0,
        Play = 1,
        Pause = 2,
        FastBackward = 3,
        FastForward = 4,
        SlowBackward = 5,
        SlowForward = 6,
        Stopped = 7,
        UserOperationUnavailable = 8,
    }
}
