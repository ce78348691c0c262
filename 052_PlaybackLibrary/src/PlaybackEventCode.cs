namespace PlaybackLibrary
{
    /// <summary>
    /// The events a player reports; Unknown for an engine event that has no code here.
    /// </summary>
    public enum PlaybackEventCode
    {
        Unknown,
        Play,
        Pause,
        Stop,
        Complete,
        TitleChanged,
        ChapterStart,
        SpeedChanged,
        SignalUpdate,
        NumberOfAnglesChanged,
        NumberOfAudioStreamsChanged,
        Ejected,
        CopyProtection,
        CPRMLicenseDialog,
        ErrorRead,
        ErrorUnknown
    }
}
