/*
 * Describes one DVD audio stream by reading metadata keys from its PTT configurator. Bitrate is
 * read once at construction and can then be overwritten, while channels, sample rate, language and
 * codec are read again on every access. Codec and extension come back as key strings, which static
 * lookup tables turn into enums, with Unknown for any string not listed.
 */
using System;
using System.Text;
using NMTTranscoderLib;
using Ellemex.Recode.Helper;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Encoding
{
    class PttDvdAudioStream : PttDvdItem,  IAudioStream, IAudioStreamWithProfile
    {
        public PttDvdAudioStream(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous) : 
            base(_configurator, parent, previous) 
        {
            // Each stream gets its own attributes object, which callers may replace through the
            // setter.
            AudioAttributes = new ProfileAudioAttributes();

            // Captured once here, unlike the other values, and settable afterwards, so it may
            // differ from the metadata later.
            BitRate = PttConfigurator.GetMetaInfoIntValue("DvdItem.MetaData.Audio.BitRate");
        }

        public ProfileAudioAttributes AudioAttributes { get; set; }

        public int BitRate { get; set; }

        #region IAudioStream Members

        public int Channels { 
            get { return PttConfigurator.GetMetaInfoIntValue("DvdItem.MetaData.Audio.Channels"); }
        }
        public int SampleRate { 
            get { return PttConfigurator.GetMetaInfoIntValue("DvdItem.MetaData.Audio.SampleRate"); } 
        }

        /// <summary>
        /// Shared by all instances; the metadata codec value is itself a key string, matched
        /// against these entries.
        /// </summary>
        static PttStringToTypeConverter<AudioEncoding> _converterEncoding = new PttStringToTypeConverter<AudioEncoding>(AudioEncoding.Unknown)
        {
            {"DvdItem.MetaData.Audio.Codec.AC3", AudioEncoding.Ac3},
            {"DvdItem.MetaData.Audio.Codec.DTS",AudioEncoding.DTS},
            {"DvdItem.MetaData.Audio.Codec.LPCM",AudioEncoding.Lpcm},
            {"DvdItem.MetaData.Audio.Codec.MPEG2",AudioEncoding.Mp2},
        };

        /// <summary>
        /// Keys not listed here resolve to AudioExtension.Unknown.
        /// </summary>
        static PttStringToTypeConverter<AudioExtension> _converterExtension = new PttStringToTypeConverter<AudioExtension>(AudioExtension.Unknown)
        {
            {"DvdItem.MetaData.Audio.Extension.Normal",AudioExtension.Normal},
            {"DvdItem.MetaData.Audio.Extension.VisualImpaired",AudioExtension.VisuallyImpaired},
            {"DvdItem.MetaData.Audio.Extension.DirComments1",AudioExtension.DirectorsComment1},
            {"DvdItem.MetaData.Audio.Extension.DirComments2",AudioExtension.DirectorsComment2},
        };

        public AudioEncoding Format
        {
            get 
            {
                string codecDescPath = PttConfigurator.GetMetaInfoStringValue("DvdItem.MetaData.Audio.Codec");
                // An exact-match lookup: any codec string not in the table, including one
                // differing only in case, yields AudioEncoding.Unknown.
                return _converterEncoding.Convert(codecDescPath);
            }
        }

        public AudioExtension Extension
        {
            get
            {
                string extensionPath = PttConfigurator.GetMetaInfoStringValue("DvdItem.MetaData.Audio.Extension"); 
                return _converterExtension.Convert(extensionPath);
            }
        }

        /// <summary>
        /// Language text as the metadata gives it; TwoLetterLC reads a separate two-letter ISO 639
        /// key rather than deriving it from this.
        /// </summary>
        public string Language { get { return PttConfigurator.GetMetaInfoStringValue("DvdItem.MetaData.Audio.Language"); } }
        public string TwoLetterLC { get { return PttConfigurator.GetMetaInfoStringValue("DvdItem.MetaData.Audio.ISO639Alpha2"); } }

        #endregion
    }
}
