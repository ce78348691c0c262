using System;

namespace Ellemex.Recode.CommonContracts.Encoding
{
	#region Possible Enum values

	#region AudioBitRate

	/// <summary>
	/// Audio bitrate
	/// </summary>
	public enum AudioBitRate
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown			= -1,

		/// <summary>
		/// KeepOriginal
		/// </summary>
		[LocalizableDescription("idsKeepOriginal")]
		KeepOriginal	= 0,

		/// <summary>
		/// Custom
		/// </summary>
		[LocalizableDescription("idsCustom")]
		Custom			= 1,

		/// <summary>
		/// Bitrate 16000.
		/// </summary>
		[System.ComponentModel.Description("16")]
		BitRate_16000	= 16000,

		/// <summary>
		/// Bitrate 80000.
		/// </summary>
		[System.ComponentModel.Description("80")]
		BitRate_80000	= 80000,

		/// <summary>
		/// Bitrate 96000.
		/// </summary>
		[System.ComponentModel.Description("96")]
		BitRate_96000	= 96000,

		/// <summary>
		/// Bitrate 112000.
		/// </summary>
		[System.ComponentModel.Description("112")]
		BitRate_112000	= 112000,

		/// <summary>
		/// Bitrate 128000.
		/// </summary>
		[System.ComponentModel.Description("128")]
		BitRate_128000	= 128000,

		/// <summary>
		/// Bitrate 160000.
		/// </summary>
		[System.ComponentModel.Description("160")]
		BitRate_160000	= 160000,
        
		/// <summary>
		/// Bitrate 192000.
		/// </summary>
		[System.ComponentModel.Description("192")]
		BitRate_192000	= 192000,

		/// <summary>
		/// Bitrate 224000.
		/// </summary>
		[System.ComponentModel.Description("224")]
		BitRate_224000	= 224000,

		/// <summary>
		/// Bitrate 256000.
		/// </summary>
		[System.ComponentModel.Description("256")]
		BitRate_256000	= 256000,

		/// <summary>
		/// Bitrate 320000.
		/// </summary>
		[System.ComponentModel.Description("320")]
		BitRate_320000	= 320000,

