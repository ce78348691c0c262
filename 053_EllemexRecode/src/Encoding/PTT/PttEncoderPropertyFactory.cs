/*
 * Builds typed encoder properties for fixed transcoder property names. Each one maps the
 * transcoder's raw string or long values to an enum or bool through a PropertyConverter. Every
 * Create method builds a fresh converter, stores it in its static field and passes that same
 * instance to a new PttCustomTypeProperty. Each field therefore holds whichever converter was
 * created last. CreateBitrateModeProperty takes the property name from its caller, so one table
 * can serve several container properties; the other methods use a fixed name.
 */
using Ellemex.Framework.Toolkit;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts.Encoding;
 
namespace Ellemex.Recode.Encoding.PTT
{

    public static class PttEncoderPropertyFactory
    {
        /// <summary>
        /// Each field is null until its Create method has run once, and it is replaced on every
        /// later call. Any code that reads a field directly sees the converter from the most recent
        /// call.
        /// </summary>
        internal static PropertyConverter<long, AudioChannel> PttAudioChannelsConverter;
        internal static PropertyConverter<string, ResizingMethod> PttResizingMethodConverter;
        internal static PropertyConverter<string, FramePlacement> FramePlacementConverter;
        internal static PropertyConverter<string, bool> PassthroughConverter;
        internal static PropertyConverter<string, BitrateMode> BitrateModeConverter;
        internal static PropertyConverter<string, AudioEncoding> AudioEncodingConverter;
        internal static PropertyConverter<long, EncodingPassValues> EncodingPassConverter;
        internal static PropertyConverter<string, HardwareAccelerationMode> HWAModePropertyConverter;
        internal static PropertyConverter<string, Deinterlacing> DeinterlacingMethodProperty;
        internal static PropertyConverter<string, VideoSignalType> SignalTypeMethodProperty;


        /// <summary>
        /// A channel count missing from the table, such as 4, falls to the fallback pair and reads
        /// as AudioChannel.Unknown.
        /// </summary>
        public static IEncoderProperty<AudioChannel> CreateAudioChannelsProperty(INMProfilePropertyContainer container)
        {
            // The first constructor arguments are the fallback pair, -1 for AudioChannel.Unknown. The
            // transcoder keys are channel counts, so 6 maps to the separate 5.1 layout.
            PttAudioChannelsConverter = new PropertyConverter<long, AudioChannel>(-1, AudioChannel.Unknown)
            {
                { 0, AudioChannel.KeepOriginal },
                { 1, AudioChannel.Channel_Mono },
                { 2, AudioChannel.Channel_Stereo },
                { 6, AudioChannel.Channel_5_1 },
            };

            return new PttCustomTypeProperty<long, AudioChannel>(container, "NMT.AudioProperty.Channels", PttAudioChannelsConverter);
        }

        public static IEncoderProperty<ResizingMethod> CreateResizingMethodProperty(INMProfilePropertyContainer container)
        {
            // The empty string pairs with ResizingMethod.Unknown as the fallback. The keys are the
            // transcoder's own value names and must match them exactly.
            PttResizingMethodConverter = new PropertyConverter<string, ResizingMethod>("", ResizingMethod.Unknown)
            {
                {"Resizing.Bilinear", ResizingMethod.Bilinear},
                {"Resizing.Bicubic", ResizingMethod.Bicubic},
                {"Resizing.Lanczos", ResizingMethod.Lanczos},

                {"Resizing.SimpleBilinear", ResizingMethod.SimpleBilinear},
                {"Resizing.SimpleBicubic", ResizingMethod.SimpleBicubic},
                {"Resizing.SimpleLanczos", ResizingMethod.SimpleLanczos},

                {"Resizing.SuperResolution", ResizingMethod.Superresolution},
            };

            return new PttCustomTypeProperty<string, ResizingMethod>(container, "NMT.VideoProperty.Resizing", PttResizingMethodConverter);
        }

        public static IEncoderProperty<FramePlacement> CreateFramePlacementProperty(INMProfilePropertyContainer container)
        {
            // Only three placements are listed. Any other placement string from the transcoder
            // falls to the fallback pair, with the empty string as its key.
            FramePlacementConverter = new PropertyConverter<string, FramePlacement>("", FramePlacement.Unknown)
			{
				{"FramePlacement.Letterbox", FramePlacement.Letterbox},
				{"FramePlacement.PanAndScan", FramePlacement.PanAndScan},
				{"FramePlacement.Stretch", FramePlacement.Stretch}
			};

            return new PttCustomTypeProperty<string, FramePlacement>(container, "NMT.VideoProperty.FramePlacement", FramePlacementConverter);
        }

        public static IEncoderProperty<bool> CreatePassthroughProperty(INMProfilePropertyContainer container)
        {
            // The fallback value is false, the same as the PassThrough.Disabled entry. An
            // unrecognised string and an explicit Disabled therefore both read as false and can't
            // be told apart.
            PassthroughConverter = new PropertyConverter<string, bool>("", false)
            {
                { "PassThrough.Enabled", true },
                { "PassThrough.Disabled", false }
            };

            return new PttCustomTypeProperty<string, bool>(container, "NMT.AudioProperty.PassThrough", PassthroughConverter);
        }

        /// <summary>
        /// This is the only factory that takes the property name as a parameter, so the same
        /// ABR/CBR/VBR table applies to whichever container property the caller names.
        /// </summary>
        public static IEncoderProperty<BitrateMode> CreateBitrateModeProperty(INMProfilePropertyContainer container, string propertyName)
        {
        	BitrateModeConverter = new PropertyConverter<string, BitrateMode>("", BitrateMode.Unknown)
			{
				{ "BitrateMode.Average", BitrateMode.ABR },
				{ "BitrateMode.Constant", BitrateMode.CBR },
				{ "BitrateMode.Variable", BitrateMode.VBR }
			};

            return new PttCustomTypeProperty<string, BitrateMode>(container, propertyName, BitrateModeConverter);
        }

