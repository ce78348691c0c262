/*
 * Lists video encodings; the first members carry display text or a localizable key, and the rest
 * have no description attribute.
 */
using System.ComponentModel;

namespace Ellemex.Recode.CommonContracts.Encoding
{
    public enum VideoEncoding
    {
		[LocalizableDescription("idsUnknown")]
		Unknown = 0,

		[Description("H.263")]
		H_263,

		[Description("AVC/H.264")]
		H_264,

		[Description("MPEG-2")]
		Mpeg2,

		/// <summary>
		/// Shares the MPEG-2 display text with Mpeg2, so the text alone cannot tell the two apart.
		/// </summary>
		[Description("MPEG-2")]
		Mpeg2LibRecode,

		[Description("MPEG-4 SP/ASP")]
		Mpeg4,

		[Description("Theora")]
		Theora,

		[Description("VC-1")]
		VC_1,

		[Description("WMV9")]
		WMV9,
		FDHQMPEG2Video,
		HEVC,
		Mpeg4Asp,
		eAVCAAC_MP3,
		eAVCMP3_Stereo,
		eHEVCAAC_MP3,
		eMPEG2AC3_BD_10Mbps,
		eMPEG4ASPMP3,
		eVP8AAC_MP3
    }
}
