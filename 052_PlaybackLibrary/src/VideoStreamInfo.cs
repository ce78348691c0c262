using System.Windows;

namespace PlaybackLibrary
{
    /// <summary>
    /// A video stream: its coding, native resolution, and stream and playback frame rates.
    /// </summary>
    public struct VideoStreamInfo
    {
        public VideoCoding Coding { get; set; }

        public Size Resolution { get; set; }

        public double FrameRate { get; set; }

        public double OutputFrameRate { get; set; }
    }
}
