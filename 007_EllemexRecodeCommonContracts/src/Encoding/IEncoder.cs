using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.CommonContracts.Encoding
{
    /// <summary>
    /// Encoder settings.
    /// </summary>
    public interface IEncoder
    {
        /// <summary>
        /// Recode profile GUID
        /// </summary>
        string ProfileGUID { get; }

        /// <summary>
        /// Recode profile container type ("3gp", "flv", "wmv" etc..) as is
        /// </summary>
        string EncoderType { get; }

        /// <summary>
        /// Video encoder.
        /// </summary>
        IVideoEncoder Video { get; }

        /// <summary>
        /// First audio encoder.
        /// </summary>
        IAudioEncoder FirstAudio { get; }
        
        /// <summary>
        /// Audio encoder by index.
        /// </summary>
        IAudioEncoder Audio(int index);

        /// <summary>
        /// Output target size.
        /// </summary>
        IEncoderProperty<long> TargetSize { get; }

        /// <summary>
		/// Max audios supported
		/// </summary>
		int MaxAudioStreamsSupported { get; }

        /// <summary>
        /// returns a human-readable string representation of the settings
        /// </summary>
        string DumpSettings();
    }
}
