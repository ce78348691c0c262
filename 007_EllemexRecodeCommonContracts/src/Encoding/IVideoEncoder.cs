using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.CommonContracts.Encoding
{
    /// <summary>
    /// Video encoder.
    /// </summary>
    public interface IVideoEncoder
    {
        /// <summary>
        /// Does encoder supports video hardware acceleration mode.
        /// </summary>
        bool SupportsHardwareAcceleration { get; }

        /// <summary>
        /// Output width.
        /// </summary>
        IEncoderProperty<int> Width { get; }

        /// <summary>
        /// Output height.
        /// </summary>
        IEncoderProperty<int> Height { get; }

        /// <summary>
        /// Frame rate.
        /// </summary>
        IEncoderProperty<double> Framerate { get; }

        /// <summary>
        /// Encoder quality.
        /// </summary>
        IEncoderProperty<double> Quality { get; }

        /// <summary>
        /// Deinterlacing.
        /// </summary>
        IEncoderProperty<Deinterlacing> Deinterlacing { get; }

        /// <summary>
        /// Aspect ratio.
        /// </summary>
        IEncoderProperty<AspectSelection> AspectRatio { get; }

        /// <summary>
        /// Encoding pass.
        /// </summary>
        IEncoderProperty<EncodingPassValues> EncodingPass { get; }

        /// <summary>
        /// Resizing method.
        /// </summary>
        IEncoderProperty<ResizingMethod> ResizingMethod { get;}

        /// <summary>
        /// Encoding.
        /// </summary>
        IEncoderProperty<VideoEncoding> Encoding { get; }

        /// <summary>
        /// Bitrate
        /// </summary>
        IEncoderProperty<int> Bitrate { get; }

        /// <summary>
        /// Bitrate mode.
        /// </summary>
        IEncoderProperty<BitrateMode> BitrateMode { get; }

        /// <summary>
        /// Square pixels only.
        /// </summary>
        IEncoderProperty<bool> SquarePixelsOnly { get;}

        /// <summary>
        /// Signal type.
        /// </summary>
        IEncoderProperty<VideoSignalType> SignalType { get; }
        
        /// <summary>
        /// Max reference frames.
        /// </summary>
        IEncoderProperty<int> MaxReferenceFrames { get; }
        
        /// <summary>
        /// Max keyframe interval.
        /// </summary>
        IEncoderProperty<int> MaxKeyframeInterval { get; }
        
        /// <summary>
        /// 4 MV.
        /// </summary>
        IEncoderProperty<int> UMotionVectors { get; }
        
        /// <summary>
        /// Deblocking.
        /// </summary>
        IEncoderProperty<int> Deblocking { get; }
       
        /// <summary>
        /// Deblocking strength.
        /// </summary>
        IEncoderProperty<int> DeblockingStrength { get; }

        /// <summary>
        /// 4 motion vectors PM.
        /// </summary>
        IEncoderProperty<int> FourMotionVectorsPM { get; }

        /// <summary>
        /// Bidirectional prediction.
        /// </summary>
        IEncoderProperty<int> BidirectPrediction { get; }

        /// <summary>
        /// Max consecutive B frames.
        /// </summary>
        IEncoderProperty<int> MaxConsBFrames { get; }
        
        /// <summary>
        /// Cabac.
        /// </summary>
        IEncoderProperty<int> Cabac { get; }
        
        /// <summary>
        /// WBP
        /// </summary>
        IEncoderProperty<int> WPrediction { get; }

        /// <summary>
        /// Interlaced encoding.
        /// </summary>
        IEncoderProperty<int> InterlacedEnc { get; }

        /// <summary>
        /// Quaterpixel precision.
        /// </summary>
        IEncoderProperty<int> QuaterPixelPrecision { get; }

        /// <summary>
        /// GMotion compensation.
        /// </summary>
        IEncoderProperty<int> GMotionCompensation { get; }
        
        /// <summary>
        /// Transform 8x8.
        /// </summary>
        IEncoderProperty<int> Transform8x8 { get; }
        
        /// <summary>
        /// Picture level.
        /// </summary>
        IEncoderProperty<int> PictureLevel { get; }
        
        /// <summary>
        /// Macroblock level.
        /// </summary>
        IEncoderProperty<int> MacroblockLevel { get; }

        /// <summary>
		/// Max subtitles supported
		/// </summary>
		int MaxSubtitleStreamsSupported { get; }
    }
}