		/// <summary>
		/// Bitrate 448000.
		/// </summary>
		[System.ComponentModel.Description("448")]
		BitRate_448000	= 448000
		
	}
	#endregion

	#region AudioChannel

	/// <summary>
	/// Audio channel
	/// </summary>
	public enum AudioChannel
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown		= -1,

		/// <summary>
		/// Keep Original
		/// </summary>
		[LocalizableDescription("idsKeepOriginal")]
		KeepOriginal	= 0,

		/// <summary>
		/// Eight
		/// </summary>
		[System.ComponentModel.Description("8")]
		Channel_8		= 8,

		/// <summary>
		/// 5.1
		/// </summary>
		[LocalizableDescription("idsFiveDotOne")]
		Channel_5_1		= 6,

		/// <summary>
		/// 2.0
		/// </summary>
		[LocalizableDescription("idsStereo")]
		Channel_Stereo	= 2,

		/// <summary>
		/// 1.0
		/// </summary>
		[LocalizableDescription("idsMono")]
		Channel_Mono	= 1
	}
	#endregion

	#region AudioEncoding

	/// <summary>
	/// Audio encoding
	/// </summary>
	public enum AudioEncoding
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown		= 0,

		/// <summary>
		/// SelectedAudio
		/// </summary>
		[LocalizableDescription("idsSelectedaudio")]
		SelectedAudio		= 1,

		/// <summary>
		/// DTS
		/// </summary>
		[LocalizableDescription("idsDTSpass")]
		DTS		= 2,

		/// <summary>
		/// AC-3
		/// </summary>
		[LocalizableDescription("idsAC3pass")]
		Ac3		= 3,

		/// <summary>
		/// MPEG-1 Audio Layer II
		/// </summary>
		[System.ComponentModel.Description("MPEG-1 Audio Layer II")]
		Mp2		= 4,

		/// <summary>
		/// MP3
		/// </summary>
		[System.ComponentModel.Description("MP3")]
		Mp3		= 5,

		/// <summary>
		/// MP3Pro
		/// </summary>
		[System.ComponentModel.Description("MP3Pro")]
		Mp3Pro	= 6,

		/// <summary>
		/// MP3HD
		/// </summary>
		[System.ComponentModel.Description("MP3HD")]
		Mp3HD	= 7,

		/// <summary>
		/// AAC
		/// </summary>
		[System.ComponentModel.Description("AAC")]
		Aac		= 8,

		/// <summary>
		/// HD-AAC
		/// </summary>
		[System.ComponentModel.Description("HD-AAC")]
		HDAac  	= 9,

		/// <summary>
		/// HE-AAC
		/// </summary>
		[System.ComponentModel.Description("HE-AAC")]
		HEAac   = 10,

		/// <summary>
		/// LC-AAC
		/// </summary>
		[System.ComponentModel.Description("LC-AAC")]
		LCAac   = 11,
		
		/// <summary>
		/// AAC parametric stereo
		/// </summary>
		[LocalizableDescription("idsAacParametricStereo")]
		AacParametricStereo = 12,

		/// <summary>
		/// AIFF
		/// </summary>
		[System.ComponentModel.Description("AIFF")]
		Aiff	= 13,

		/// <summary>
		/// AMR-NB or AMR-WB
		/// </summary>
		/// Adaptive Multi Rate-Narrow Band
		[System.ComponentModel.Description("AMR")]
		Amr		= 14,

		/// <summary>
		/// APE
		/// </summary>
		[System.ComponentModel.Description("Monkey's Audio")]
		Ape		= 15,

		/// <summary>
		/// LPCM
		/// </summary>
		[System.ComponentModel.Description("LPCM")]
		Lpcm    = 16,

		/// <summary>
		/// FLAC
		/// </summary>
		[System.ComponentModel.Description("FLAC")]
		Flac	= 17,

		/// <summary>
		/// Vorbis
		/// </summary>
		[System.ComponentModel.Description("Ogg Vorbis")]
		Vorbis	= 18,

		/// <summary>
		/// WMA
		/// </summary>
		[System.ComponentModel.Description("WMA")]
		Wma		= 19,

		/// <summary>
		/// WAV
		/// </summary>
		[System.ComponentModel.Description("WAVE")]
		Wave   = 20,
		AACLowComplexity128 = 21,
		HaagenAAC = 22,
		HaagenAAC_v2 = 23,
		mpeg4_aac_v1 = 24,
		AAC_Plus_v2 = 25,
		DV = 26,
		SLS = 27
	}
	#endregion

	#region AudioSamplingRate

	/// <summary>
	/// Sampling rate
	/// </summary>
	public enum AudioSamplingRate
	{
		/// <summary>
		/// Unknonw
		/// </summary>
		[LocalizableDescription("idsUnknown")] 
		Unknown = -1,

		/// <summary>
		/// Keep Original
		/// </summary>
		[LocalizableDescription("idsKeepOriginal")] 
		KeepOriginal = 0,

		/// <summary>
		/// 44.1 kHz
		/// </summary>
		[System.ComponentModel.Description("44.1")]
		SamplingRate_44100 = 44100,

		/// <summary>
		/// 48 kHz 
		/// </summary>
		[System.ComponentModel.Description("48.0")]
		SamplingRate_48000 = 48000
	}
	#endregion

	#region BitrateMode

	/// <summary>
	/// Bitrate mode 
	/// </summary>
	public enum BitrateMode
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown			= 0,

		/// <summary>
		/// Average Bitrate
		/// </summary>
		[LocalizableDescription("idsABR")]
		ABR				= 1,

		/// <summary>
		/// Constant Bitrate
		/// </summary>
		[LocalizableDescription("idsCBR")]
		CBR				= 2,

		/// <summary>
		/// Variable Bitrate
		/// </summary>
		[LocalizableDescription("idsVBR")]
		VBR				= 3,

		/// <summary>
		/// Quality based
		/// </summary>
		[LocalizableDescription("idsQualityBased")]
		QualityBased	= 4
	}
	#endregion

	#region Deinterlacing

	/// <summary>
	/// Deinterlacing
	/// </summary>
	public enum Deinterlacing
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown				= 0,
		
		/// <summary>
		/// None
		/// </summary>
		[LocalizableDescription("idsNoneMode")]
		None				= 1,

		/// <summary>
		/// Weave
		/// </summary>
		[LocalizableDescription("idsWeave")]
		Weave				= 2,

		/// <summary>
		/// Blend
		/// </summary>
		[LocalizableDescription("idsBlend")]
		Blend				= 3,

		/// <summary>
		/// Interpolate
		/// </summary>
		[LocalizableDescription("idsInterpolate")]
		Interpolate			= 4,

		/// <summary>
		/// Interpolate Adaptive
		/// </summary>
		[LocalizableDescription("idsInterpolateAdaptive")]
		InterpolateAdaptive			= 5,

		/// <summary>
		/// Motion Adaptive
		/// </summary>
		[LocalizableDescription("idsMotionAdaptive")]
		MotionAdaptive		= 6,

		/// <summary>
		/// Automatic
		/// </summary>
		[LocalizableDescription("idsAutomatic")]
		Automatic			= 7
	}
	#endregion

	#region EncodingPassValues

	/// <summary>
	/// Encoding pass
	/// </summary>
	public enum EncodingPassValues
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown				= 0,

		/// <summary>
		/// One pass encoding (High Speed)
		/// </summary>
		[LocalizableDescription("idsEncodingPassFast")]
		OnePassEncoding		= 1,

		/// <summary>
		/// Two pass encoding (High Quality)
		/// </summary>
		[LocalizableDescription("idsEncodingPassHigh")]
		TwoPassEncoding		= 2
	}
	#endregion

	#region OutputFitToTargetSize

	/// <summary>
	/// Fit To Size
	/// </summary>
	public enum OutputFitToTargetSize
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown	= -1,

		/// <summary>
		/// Custom size
		/// </summary>
		Custom	= 0,

		/// <summary>
		/// DVD 5
		/// </summary>
		[System.ComponentModel.Description("4403 (DVD 5)")]
		DVD5	= 4403,

		/// <summary>
		/// DVD 9
		/// </summary>
		[System.ComponentModel.Description("8089 (DVD 9)")]
		DVD9	= 8089
	}
	#endregion

	#region OutputResizingCriteria

	/// <summary>
	/// Resizing criteria
	/// </summary>
	public enum OutputResizingCriteria
	{
		/// <summary>
		/// Target output
		/// </summary>
		PercentageOfOriginalSize	= 0,

		/// <summary>
		/// Target output size
		/// </summary>
		FixedSize					= 1
	}
	#endregion

	#region RadiusMotionCompensation

	/// <summary>
	/// Radius motion compensation
	/// </summary>
	public enum RadiusMotionCompensation
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown	= -1,

		/// <summary>
		/// 16x16
		/// </summary>
		Size_16x16	= 0,

		/// <summary>
		/// 16x8
		/// </summary>
		Size_16x8	= 1,

		/// <summary>
		/// 8x8
		/// </summary>
		Size_8x8	= 2
	}
	#endregion
	
	#region FramePlacement

	/// <summary>
	/// Frame placement
	/// </summary>
	public enum FramePlacement
	{
		/// <summary>
		/// Unknown
		/// </summary>
		Unknown		= 0,

		/// <summary>
		/// Letterbox
		/// </summary>
		Letterbox	= 1,

		/// <summary>
		/// Stretch
		/// </summary>
		Stretch		= 2,

		/// <summary>
		/// PanAndScan
		/// </summary>
		PanAndScan	= 3,
		Square = 4
	}
	#endregion

	#region FrameRate

	/// <summary>
	/// Frame rate 
	/// </summary>
	public enum FrameRate
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown = -1,

		/// <summary>
		/// Keep Original
		/// </summary>
		[LocalizableDescription("idsKeepOriginal")] 
		KeepOriginal = 0,

		/// <summary>
		/// Custom
		/// </summary>
		[LocalizableDescription("idsCustom")] 
		Custom = 1,

		/// <summary>
		/// 15 fps
		/// </summary>
		[System.ComponentModel.Description("15.000")]
		FrameRate_15000	= 15000,

		/// <summary>
		/// 23.976 fps
		/// </summary>
		[System.ComponentModel.Description("23.976")]
		FrameRate_23976	= 23976,

		/// <summary>
		/// 24 fps
		/// </summary>
		[System.ComponentModel.Description("24.000")]
		FrameRate_24000	= 24000,

		/// <summary>
		/// 25 fps
		/// </summary>
		[System.ComponentModel.Description("25.000")]
		FrameRate_25000	= 25000,

		/// <summary>
		/// 29.970 fps
		/// </summary>
		[System.ComponentModel.Description("29.970")]
		FrameRate_29970	= 29970,

		/// <summary>
		/// 30 fps
		/// </summary>
		[System.ComponentModel.Description("30.000")]
		FrameRate_30000	= 30000,

		/// <summary>
		/// 50 fps 
		/// </summary>
		[System.ComponentModel.Description("50.000")]
		FrameRate_50000	= 50000,

		/// <summary>
		/// 60 fps
		/// </summary>
		[System.ComponentModel.Description("60.000")]
		FrameRate_60000	= 60000
	}
	#endregion

	// ResizingMethod and VideoSignalType are built from their own files (ResizingMethod.cs,
	// VideoSignalType.cs), whose members the callers use; these older copies stay out.
