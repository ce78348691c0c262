namespace PlaybackLibrary
{
    /// <summary>
    /// The coding of an audio stream; the engine's stream types map onto it by value, and a value it does not define gives Unknown.
    /// </summary>
    public enum AudioCoding
    {
        Unknown
    }
}
