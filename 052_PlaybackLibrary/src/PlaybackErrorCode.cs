namespace PlaybackLibrary
{
    /// <summary>
    /// The result of the last playback operation. NoError and PlaybackNoError are other names of Success.
    /// </summary>
    public enum PlaybackErrorCode
    {
        Success = 0,
        NoError = Success,
        PlaybackNoError = Success,
        UnknownError,
        ComException,
        IOException,
        InvalidArgument,
        RegionCodeError,
        CopyProtected
    }
}
