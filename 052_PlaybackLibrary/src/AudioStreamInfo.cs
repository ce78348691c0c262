namespace PlaybackLibrary
{
    /// <summary>
    /// An audio stream: its language id, the engine's audio format name and its channel count.
    /// </summary>
    public struct AudioStreamInfo
    {
        public string LanguageId { get; set; }

        public string AudioFormat { get; set; }

        public int ChannelCount { get; set; }
    }
}
