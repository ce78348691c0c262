namespace PlaybackLibrary
{
    /// <summary>
    /// The coding of a video stream; the engine's stream types map onto it by value, and a value it does not define gives Unknown.
    /// </summary>
    public enum VideoCoding
    {
        Unknown,
        MPEG2,
        VC1
    }
}
