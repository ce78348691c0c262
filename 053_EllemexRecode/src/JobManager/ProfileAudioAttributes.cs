/*
 * Holds the audio part of an encoding profile and moves it between objects and XML. Five settings
 * are typed extended attributes, one is a plain attribute, and two numeric levels sit beside them.
 * The constructor creates each setting object once, and its setter is private, so CopyFrom and
 * LoadFromNode change these objects in place and never replace them; anyone holding a reference
 * sees the new values. SaveToNode and LoadFromNode use the RecodeBaseProfile helpers with the same
 * names, so a saved "Audio" element reads back into the same values. Only explicit
 * OnPropertyChanged calls notify listeners, because the plain setters raise nothing.
 */
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// The audio settings of a profile or of one audio stream of a job.
    /// </summary>
    public class ProfileAudioAttributes : INotifyPropertyChanged
    {
        public ProfileAudioAttributes()
        {
            // These five use ProfileAttributeExtended, whose supported values CopyFrom also takes
            // over and AddAttribute can write. BitsPerSample is a plain ProfileAttribute, so only
            // its value is copied, and AddAttribute writes no "Supported" attribute for it.
            AudioFormatID = new ProfileAttributeExtended<AudioEncoding>();
            AudioBitRateID = new ProfileAttributeExtended<AudioBitRate>();
            AudioBitRateModeID = new ProfileAttributeExtended<BitrateMode>();
            AudioChannelID = new ProfileAttributeExtended<AudioChannel>();
            AudioSamplingRateID = new ProfileAttributeExtended<AudioSamplingRate>();
            BitsPerSample = new ProfileAttribute<int?>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ProfileAttributeExtended<AudioEncoding> AudioFormatID { get; private set; }
        public ProfileAttributeExtended<AudioBitRate> AudioBitRateID { get; private set; }
        public ProfileAttributeExtended<BitrateMode> AudioBitRateModeID { get; private set; }
        public ProfileAttributeExtended<AudioChannel> AudioChannelID { get; private set; }
        public ProfileAttributeExtended<AudioSamplingRate> AudioSamplingRateID { get; private set; }
        public ProfileAttribute<int?> BitsPerSample { get; private set; }

        /// <summary>
        /// The quality of a quality-based encoding, in thousandths.
        /// </summary>
        public double AudioQuality { get; set; }

        /// <summary>
        /// The compression level of a lossless encoding, in thousandths.
        /// </summary>
        public double CompressionLevel { get; set; }

        public void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a subscriber that is removed between the
            // null check and the call cannot leave a null handler to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void CopyFrom(ProfileAudioAttributes other)
        {
            // Each extended setting takes both the other's current value and its supported list.
            // BitsPerSample, further down, takes only its value. The setting objects stay those of
            // this instance.
            AudioFormatID.ID = other.AudioFormatID.ID;
            AudioFormatID.CopySupportedFrom(other.AudioFormatID);
            AudioBitRateID.ID = other.AudioBitRateID.ID;
            AudioBitRateID.CopySupportedFrom(other.AudioBitRateID);
            AudioBitRateModeID.ID = other.AudioBitRateModeID.ID;
            AudioBitRateModeID.CopySupportedFrom(other.AudioBitRateModeID);
            AudioChannelID.ID = other.AudioChannelID.ID;
            AudioChannelID.CopySupportedFrom(other.AudioChannelID);
            AudioSamplingRateID.ID = other.AudioSamplingRateID.ID;
            AudioSamplingRateID.CopySupportedFrom(other.AudioSamplingRateID);
            BitsPerSample.ID = other.BitsPerSample.ID;
            AudioQuality = other.AudioQuality;
            CompressionLevel = other.CompressionLevel;
            // A null property name tells listeners that any property may have changed, so one
            // event covers the whole copy.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Whether both give the same audio output (the allowed values are not compared).
        /// </summary>
        public bool IsEqualTo(ProfileAudioAttributes other)
        {
            // The two levels are compared with ==, so doubles that differ only in their last bit
            // count as different.
            return other != null
                   && AudioFormatID.ID == other.AudioFormatID.ID
                   && AudioBitRateID.ID == other.AudioBitRateID.ID
                   && AudioBitRateModeID.ID == other.AudioBitRateModeID.ID
                   && AudioChannelID.ID == other.AudioChannelID.ID
                   && AudioSamplingRateID.ID == other.AudioSamplingRateID.ID
                   && BitsPerSample.ID == other.BitsPerSample.ID
                   && AudioQuality == other.AudioQuality
                   && CompressionLevel == other.CompressionLevel;
        }

        internal XElement SaveToNode()
        {
            // Doubles are written with the invariant culture because ReadDouble parses with the
            // invariant culture. For example, 750.5 is stored as "750.5" on any machine locale and
            // never as "750,5".
            var node = new XElement("Audio",
                new XAttribute("AudioQuality", AudioQuality.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("CompressionLevel", CompressionLevel.ToString(CultureInfo.InvariantCulture)));
            RecodeBaseProfile.AddAttribute(node, "AudioFormatID", AudioFormatID);
            RecodeBaseProfile.AddAttribute(node, "AudioBitRateID", AudioBitRateID);
            RecodeBaseProfile.AddAttribute(node, "AudioBitRateModeID", AudioBitRateModeID);
            RecodeBaseProfile.AddAttribute(node, "AudioChannelID", AudioChannelID);
            RecodeBaseProfile.AddAttribute(node, "AudioSamplingRateID", AudioSamplingRateID);
            RecodeBaseProfile.AddAttribute(node, "BitsPerSample", BitsPerSample);
            return node;
        }

        internal void LoadFromNode(XElement node)
        {
            // A null node leaves every current value untouched. RecodeBaseProfile passes null when
            // a profile element has no "Audio" child.
            if (node == null)
            {
                return;
            }
            // A missing or unparsable level becomes 0.0 and does not keep the old value. The
            // settings below behave differently: ReadAttribute leaves a setting unchanged when its
            // "Attribute" element is absent.
            AudioQuality = RecodeBaseProfile.ReadDouble(node, "AudioQuality");
            CompressionLevel = RecodeBaseProfile.ReadDouble(node, "CompressionLevel");
            RecodeBaseProfile.ReadAttribute(node, "AudioFormatID", AudioFormatID);
            RecodeBaseProfile.ReadAttribute(node, "AudioBitRateID", AudioBitRateID);
            RecodeBaseProfile.ReadAttribute(node, "AudioBitRateModeID", AudioBitRateModeID);
            RecodeBaseProfile.ReadAttribute(node, "AudioChannelID", AudioChannelID);
            RecodeBaseProfile.ReadAttribute(node, "AudioSamplingRateID", AudioSamplingRateID);
            RecodeBaseProfile.ReadAttribute(node, "BitsPerSample", BitsPerSample);
        }
    }
}
