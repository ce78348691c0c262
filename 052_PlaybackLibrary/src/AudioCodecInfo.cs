namespace PlaybackLibrary
{
    /// <summary>
    /// The audio decoding of the current stream: coding, channel count and bit rate of the source
    /// stream and of the output.
    /// </summary>
    public struct AudioCodecInfo
    {
        public AudioCoding InputAudioCoding { get; set; }

        public int InputChannelCount { get; set; }

        public int InputBitrate { get; set; }

        public AudioCoding OutputAudioCoding { get; set; }

        public int OutputChannelCount { get; set; }

        public int OutputBitrate { get; set; }
    }
}
