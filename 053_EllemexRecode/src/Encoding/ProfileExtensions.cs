using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.CommonContracts;
using System.Collections.Generic;
using Ellemex.Recode.JobManager;
using System.Linq;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.Encoding
{
    /// <summary>
    /// Extensions for <see cref="BaseProfile"/> class.
    /// </summary>
    public static class ProfileExtensions
    {
        #region File
        /// <summary>
        /// Pass-through audio codecs.
        /// </summary>
        public static AudioEncoding[] PassThroughFormats = new[]
        {
            AudioEncoding.Ac3,
            AudioEncoding.DTS
        };

        /// <summary>
        /// Pass-through audio codec names.
        /// </summary>
        public static Dictionary<AudioEncoding, string> PassThroughStrings = new Dictionary<AudioEncoding, string>
        {
            { AudioEncoding.DTS, "DTS" },
            { AudioEncoding.Ac3, "AC-3" }
        };

        #region Static Methods

        /// <summary>
        /// Determines if all of the source codecs are equal to a specified codec.
        /// </summary>
        /// <param name="sourceCodecs">Set of <see cref="AudioEncoding"/>.</param>
        /// <param name="codec"><see cref="AudioEncoding"/> to check against.</param>
        public static bool OnlyThisAudioCodec(IEnumerable<AudioEncoding> sourceCodecs, AudioEncoding codec)
        {
            // The loop returns false on the first codec that differs, so any mix of codecs fails.
            foreach (var enc in sourceCodecs)
            {
                if (enc != codec)
                    return false;
            }
            // An empty set reaches here and yields false, so a source with no enabled audio never
            // counts as matching a pass-through codec.
            return sourceCodecs.Count() > 0;
        }

        /// <summary>
        /// Determines if the audio profile is set to a pass-through profile.
        /// </summary>
        public static bool IsPassThroughAudio(this RecodeBaseProfile profile)
        {
            // Only AC-3 and DTS count as pass-through; a null profile is simply not pass-through.
            return profile != null && PassThroughFormats.Contains(profile.Audio.AudioFormatID.ID);
        }

        /// <summary>
        /// Determines if the audio profile is set to a pass-through profile.
        /// </summary>
        public static bool IsPassThroughAudio(this ProfileAudioAttributes profile)
        {
            return profile != null && PassThroughFormats.Contains(profile.AudioFormatID.ID);
        }

        /// <summary>
        /// Combines an <see cref="AudioEncoding"/> into a list of codecs.
        /// </summary>
        /// <param name="audio">Audio codec.</param>
        /// <param name="codecList">List of codecs.</param>
        /// <returns><paramref name="codecList"/> with the <paramref name="audio"/> added to it.</returns>
        public static string AddAudioCodec(this AudioEncoding audio, string codecList)
        {
            // Undefined adds nothing, so the list is returned unchanged.
            if (audio == AudioEncoding.Unknown)
                return codecList;

            // Pass-through codecs use the short fixed names in PassThroughStrings; every other
            // codec uses its localized description.
            string audioFormat = PassThroughFormats.Contains(audio) ? PassThroughStrings[audio] : audio.GetLocalizedDescription();
            // The substring test keeps a name from being added twice. Each entry ends with a
            // space, so "AC-3" followed by "DTS" gives "AC-3 DTS ".
            if (!codecList.Contains(audioFormat))
                codecList += audioFormat + " ";
            return codecList;    
        }

        /// <summary>
        /// Checks a <see cref="RecodeBaseProfile"/>'s AudioFormatID for a pass-through codec against its source's actual codec.
        /// </summary>
        public static void ValidateAudioPassthroughCodec(this RecodeBaseProfile profile, IAudioEncoder audioEncoder, IMediaSource mediaSource)
        {
            // Without an encoder or a source there is nothing to check against, so the profile is
            // left as it is.
            if (audioEncoder == null || mediaSource == null)
                return;

            //Get audio format ID of the selected profile and check if it's a pass-through codec.
            if (!PassThroughFormats.Contains(profile.Audio.AudioFormatID.ID))
                return;

            //Get the codec of each enabled audio stream in the selected media source.
            var codecs = from audStr in mediaSource.FirstChild.Descendants()
                         where audStr is IAudioStream && audStr.Enabled
                         select (audStr as IAudioStream).Format;

            //If each format ID is the same as the profile's, allow pass-through.
            if (OnlyThisAudioCodec(codecs, profile.Audio.AudioFormatID.ID))
                return;

            //If the selected profile isn't the master, switch to the master.
            var masterProfile = RecodeJobManager.GetMasterProfile(profile);
            // Without a master profile there is no list of fallback codecs, and the profile keeps
            // its pass-through codec.
            if (masterProfile != null)
            {
                //Iterate each of the master's supported codecs
                foreach (AudioEncoding enc in masterProfile.Audio.AudioFormatID.SupportedIDs)
                {
                    //If the format isn't a pass-through or if it is and the sources all use the same format, validate it
                    if (!PassThroughFormats.Contains(enc) || OnlyThisAudioCodec(codecs, enc))
                    {
                        //Validate the codec against the encoder
                        if (audioEncoder.Encoding.SupportsValue(enc))
                        {
                            // The first codec in the master's SupportedIDs order that the encoder
                            // accepts wins. A pass-through codec qualifies only if every enabled
                            // stream already uses it.
                            profile.Audio.AudioFormatID.ID = enc;            
                            profile.OnPropertyChanged("AudioFormatID");
                            // Notify with "AudioFormatID" so bindings refresh, then stop so later
                            // codecs cannot overwrite the choice.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks <see cref="ProfileAudioAttributes"/>'s AudioFormatID for a pass-through codec against its source's actual codec.
        /// </summary>
        public static void ValidateAudioPassthroughCodec(this IAudioEncoder audioEncoder, RecodeBaseProfile masterProfile, ProfileAudioAttributes audioAttributes, IAudioStream audioStream)
        {
            //Get audio format ID of the selected profile and check if it's a pass-through codec.
            if (audioEncoder == null || audioStream == null || !PassThroughFormats.Contains(audioAttributes.AudioFormatID.ID) || audioStream.Format == audioAttributes.AudioFormatID.ID)
                return;

            //Use the master profile's codecs, if a master profile is given.
            if (masterProfile != null)
            {
                //Iterate each of the master's supported codecs
                foreach (AudioEncoding enc in masterProfile.Audio.AudioFormatID.SupportedIDs)
                {
                    //Take the first format that isn't a pass-through and is supported by the encoder
                    if (!PassThroughFormats.Contains(enc) && audioEncoder.Encoding.SupportsValue(enc))
                    {
                        // Unlike the profile overload, a pass-through codec is never picked here,
                        // because this single stream already differs from the current pass-through
                        // codec.
                        audioAttributes.AudioFormatID.ID = enc;
                        audioAttributes.OnPropertyChanged("AudioFormatID");
                        break;
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
