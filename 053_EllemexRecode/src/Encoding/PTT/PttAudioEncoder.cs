/*
 * Exposes one audio stream's encoder settings from a PTT profile as typed properties, all read
 * through the audio property container chosen by index in the constructor. The numeric getters
 * construct a new wrapper on each read, so no value is cached in this class. The encoding getter
 * is the exception: when the container cannot report a codec, it derives one from the base
 * profile's container format and returns a fixed single-value property instead.
 */
using Ellemex.Recode.CommonContracts.Encoding;
using NMTTranscoderLib;
using System;
using System.Text;

namespace Ellemex.Recode.Encoding.PTT
{
    class PttAudioEncoder : IAudioEncoder
    {
        /// <summary>
        /// Null when the lookup for the index threw; every property getter then passes null on to
        /// its wrapper.
        /// </summary>
        private INMProfilePropertyContainer _audioPropertyContainer;

        /// <summary>
        /// Kept for the encoding fallback, which reads the base profile's audio format and
        /// container IDs.
        /// </summary>
        private PttEncoder _encoder;
        public override string ToString()
        {
            // Goes through the Encoding getter, so the text reflects the container-derived
            // fallback when the codec is not supported.
            return Encoding.ToString();
        }

        public IEncoderProperty<int> Bitrate
        {
            get { return new PttIntProperty(_audioPropertyContainer, "NMT.AudioProperty.Bitrate"); }
        }

        public IEncoderProperty<int> SampleRate
        {
            get { return new PttIntProperty(_audioPropertyContainer, "NMT.AudioProperty.SampleRate"); }
        }

        public IEncoderProperty<int> BitsPerSample
        {
            get { return new PttIntProperty(_audioPropertyContainer, "NMT.AudioProperty.BitsPerSample"); }
        }

        public IEncoderProperty<AudioChannel> Channels
        {
            get { return PttEncoderPropertyFactory.CreateAudioChannelsProperty(_audioPropertyContainer);}
        }

        /// <summary>
        /// For some containers, PTT cannot provide
        /// the audio encoding through the container. Instead,
        /// an encoding matching the container is returned.
        /// </summary>
        public IEncoderProperty<AudioEncoding> Encoding 
        {
            get
            {
                IEncoderProperty<AudioEncoding> result = PttEncoderPropertyFactory.CreateAudioEncodingProperty(_audioPropertyContainer);

                // PTT cannot provide codec info with some
                // containers (AVI, DV). 
                if (!result.IsSupported)
                {
                    // Starts from the base profile's own audio format; AVI and MKV then force
                    // LPCM, MPG and DV are handled below, and any other container keeps this
                    // value.
                    var format = _encoder.BaseProfile.Audio.AudioFormatID.ID;
                    var containerFormat = _encoder.BaseProfile.ContainerID.ID;
                    if (containerFormat == ContainerFormats.Avi ||
                        containerFormat == ContainerFormats.Mkv)
                        format = AudioEncoding.Lpcm;
                    // For MPG, only MP3 is kept as is; any other base format, LPCM for example,
                    // becomes AC3.
                    if (containerFormat == ContainerFormats.Mpg)
                        format = (_encoder.BaseProfile.Audio.AudioFormatID.ID 
                            == AudioEncoding.Mp3) ? AudioEncoding.Mp3 : AudioEncoding.Ac3;
                    if (containerFormat == ContainerFormats.DV)
                        format = AudioEncoding.DV;

                    // Return 'fake' property with only the audio encoding
                    // that corresponds to the container (the rest will not
                    // be supported and will be rendered unavailable in UI)
                    result = new PttEncodingPropertyFake<AudioEncoding>(format);
                }
                return result;
            }
        }
        public IEncoderProperty<double> Quality
        {
            get
            {
                // The quality wrapper receives the current bitrate mode property, itself a fresh
                // wrapper over the same container.
                return new PttAudioQualityProperty(_audioPropertyContainer, BitrateMode);
            }
        }

        public IEncoderProperty<double> Compression
        {
            get { return new PttDoubleProperty(_audioPropertyContainer, "NMT.AudioProperty.CompressionLevel"); }
        }

        public IEncoderProperty<BitrateMode> BitrateMode
        {
            get { return PttEncoderPropertyFactory.CreateBitrateModeProperty(_audioPropertyContainer, "NMT.AudioProperty.BitrateMode"); }
        }

        public IEncoderProperty<bool> Passthrough
        {
            get
            {
                return PttEncoderPropertyFactory.CreatePassthroughProperty(_audioPropertyContainer);
            }
        }

        public PttAudioEncoder(PttEncoder encoder, int index)
        {
            _encoder = encoder;
            _audioPropertyContainer = null;
            // Any exception from the index lookup is caught, so a bad index does not stop the
            // encoder from being built.
            try 
            { 
                _audioPropertyContainer = encoder.Profile.get_AudioPropertyContainer(index); 
            }
            catch (Exception) 
            { 
            }
        }
    }
}
