using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.CommonContracts.Encoding
{
    /// <summary>
    /// Encoder settings container.
    /// </summary>
    public interface IEncoderContainer
    {
        /// <summary>
        /// Encoder for media item.
        /// </summary>
        IEncoder this[IItem mediaItem] { get; }

        /// <summary>
        /// Profile settings.
        /// </summary>
        IEncoder Default { get; }
    }
}
