/*
 * Exposes a video encoder's settings as IEncoderProperty objects bound to the PTT profile held by
 * a PttEncoder. The constructor wraps that profile once. Each getter then builds a new property
 * object over the wrapper's video or general container on every access, so values live in the
 * profile and nothing is cached here. Encoding picks an ND profile identifier from the base
 * profile's container format and hands it to the codec property, and AspectRatio pairs the video
 * container with that codec property. InterlacedEnc returns a fixed fake property instead.
 */
#region Using Directives

using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Properties;

#endregion

namespace Ellemex.Recode.Encoding.PTT
{
    internal class PttVideoEncoder : IVideoEncoder
    {
        #region Members

        /// <summary>
        /// Gives access to the profile's video and general property containers; it is built once
        /// from the encoder's profile.
        /// </summary>
        private readonly PttProfilePropertyWrapper _propertyWrapper;
        private readonly PttEncoder _encoder;

        #endregion


        #region Properties

        public IEncoderProperty<VideoSignalType> SignalType
        {
            get
            {
                // Built by the factory over the video container, like the other enum-typed
                // properties below.
                return PttEncoderPropertyFactory.CreateSignalTypeProperty(_propertyWrapper.VideoPropertyContainer);
            }
        }

        public bool SupportsHardwareAcceleration
        {
            // Decided from the base profile rather than from the transcoder profile.
            get { return NDGuids.IsHWASupported(_encoder.BaseProfile); }
        }
       
        public virtual IEncoderProperty<int> Width
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.Width"); }
        }

        public virtual IEncoderProperty<int> Height
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.Height"); }
        }

        public virtual IEncoderProperty<double> Framerate
        {
            get { return new PttDoubleProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.FrameRate"); }
        }

        public IEncoderProperty<double> Quality
        {
            get { return new PttDoubleProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.EncodingQuality"); }
        }

        public IEncoderProperty<Deinterlacing> Deinterlacing
        {
            get { return PttEncoderPropertyFactory.CreateDeinterlacingMethodProperty(_propertyWrapper.VideoPropertyContainer); }
        }
        
        public IEncoderProperty<AspectSelection> AspectRatio
        {
            // Uses the virtual Encoding, so a subclass that overrides Encoding also changes which
            // codec drives the aspect ratio. Constructing the aspect property assigns SquarePixels
            // through its setter, so each read of AspectRatio attempts to write square-pixel
            // settings into the video container.
            get { return new PttAspectProperty(_propertyWrapper.VideoPropertyContainer, this.Encoding); }
        }

        public IEncoderProperty<EncodingPassValues> EncodingPass
        {
            // The pass count is a general profile setting, so this property uses the general
            // container rather than the video one.
            get { return PttEncoderPropertyFactory.CreateEncodingPassProperty(_propertyWrapper.GeneralPropertyContainer); }
        }

        public IEncoderProperty<ResizingMethod> ResizingMethod
        {
            get { return PttEncoderPropertyFactory.CreateResizingMethodProperty(_propertyWrapper.VideoPropertyContainer); }
        }

        public virtual IEncoderProperty<VideoEncoding> Encoding
        {
            get
            {
                string ndProfile = "";

                // Container formats not listed here leave ndProfile at its initial value.
                switch (_encoder.BaseProfile.ContainerID.ID)
                {
                    case ContainerFormats.Mp4:
                        ndProfile = NDGuids.CLSID_EllemexDigital_Profile_MPEG4_3GPP;
                        break;
                    case ContainerFormats.Avi:
                        ndProfile = NDGuids.CLSID_EllemexDigital_Profile_AVI_Generic;
                        break;
                    case ContainerFormats.Mkv:
                        // The Mkv and M4V identifiers depend on the base profile, and M4V also on
                        // its video format, so they are looked up rather than fixed.
                        ndProfile = NDGuids.GetMkvGUID(_encoder.BaseProfile);
                        break;
                    case ContainerFormats.M4V:
                        ndProfile = NDGuids.GetMp4GUID(_encoder.BaseProfile.VideoFormatID.ID, _encoder.BaseProfile);
                        break;
                    case ContainerFormats.Flv:
                        ndProfile = NDGuids.CLSID_EllemexDigital_Profile_FLV;
                        break;
                }

                // M4V uses the Mp4-specific property, which also receives the encoder; every other
                // format uses the generic property.
                var encoding = _encoder.BaseProfile.ContainerID.ID == ContainerFormats.M4V
                    ? new PttMp4VideoEncodingProperty(_propertyWrapper, _encoder)
                    : new PttEncoderVideoEncodingProperty(_propertyWrapper);

                // The property object is new on each access, so the identifier is assigned again
                // every time Encoding is read.
                encoding.NDProfileGUID = ndProfile;
                return encoding;
            }
        }

        public IEncoderProperty<int> Bitrate
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.Bitrate"); }
        }

        public IEncoderProperty<BitrateMode> BitrateMode
        {
            get { return PttEncoderPropertyFactory.CreateBitrateModeProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.BitrateMode"); }
        }

        public IEncoderProperty<bool> SquarePixelsOnly
        {
            get { return new PttBoolProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.SquarePixel"); }
        }

        public int MaxSubtitleStreamsSupported
        {
            // Read directly from the transcoder profile as a plain number, not wrapped as a
            // property.
            get { return _encoder.Profile.SupportedSubpictureStreamCount; }
        }

        public IEncoderProperty<int> MaxReferenceFrames
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.MaxReferenceFrames"); }
        }

        public IEncoderProperty<int> MaxKeyframeInterval
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.MaxGopSize"); }
        }

        public IEncoderProperty<int> UMotionVectors
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.UnrestrictedMotionVectors"); }
        }

        public IEncoderProperty<int> Deblocking
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.Deblocking"); }
        }

        public IEncoderProperty<int> DeblockingStrength
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.DeblockingStrength"); }
        }

        public IEncoderProperty<int> FourMotionVectorsPM
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.4MotionVectors"); }
        }

        public IEncoderProperty<int> BidirectPrediction
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.BiPrediction"); }
        }

        public IEncoderProperty<int> MaxConsBFrames
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.MaxConsecutiveBFrames"); }
        }

        public IEncoderProperty<int> Cabac
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.Cabac"); }
        }

        public IEncoderProperty<int> WPrediction
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.WeightedPrediction"); }
        }

        public IEncoderProperty<int> InterlacedEnc
        {
            // Fixed at 0 through a fake property and not tied to any container key.
            get { return new PttEncodingPropertyFake<int>(0); }
        }

        public IEncoderProperty<int> QuaterPixelPrecision
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.QuarterPixel"); }
        }

        public IEncoderProperty<int> GMotionCompensation
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.GlobalMotionCompensation"); }
        }

        public IEncoderProperty<int> Transform8x8
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.8x8Transformation"); }
        }

        public IEncoderProperty<int> PictureLevel
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.PsychoVisualPicture"); }
        }

        public IEncoderProperty<int> MacroblockLevel
        {
            get { return new PttIntProperty(_propertyWrapper.VideoPropertyContainer, "NMT.VideoProperty.PsychoVisualMacroBlock"); }
        }

        #endregion

        #region Constructor
        public PttVideoEncoder(PttEncoder encoder)
        {
            // The profile is read once here, and every property getter above works on this
            // wrapper.
            _propertyWrapper = new PttProfilePropertyWrapper(encoder.Profile);
            _encoder = encoder;
        }
        #endregion
    }
}