        static public IEncoderProperty<AudioEncoding> CreateAudioEncodingProperty(INMProfilePropertyContainer container)
        {
            // Lookups use the exact string, so Encoding.Audio.Aac and longer names such as
            // Encoding.Audio.Aac.LowComplexity are separate entries, not prefixes of one another.
            // Encoding.Audio.Mp3 and Encoding.Audio.Mp3.Pro work the same way.
            AudioEncodingConverter = new PropertyConverter<string, AudioEncoding>("", AudioEncoding.Unknown)
            {
                {"Encoding.Audio.Mp3", AudioEncoding.Mp3},
                {"Encoding.Audio.Dts", AudioEncoding.DTS},
                {"Encoding.Audio.Mp3.Pro", AudioEncoding.Mp3Pro},
                {"Encoding.Audio.Aac", AudioEncoding.Aac},
                {"Encoding.Audio.Aac.LowComplexity", AudioEncoding.LCAac},
                {"Encoding.Audio.Aac.HighDefinition", AudioEncoding.HDAac},
                {"Encoding.Audio.Aac.HighEfficiency", AudioEncoding.HEAac},
                {"Encoding.Audio.Aac.ParametricStereo", AudioEncoding.AacParametricStereo},
                {"Encoding.Audio.Ac3", AudioEncoding.Ac3},
                {"Encoding.Audio.Lpcm", AudioEncoding.Lpcm},
                {"Encoding.Audio.Mpeg2", AudioEncoding.Mp2}
            };

            return new PttCustomTypeProperty<string, AudioEncoding>(container, "NMT.AudioProperty.Encoding", AudioEncodingConverter);
        }

        public static IEncoderProperty<EncodingPassValues> CreateEncodingPassProperty(INMProfilePropertyContainer container)
        {
        	// The fallback key here is 1, the same long as the OnePassEncoding entry, unlike the
        	// -1 used for audio channels. A pass count other than 1 or 2 gets the Unknown
        	// fallback.
        	EncodingPassConverter = new PropertyConverter<long, EncodingPassValues>(1, EncodingPassValues.Unknown)
			{
				{ 1, EncodingPassValues.OnePassEncoding },
				{ 2, EncodingPassValues.TwoPassEncoding }
			};

            return new PttCustomTypeProperty<long, EncodingPassValues>(container, "NMT.GeneralProperty.EncodingPass", EncodingPassConverter);
        }

        static public IEncoderProperty<HardwareAccelerationMode> CreateHWAModeProperty(INMProfilePropertyContainer container)
        {
            // The fallback value is HardwareAccelerationMode.None, the same as the explicit
            // HardwareAcceleration.None entry. An unrecognised mode string therefore reads as no
            // acceleration, because the enum has no Unknown entry in this table.
            HWAModePropertyConverter = new PropertyConverter<string, HardwareAccelerationMode>("", HardwareAccelerationMode.None)
            {
                {"HardwareAcceleration.None", HardwareAccelerationMode.None},
                {"HardwareAcceleration.NVidiaCuda", HardwareAccelerationMode.Nvidia},
                {"HardwareAcceleration.IntelMsdk", HardwareAccelerationMode.Intel},
                {"HardwareAcceleration.AtiStream", HardwareAccelerationMode.ATI}
            };

            return new PttCustomTypeProperty<string, HardwareAccelerationMode>(container, "NMT.GeneralProperty.HardwareAcceleration", HWAModePropertyConverter);
        }

        static public IEncoderProperty<Deinterlacing> CreateDeinterlacingMethodProperty(INMProfilePropertyContainer container)
        {
            // The fallback is Deinterlacing.None and the table has no explicit None key. A method
            // string that isn't listed reads as None.
            DeinterlacingMethodProperty = new PropertyConverter<string, Deinterlacing>("", Deinterlacing.None)
                                             {
                                                 {"Deinterlacing.Weave", Deinterlacing.Weave},
                                                 {"Deinterlacing.Blend", Deinterlacing.Blend},
                                                 {"Deinterlacing.Interpolate", Deinterlacing.Interpolate},
                                                 {"Deinterlacing.InterpolateAdaptive", Deinterlacing.InterpolateAdaptive},
                                                 {"Deinterlacing.MotionAdaptive", Deinterlacing.MotionAdaptive}
                                             };

            return new PttCustomTypeProperty<string, Deinterlacing>(container, "NMT.VideoProperty.Deinterlacing", DeinterlacingMethodProperty);
        }


        static public IEncoderProperty<VideoSignalType> CreateSignalTypeProperty(INMProfilePropertyContainer container)
        {
            // The keys must match the transcoder's spelling exactly. SignalType.PassThrough, with
            // a capital T, maps to VideoSignalType.Passthrough.
            SignalTypeMethodProperty = new PropertyConverter<string, VideoSignalType>("", VideoSignalType.Unknown)
                                          {
                                              {"SignalType.Progressive", VideoSignalType.Progressive},
                                              {"SignalType.PassThrough", VideoSignalType.Passthrough},
                                              {"SignalType.BottomFieldFirst", VideoSignalType.BottomFieldFirst},
                                              {"SignalType.TopFieldFirst", VideoSignalType.TopFieldFirst}
                                          };

            return new PttCustomTypeProperty<string, VideoSignalType>(container, "NMT.VideoProperty.SignalType", SignalTypeMethodProperty);           
        }
    }

}
