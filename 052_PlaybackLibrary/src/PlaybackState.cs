namespace PlaybackLibrary
{
    /// <summary>
    /// The state of a playback: stopped (the initial state), starting, playing or paused.
    /// </summary>
    public enum PlaybackState
    {
        Stop,
        Starting,
        Play,
        Pause
    }
}
