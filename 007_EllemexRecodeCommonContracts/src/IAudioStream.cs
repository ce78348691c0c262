namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// Extension for audio
	/// </summary>
    public enum AudioExtension
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Normal
        /// </summary>
        Normal = 1,

        /// <summary>
        /// Visually impaired
        /// </summary>
        VisuallyImpaired = 2,

        /// <summary>
        /// Director's comment
        /// </summary>
        DirectorsComment1 = 3,

        /// <summary>
        /// Director's comment
        /// </summary>
        DirectorsComment2 = 4
    }

    /// <summary>
    /// Audio stream.
    /// </summary>
    public interface IAudioStream : IMediaItem
    {
        /// <summary>
        /// Bitrate in kilobits per second.
        /// </summary>
        int BitRate { get; }

        /// <summary>
        /// Number of channels.
        /// </summary>
        int Channels { get;}

        /// <summary>
        /// Sample rate in hertz (Hz).
        /// </summary>
        int SampleRate { get; }

        /// <summary>
        /// Audio format.
        /// </summary>
        Encoding.AudioEncoding Format { get; }

        /// <summary>
        /// Extension.
        /// </summary>
        AudioExtension Extension { get; }

        /// <summary>
        /// Language.
        /// </summary>
        string Language { get; }

        /// <summary>
        /// Two letter lowercase code
        /// </summary>
        string TwoLetterLC { get; }
    }
}
