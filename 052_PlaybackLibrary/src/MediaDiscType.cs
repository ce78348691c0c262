namespace PlaybackLibrary
{
    /// <summary>
    /// The kinds of disc a <see cref="DiscPlayer"/> is asked to play; Unknown when none is set up.
    /// </summary>
    public enum MediaDiscType
    {
        Unknown,
        DvdVideo,
        DvdAudio,
        DvdDashVR,
        DvdPlusVR,
        VCD,
        SVCD,
        BDAV,
        AVCREC,
        SACD
    }
}
