using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.CommonContracts.Encoding
{
    /// <summary>
    /// Audio encoder.
    /// </summary>
    public interface IAudioEncoder
    {
        /// <summary>
        /// Bitrate.
        /// </summary>
        IEncoderProperty<int> Bitrate { get; }

        /// <summary>
        /// Bitrate mode.
        /// </summary>
        IEncoderProperty<BitrateMode> BitrateMode { get; }

        /// <summary>
        /// Sample rate.
        /// </summary>
        IEncoderProperty<int> SampleRate { get; }

        /// <summary>
        /// Bits per sample.
        /// </summary>
        IEncoderProperty<int> BitsPerSample { get;}

        /// <summary>
        /// Number of channels.
        /// </summary>
        IEncoderProperty<AudioChannel> Channels { get;}

        /// <summary>
        /// Audio encoding.
        /// </summary>
        IEncoderProperty<AudioEncoding> Encoding { get; }

        /// <summary>
        /// Encoder quality.
        /// </summary>
        IEncoderProperty<double> Quality { get; }

        /// <summary>
        /// Compression
        /// </summary>
        IEncoderProperty<double> Compression { get; }

        /// <summary>
        /// Passthrough is off when value == true
        /// </summary>
        IEncoderProperty<bool> Passthrough { get; }
    }
}