#if false
	#region ResizingMethod

	/// <summary>
	/// Resizing method
	/// </summary>
	public enum ResizingMethod
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown		= 0,

		/// <summary>
		/// Nearest Neighbour 
		/// </summary>
		[LocalizableDescription("idsNearesNeighbor")]
		Nearest		= 1,

		/// <summary>
		/// Bilinear (2x2 taps)
		/// </summary>
		[LocalizableDescription("idsBilinear2x2")]
		Bilenear	= 2,


		/// <summary>
		/// Linear Interpolation (3x3 taps)
		/// </summary>
		[LocalizableDescription("idsLinearInterpolation")]
		Bilinear	= 3,

		/// <summary>
		/// Bicubic (4x4 taps) 
		/// </summary>
		[LocalizableDescription("idsBicubic4x4")]
		Bicubic		= 4
	}
	#endregion

	#region VideoSignalType

	/// <summary>
	/// Video signal type
	/// </summary>
	public enum VideoSignalType
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown			= 0,

		/// <summary>
		/// PAL 4:3
		/// </summary>
		[System.ComponentModel.Description("PAL 4:3")]
		PAL_4x3				= 1,

		/// <summary>
		/// PAL 16:9
		/// </summary>
		[System.ComponentModel.Description("PAL 16:9")]
		PAL_16x9			= 2,

		/// <summary>
		/// NTSC 4:3
		/// </summary>
		[System.ComponentModel.Description("NTSC 4:3")]
		NTSC_4x3			= 4,

		/// <summary>
		/// NTSC 16:9
		/// </summary>
		[System.ComponentModel.Description("NTSC 16:9")]
		NTSC_16x9     		= 8,

		/// <summary>
		/// HD 720p
		/// </summary>
		[System.ComponentModel.Description("HD 720p")]
		HD_720p				= 16,

		/// <summary>
		/// HD 1080i
		/// </summary>
		[System.ComponentModel.Description("HD 1080i")]
		HD_1080i			= 32,

		/// <summary>
		/// HD 1080p
		/// </summary>
		[System.ComponentModel.Description("HD 1080p")]
		HD_1080p			= 64,

		/// <summary>
		/// HD 2K
		/// </summary>
		[System.ComponentModel.Description("HD 2K")]
		HD_2048			= 128,

		/// <summary>
		/// HD 2K Scope
		/// </summary>
		[System.ComponentModel.Description("HD 2K Scope")]
		HD_2048_Scope		= 256,

		/// <summary>
		/// HD 3K Anamorph
		/// </summary>
		[System.ComponentModel.Description("HD 3K Anamorph")]
		HD_3K_Scope		= 512,

		/// <summary>
		/// HD 4K
		/// </summary>
		[System.ComponentModel.Description("HD 4K")]
		HD_4K				= 1024
	}
	#endregion
