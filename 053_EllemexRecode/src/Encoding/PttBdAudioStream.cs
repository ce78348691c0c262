/*
 * Describes one audio stream of a PttBd item tree, filled from the configurator's metadata
 * dictionary when the stream is constructed. Codec strings are turned into AudioEncoding through a
 * static lookup table. A display name is built from language, format and channel count.
 * AudioAttributes carries the profile settings chosen for this stream.
 */
using System;
using System.Text;
using NMCoFoundationLib;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding.PTT;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Helper.JobProcessing;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Encoding
{
    internal class PttBdAudioStream : PttBdItem, IAudioStreamWithProfile 
    {
        #region Construction

        /// <summary>
        /// AudioAttributes is set before the metadata check, so it is non-null even when the
        /// configurator returns no metadata. In that case the other properties keep their defaults:
        /// zeros and a null Language.
        /// </summary>
        public PttBdAudioStream(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous, int internalIndex)
            : base(_configurator, parent, previous, internalIndex)
        {
            //Initialize the AudioAttributes property here
            AudioAttributes = new ProfileAudioAttributes();

            INMCFConstStringVariantDictionary metaInfo = _configurator.GetItemMetaInformation();
            if (metaInfo != null)
            {
                // Bit rate is read through MetadataHelper from PttConfigurator, while the other
                // values come straight from metaInfo; Convert.ToInt32 yields 0 for a null value.
                BitRate = MetadataHelper.GetMetaInfoIntValue(PttConfigurator, "BdItem.MetaData.Audio.BitRate");
                SampleRate = Convert.ToInt32(metaInfo.GetValue("BdItem.MetaData.Audio.SampleRate"));
                Channels = Convert.ToInt32(metaInfo.GetValue("BdItem.MetaData.Audio.Channels"));
                Language = metaInfo.GetValue("BdItem.MetaData.Audio.Language") as string;
                Format = _converterEncoding.Convert(metaInfo.GetValue("BdItem.MetaData.Audio.Codec") as string);
                        
                // The channel count is cast to AudioChannel only to get its localized description
                // for the name.
                AudioChannel audioChannel = (AudioChannel) Channels;

                // For example, Language "English" and Format Ac3 give "English Ac3 " followed by
                // the channel description. A null Language just contributes an empty string.
                Name = Language + " " + Format + " " + audioChannel.GetLocalizedDescription();
                TwoLetterLC = metaInfo.GetValue("BdItem.MetaData.Audio.ISO639Alpha2") as string;
            }
        }

        #endregion Construction

        #region Public Members
        public int BitRate { get; protected set; }
        public int Channels { get; protected set; }
        public int SampleRate { get; protected set; }
        public AudioEncoding Format { get; protected set; }
        public AudioExtension Extension { get { return AudioExtension.Unknown; } }
        public string Language { get; protected set; }
        public string TwoLetterLC { get; protected set; }

        #endregion Public Members

        #region string to type converters

        /// <summary>
        /// DTS and DTSHD codec keys both map to AudioEncoding.DTS; AudioEncoding.Unknown is what
        /// the converter is constructed with.
        /// </summary>
        private static PttStringToTypeConverter<AudioEncoding> _converterEncoding = new PttStringToTypeConverter<AudioEncoding>(AudioEncoding.Unknown)
        {
            {"BdItem.MetaData.Audio.Codec.AC3", AudioEncoding.Ac3},
            {"BdItem.MetaData.Audio.Codec.DTS", AudioEncoding.DTS},
            {"BdItem.MetaData.Audio.Codec.DTSHD", AudioEncoding.DTS},
            {"BdItem.MetaData.Audio.Codec.LPCM", AudioEncoding.Lpcm}
        };

        #endregion

        #region IAudioStreamWithProfile Members

        public ProfileAudioAttributes AudioAttributes
        {
            get;
            set;
        }

        #endregion
    }
}
