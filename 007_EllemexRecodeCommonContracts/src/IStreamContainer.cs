using System.Collections.Generic;

namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// Stream container.
    /// </summary>
    public interface IStreamContainer : IMediaItem
    {
        /// <summary>
        /// Audio stream enumerator
        /// </summary>
        IEnumerable<IAudioStream> AudioStreams {get;}
        
        /// <summary>
        /// Video stream enumerator
        /// </summary>
        IEnumerable<IVideoStream> VideoStreams {get;}

        /// <summary>
        /// Subtitle stream enumerator
        /// </summary>
        IEnumerable<ISubtitleStream> SubtitleStreams {get;}

    }
}