#endif

     #region ContainerFormat

     /// <summary>
	/// Video container format 
	/// </summary>
	public enum ContainerFormats
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown	= 0,

		/// <summary>
		/// 3GPP Audio+Video
		/// </summary>
		[System.ComponentModel.Description("3GP")]
		ThreeGP	= 1,

		/// <summary>
		/// AVI Audio+Video
		/// </summary>
		[System.ComponentModel.Description("AVI")]
		Avi	= 2,

		/// <summary>
		/// Matroska Video 
		/// </summary>
		[System.ComponentModel.Description("MKV")]
		Mkv	= 3,

		/// <summary>
		/// Flash Video
		/// </summary>
		[System.ComponentModel.Description("FLV")]
		Flv	= 4,
		
		/// <summary>
		/// MPEG-4 Audio only
		/// </summary>
		[System.ComponentModel.Description("M4A")]
		M4A	= 5,

		/// <summary>
		/// MPEG-2 PS
		/// </summary>
		[System.ComponentModel.Description("MPG")]
		Mpg	= 6,

		/// <summary>
		/// MP3 Audio only
		/// </summary>
		[System.ComponentModel.Description("MP3")]
		Mp3	= 7,

		/// <summary>
		/// MPEG-4 Audio + Video
		/// </summary>
		[System.ComponentModel.Description("MP4")]
		Mp4	= 8,

		/// <summary>
		/// OGG Audio + Video or Audio only
		/// </summary>
		[System.ComponentModel.Description("OGG")]
		Ogg	= 9,

		/// <summary>
		/// WMV Audio + Video
		/// </summary>
		[System.ComponentModel.Description("WMV")]
		Wmv	= 10,

		/// <summary>
		/// AIFF Audio only
		/// </summary>
		[System.ComponentModel.Description("AIFF")]
		Aiff = 11,

		/// <summary>
		/// APE Audio only
		/// </summary>
		[System.ComponentModel.Description("Monkey's Audio")]
		Ape	= 12,

		/// <summary>
		/// FLAC Audio only
		/// </summary>
		[System.ComponentModel.Description("FLAC")]
		Flac	= 13,

		/// <summary>
		/// WMA Audio only
		/// </summary>
		[System.ComponentModel.Description("WMA")]
		Wma	= 14,

		/// <summary>
		/// WAV Audio only 
		/// </summary>
		[System.ComponentModel.Description("WAV")]
		Wav   = 15,
		Automatic = 16,
		Dolby_D = 17,
		DV = 18,
		M4V = 19,
		Mpeg_2 = 20
	}

	#endregion

	#region AspectSelection

	/// <summary>
	/// Aspect ratio selection
	/// </summary>
	public enum AspectSelection
	{
		/// <summary>
		/// Unknown
		/// </summary>
		[LocalizableDescription("idsUnknown")]
		Unknown			= 0,

		/// <summary>
		/// Best fit
		/// </summary>
		[LocalizableDescription("idsAR_KeepOriginal")]
		BestFit			= 1,

		/// <summary>
		/// Fit to aspect ratio
		/// </summary>
		[LocalizableDescription("idsAR_FitAspectRatio")]
		LetterBox		= 2,

		/// <summary>
		/// Stretch video
		/// </summary>
		[LocalizableDescription("idsAR_Stretch")]
		Stretch			= 3,
		SquarePixels = 4,
		Squeezed = 5
	}
	#endregion

	#region HardwareAccelerationMode

	/// <summary>
	/// Video hardware acceleration mode
	/// </summary>
	public enum HardwareAccelerationMode
	{
		/// <summary>
		/// None
		/// </summary>
		None = 0,
		
		/// <summary>
		/// Nvidia CUDA
		/// </summary>
		Nvidia,

		/// <summary>
		/// Intel QuickSync
		/// </summary>
		Intel,

        /// <summary>
        /// ATI XVBA
        /// </summary>
        ATI
	}
	#endregion

	#endregion
}
