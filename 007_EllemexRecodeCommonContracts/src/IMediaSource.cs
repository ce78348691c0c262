using System;
using System.Collections.Generic;
using System.Drawing;
using Ellemex.License;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// Source types supported by Recode.
    /// </summary>
	[Flags]
    public enum MediaSourceType
    {
        /// <summary>
        /// Unknown source type.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// allowed source type: DVD
        /// </summary>
        DVD = 0x01,

        /// <summary>
        /// allowed source type: BD
        /// </summary>
        BD = 0x02,

        /// <summary>
        /// allowed source type: AVCHD
        /// </summary>
        AVCHD = 0x04,

        /// <summary>
        /// allowed source type: Audio CD
        /// </summary>
        AudioCD = 0x08,

        /// <summary>
        /// allowed source type: Video file
        /// </summary>
        VideoFile = 0x10,

        /// <summary>
        /// allowed source type: Audio file
        /// </summary>
        AudioFile = 0x20,

		/// <summary>
		/// source type BD_AVCHD
		/// </summary>
		BD_AVCHD = BD | AVCHD,

		/// <summary>
		/// Any Source type
		/// </summary>
		Any = 0x3F,
		BDPlaylist = 0x40,
    };

    /// <summary>
    /// Media source.
    /// </summary>
    public interface IMediaSource : IMediaItem, IDisposable
    {
        /// <summary>
        /// The source type of the media source
        /// </summary>
        MediaSourceType SourceType { get; }
        
        /// <summary>
        /// Source uri.
        /// </summary>
        Uri Uri { get; }

        /// <summary>
        /// Thumbnail.
        /// </summary>
        Bitmap Thumbnail { get; }

        /// <summary>
        /// Is audio only
        /// </summary>
        bool IsAudioOnly { get; set; }

		/// <summary>
		/// Update estimated size
		/// </summary>
		void UpdateEstimatedSize();

        /// <summary>
        /// Set encoder profile
        /// </summary>
        void SetEncoderProfile(IEncoderContainer encoderContainer);

        /// <summary>
        /// Returns a list of license limitations due to source existing hidden DRM codecs
        /// </summary>
        /// <param name="selectedItemsOnly">If true the check is performed only on currently selected items</param>
        IEnumerable<LicenseLimitationId> GetSourceCodecLimitations(bool selectedItemsOnly);
    }
}
