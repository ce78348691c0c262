/*
 * Represents an encoding profile and round-trips it through a "BaseProfile" XML element. Thirty
 * typed settings are listed once, by their stored names, in Attributes(). Reading, writing,
 * copying and comparing all walk that list through the untyped IStoredAttribute wrapper, so a new
 * setting needs a line there next to its line in the constructor. Plain values (names, resolution,
 * quality, media types and per-codec bit-rate limits) are handled field by field, and a nested
 * "Audio" element is handed to ProfileAudioAttributes. The static AddAttribute, ReadAttribute and
 * ReadDouble helpers define the XML format, and the audio part shares it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// An encoding profile: the container, the video and audio settings, the size and quality
    /// choices and, for disc jobs, the ripping mode and the target. A master profile (from the
    /// profile database) also holds the values each setting allows; a custom profile names its
    /// master by ParentGUID. Profiles are stored as "BaseProfile" elements.
    /// </summary>
    public class RecodeBaseProfile : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the lowest (Item1) and highest (Item2) bit rate allowed for each video codec. A
        /// codec without an entry has no limit, as GetBitrateLimitation shows.
        /// </summary>
        private readonly Dictionary<VideoEncoding, Tuple<int, int>> _bitrateLimitations = new Dictionary<VideoEncoding, Tuple<int, int>>();
        /// <summary>
        /// Filled only from the "MediaTypes" attribute or by CopyFrom, and exposed read-only
        /// through SupportedMediaTypes.
        /// </summary>
        private readonly List<MediaSourceType> _supportedMediaTypes = new List<MediaSourceType>();

        public RecodeBaseProfile()
        {
            // Identity strings start empty, not null, which matches what the XML constructor falls
            // back to when an attribute is missing.
            GUID = string.Empty;
            ProfileName = string.Empty;
            ParentGUID = string.Empty;
            DeviceGUID = string.Empty;
            IsAvailable = true;
            // Every setting object is created here, once. The XML constructor, CopyFrom and
            // Attributes() all rely on these objects existing and change them in place.
            ContainerID = new ProfileAttributeExtended<ContainerFormats>();
            VideoFormatID = new ProfileAttributeExtended<VideoEncoding>();
            OutputSizeTypeID = new ProfileAttributeExtended<OutputSizeTypes>();
            VideoBitRateModeID = new ProfileAttributeExtended<BitrateMode>();
            FrameRateID = new ProfileAttributeExtended<FrameRate>();
            DeinterlaceID = new ProfileAttributeExtended<Deinterlacing>();
            AspectRatioID = new ProfileAttributeExtended<AspectSelection>();
            EncodingMethodID = new ProfileAttributeExtended<EncodingPassValues>();
            ResizingMethodID = new ProfileAttributeExtended<ResizingMethod>();
            OutputFitToTargetSizeID = new ProfileAttributeExtended<OutputFitToTargetSize>();
            OutputSplitSizeID = new ProfileAttributeExtended<OutputSplitSize>();
            RippingModeID = new ProfileAttributeExtended<RippingMode>();
            TargetTypeID = new ProfileAttributeExtended<TargetType>();
            EncodingPrecisionID = new ProfileAttributeExtended<double?>();
            BidirectPrediction = new ProfileAttributeExtended<int?>();
            Cabac = new ProfileAttributeExtended<int?>();
            Deblocking = new ProfileAttributeExtended<int?>();
            DeblockingStrength = new ProfileAttributeExtended<int?>();
            FourMotionVectorsPM = new ProfileAttributeExtended<int?>();
            GMotionCompensation = new ProfileAttributeExtended<int?>();
            InterlacedEnc = new ProfileAttributeExtended<int?>();
            MacroblockLevel = new ProfileAttributeExtended<int?>();
            MaxConsBFrames = new ProfileAttributeExtended<int?>();
            MaxKeyframeInterval = new ProfileAttributeExtended<int?>();
            MaxReferenceFrames = new ProfileAttributeExtended<int?>();
            PictureLevel = new ProfileAttributeExtended<int?>();
            QuaterPixelPrecision = new ProfileAttributeExtended<int?>();
            Transform8x8 = new ProfileAttributeExtended<int?>();
            UMotionVectors = new ProfileAttributeExtended<int?>();
            WPrediction = new ProfileAttributeExtended<int?>();
            Audio = new ProfileAudioAttributes();
        }

        /// <summary>
        /// Reads a profile from its "BaseProfile" element.
        /// </summary>
        public RecodeBaseProfile(XElement node)
            : this()
        {
            // The ": this()" call has already created every setting object, so a missing XML
            // attribute just leaves the default (an empty string, false or 0).
            GUID = (string)node.Attribute("GUID") ?? string.Empty;
            ProfileName = (string)node.Attribute("Name") ?? string.Empty;
            ParentGUID = (string)node.Attribute("ParentGUID") ?? string.Empty;
            DeviceGUID = (string)node.Attribute("DeviceGUID") ?? string.Empty;
            IsUserDefined = (bool?)node.Attribute("UserDefined") ?? false;
            HardwareAcceleration = (bool?)node.Attribute("HardwareAcceleration") ?? false;
            ResolutionX = (int?)node.Attribute("ResolutionX") ?? 0;
            ResolutionY = (int?)node.Attribute("ResolutionY") ?? 0;
            // ReadDouble gives 0.0 for a missing or unparsable value.
            VideoQuality = ReadDouble(node, "VideoQuality");
            VBRVideoQuality = ReadDouble(node, "VBRVideoQuality");
            // The list is comma separated, as SaveToNode writes it. Each piece is trimmed, so
            // spaces after commas do no harm. A piece that is not a MediaSourceType name is
            // dropped and does not fail the load, and an empty or missing attribute leaves the
            // list empty.
            var mediaTypes = (string)node.Attribute("MediaTypes");
            if (!string.IsNullOrEmpty(mediaTypes))
            {
                foreach (var text in mediaTypes.Split(','))
                {
                    MediaSourceType type;
                    if (Enum.TryParse(text.Trim(), out type))
                    {
                        _supportedMediaTypes.Add(type);
                    }
                }
            }
            // Each setting finds its own "Attribute" child by name, and a setting without one
            // keeps its default.
            foreach (var attribute in Attributes())
            {
                attribute.Value.Read(node, attribute.Key);
            }
            foreach (var limit in node.Elements("BitrateLimit"))
            {
                VideoEncoding encoding;
                if (Enum.TryParse((string)limit.Attribute("Encoding"), out encoding))
                {
                    // A missing bound means no limit on that side: Min becomes 0 and Max becomes
                    // int.MaxValue. A "BitrateLimit" whose Encoding does not parse is skipped. A
                    // second element for the same codec overwrites the first through the indexer.
                    _bitrateLimitations[encoding] = Tuple.Create((int?)limit.Attribute("Min") ?? 0, (int?)limit.Attribute("Max") ?? int.MaxValue);
                }
            }
            // Element returns null when there is no "Audio" child, and LoadFromNode then keeps the
            // audio defaults.
            Audio.LoadFromNode(node.Element("Audio"));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string GUID { get; set; }
        public string ProfileName { get; set; }

        /// <summary>
        /// The name shown; the profile name when there is no translation of it.
        /// </summary>
        public string LocalizedProfileName
        {
            // The fallback is worked out at each read, so a profile without a translation follows
            // any later change of ProfileName.
            get { return string.IsNullOrEmpty(_localizedProfileName) ? ProfileName : _localizedProfileName; }
            set { _localizedProfileName = value; }
        }
        private string _localizedProfileName;

        /// <summary>
        /// The GUID of the master profile a custom profile was made from; empty for a master.
        /// </summary>
        public string ParentGUID { get; set; }

        public string DeviceGUID { get; set; }

        /// <summary>
        /// False while the profile a job names is not among the profiles known.
        /// </summary>
        public bool IsAvailable { get; set; }

        public bool IsUserDefined { get; set; }
        public bool HardwareAcceleration { get; set; }
        public int ResolutionX { get; set; }
        public int ResolutionY { get; set; }
        public double VideoQuality { get; set; }
        public double VBRVideoQuality { get; set; }

        /// <summary>
        /// The sources the profile is for; none means all.
        /// </summary>
        public IEnumerable<MediaSourceType> SupportedMediaTypes
        {
            get { return _supportedMediaTypes; }
        }

        public ProfileAttributeExtended<ContainerFormats> ContainerID { get; private set; }
        public ProfileAttributeExtended<VideoEncoding> VideoFormatID { get; private set; }
        public ProfileAttributeExtended<OutputSizeTypes> OutputSizeTypeID { get; private set; }
        public ProfileAttributeExtended<BitrateMode> VideoBitRateModeID { get; private set; }
        public ProfileAttributeExtended<FrameRate> FrameRateID { get; private set; }
        public ProfileAttributeExtended<Deinterlacing> DeinterlaceID { get; private set; }
        public ProfileAttributeExtended<AspectSelection> AspectRatioID { get; private set; }
        public ProfileAttributeExtended<EncodingPassValues> EncodingMethodID { get; private set; }
        public ProfileAttributeExtended<ResizingMethod> ResizingMethodID { get; private set; }
        public ProfileAttributeExtended<OutputFitToTargetSize> OutputFitToTargetSizeID { get; private set; }
        public ProfileAttributeExtended<OutputSplitSize> OutputSplitSizeID { get; private set; }
        public ProfileAttributeExtended<RippingMode> RippingModeID { get; private set; }
        public ProfileAttributeExtended<TargetType> TargetTypeID { get; private set; }
        public ProfileAttributeExtended<double?> EncodingPrecisionID { get; private set; }
        public ProfileAttributeExtended<int?> BidirectPrediction { get; private set; }
        public ProfileAttributeExtended<int?> Cabac { get; private set; }
        public ProfileAttributeExtended<int?> Deblocking { get; private set; }
        public ProfileAttributeExtended<int?> DeblockingStrength { get; private set; }
        public ProfileAttributeExtended<int?> FourMotionVectorsPM { get; private set; }
        public ProfileAttributeExtended<int?> GMotionCompensation { get; private set; }
        public ProfileAttributeExtended<int?> InterlacedEnc { get; private set; }
        public ProfileAttributeExtended<int?> MacroblockLevel { get; private set; }
        public ProfileAttributeExtended<int?> MaxConsBFrames { get; private set; }
        public ProfileAttributeExtended<int?> MaxKeyframeInterval { get; private set; }
        public ProfileAttributeExtended<int?> MaxReferenceFrames { get; private set; }
        public ProfileAttributeExtended<int?> PictureLevel { get; private set; }
        public ProfileAttributeExtended<int?> QuaterPixelPrecision { get; private set; }
        public ProfileAttributeExtended<int?> Transform8x8 { get; private set; }
        public ProfileAttributeExtended<int?> UMotionVectors { get; private set; }
        public ProfileAttributeExtended<int?> WPrediction { get; private set; }

        public ProfileAudioAttributes Audio { get; private set; }

        public void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The master profile of this profile (see RecodeJobManager.GetMasterProfile).
        /// </summary>
        public RecodeBaseProfile GetMasterProfile()
        {
            // Only delegates; which profile counts as the master is decided by
            // RecodeJobManager.GetMasterProfile.
            return RecodeJobManager.GetMasterProfile(this);
        }

        public bool HasBitrateLimitation(VideoEncoding encoding)
        {
            return _bitrateLimitations.ContainsKey(encoding);
        }

        /// <summary>
        /// The lowest and highest video bit rate the profile allows for the codec.
        /// </summary>
        public Tuple<int, int> GetBitrateLimitation(VideoEncoding encoding)
        {
            Tuple<int, int> limits;
            // Without an entry the result is (0, int.MaxValue), so a range check against it
            // accepts any non-negative rate. For example, 8000 passes for a codec with no limit
            // stored.
            return _bitrateLimitations.TryGetValue(encoding, out limits) ? limits : Tuple.Create(0, int.MaxValue);
        }

        /// <summary>
        /// Takes over all settings of the other profile, and its GUID when withGUID is set.
        /// </summary>
        public void CopyFrom(RecodeBaseProfile other, bool withGUID = false)
        {
            // A null source leaves this profile unchanged.
            if (other == null)
            {
                return;
            }
            // Without withGUID the profile keeps its own GUID while it takes over every other
            // setting.
            if (withGUID)
            {
                GUID = other.GUID;
            }
            ProfileName = other.ProfileName;
            // The field is copied and not LocalizedProfileName. That getter returns ProfileName
            // when there is no translation, so copying it would turn the fallback into a fixed
            // translation on the copy.
            _localizedProfileName = other._localizedProfileName;
            ParentGUID = other.ParentGUID;
            DeviceGUID = other.DeviceGUID;
            IsAvailable = other.IsAvailable;
            IsUserDefined = other.IsUserDefined;
            HardwareAcceleration = other.HardwareAcceleration;
            ResolutionX = other.ResolutionX;
            ResolutionY = other.ResolutionY;
            VideoQuality = other.VideoQuality;
            VBRVideoQuality = other.VBRVideoQuality;
            // Both collections are readonly fields, so they are cleared and refilled rather than
            // replaced. The Tuple objects end up shared by both profiles; Tuple has no setters.
            _supportedMediaTypes.Clear();
            _supportedMediaTypes.AddRange(other._supportedMediaTypes);
            _bitrateLimitations.Clear();
            foreach (var limit in other._bitrateLimitations)
            {
                _bitrateLimitations.Add(limit.Key, limit.Value);
            }
            // Both profiles yield the same names from Attributes(), so every key of the other
            // profile is found in this dictionary. The cast inside StoredAttribute.CopyFrom holds
            // because a name maps to the same setting type on every profile.
            var mine = Attributes().ToDictionary(a => a.Key, a => a.Value);
            foreach (var attribute in other.Attributes())
            {
                mine[attribute.Key].CopyFrom(attribute.Value);
            }
            Audio.CopyFrom(other.Audio);
            // Raised once, after every field is set. A null name tells listeners that any property
            // may have changed.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Whether both give the same output: all settings equal; GUID and names are not compared.
        /// </summary>
        public bool IsEqualTo(RecodeBaseProfile other)
        {
            if (other == null)
            {
                return false;
            }
            // The scalar checks and the audio comparison run first. GUID, the names, ParentGUID,
            // DeviceGUID, IsUserDefined, IsAvailable, the media types and the bit-rate limits are
            // not compared.
            if (ResolutionX != other.ResolutionX || ResolutionY != other.ResolutionY
                || VideoQuality != other.VideoQuality || VBRVideoQuality != other.VBRVideoQuality
                || HardwareAcceleration != other.HardwareAcceleration || !Audio.IsEqualTo(other.Audio))
            {
                return false;
            }
            var mine = Attributes().ToDictionary(a => a.Key, a => a.Value);
            // Settings are compared by the text SaveToString gives, which is the same text written
            // as the XML "Value", so the supported lists play no part.
            return other.Attributes().All(a => mine[a.Key].Text == a.Value.Text);
        }

        /// <summary>
        /// The profile as a "BaseProfile" element, as the constructor reads it back.
        /// </summary>
        public XElement SaveToNode()
        {
            // Every attribute is written, even at its default, and null strings become empty; the
            // constructor reads the same names back. With no media types the "MediaTypes"
            // attribute is empty, and the constructor skips it.
            var node = new XElement("BaseProfile",
                new XAttribute("GUID", GUID ?? string.Empty),
                new XAttribute("Name", ProfileName ?? string.Empty),
                new XAttribute("ParentGUID", ParentGUID ?? string.Empty),
                new XAttribute("DeviceGUID", DeviceGUID ?? string.Empty),
                new XAttribute("UserDefined", IsUserDefined),
                new XAttribute("HardwareAcceleration", HardwareAcceleration),
                new XAttribute("ResolutionX", ResolutionX),
                new XAttribute("ResolutionY", ResolutionY),
                new XAttribute("VideoQuality", VideoQuality.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("VBRVideoQuality", VBRVideoQuality.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("MediaTypes", string.Join(",", _supportedMediaTypes)));
            // Setting elements come in the order of Attributes(), then the bit-rate limits, then
            // the "Audio" element.
            foreach (var attribute in Attributes())
            {
                attribute.Value.Write(node, attribute.Key);
            }
            foreach (var limit in _bitrateLimitations)
            {
                node.Add(new XElement("BitrateLimit",
                    new XAttribute("Encoding", limit.Key),
                    new XAttribute("Min", limit.Value.Item1),
                    new XAttribute("Max", limit.Value.Item2)));
            }
            node.Add(Audio.SaveToNode());
            return node;
        }

        #region storing the settings

        internal static void AddAttribute<T>(XElement node, string name, ProfileAttribute<T> attribute)
        {
            // Each setting is its own "Attribute" element keyed by "Name", so ReadAttribute can
            // find it whatever the order of the elements.
            var element = new XElement("Attribute", new XAttribute("Name", name), new XAttribute("Value", attribute.SaveToString()));
            var extended = attribute as ProfileAttributeExtended<T>;
            // "Supported" is written only for extended settings with at least one supported value,
            // so plain settings and empty lists get none.
            if (extended != null && extended.SupportedIDs.Any())
            {
                element.Add(new XAttribute("Supported", extended.SaveSupportedToString()));
            }
            node.Add(element);
        }

        internal static void ReadAttribute<T>(XElement node, string name, ProfileAttribute<T> attribute)
        {
            // If several "Attribute" children share a name, only the first is read.
            var element = node.Elements("Attribute").FirstOrDefault(e => (string)e.Attribute("Name") == name);
            if (element == null)
            {
                // A missing element leaves the setting as it was, so a file without this setting
                // keeps the current value.
                return;
            }
            attribute.LoadFromString((string)element.Attribute("Value"));
            var extended = attribute as ProfileAttributeExtended<T>;
            if (extended != null)
            {
                // The "Supported" text is passed on even when that attribute is absent, in which
                // case the string cast yields null.
                extended.LoadSupportedFromString((string)element.Attribute("Supported"));
            }
        }

        internal static double ReadDouble(XElement node, string name)
        {
            double value;
            // Parsing uses NumberStyles.Float with the invariant culture. So "750.5" reads as
            // 750.5, while "750,5" does not parse and gives 0.0, the same as a missing attribute.
            return double.TryParse((string)node.Attribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
        }

        /// <summary>
        /// One setting, seen without its type: it reads, writes and copies itself.
        /// </summary>
        private interface IStoredAttribute
        {
            /// <summary>
            /// The setting's value as SaveToString writes it; IsEqualTo compares settings by this
            /// text.
            /// </summary>
            string Text { get; }
            void Read(XElement node, string name);
            void Write(XElement node, string name);
            /// <summary>
            /// Expects the other side to wrap a setting of the same type. Attributes() pairs each
            /// name with the same type on every profile, which meets this.
            /// </summary>
            void CopyFrom(IStoredAttribute other);
        }

        private sealed class StoredAttribute<T> : IStoredAttribute
        {
            /// <summary>
            /// Holds a reference to the profile's own setting object, so Read and CopyFrom change
            /// that object directly.
            /// </summary>
            private readonly ProfileAttributeExtended<T> _attribute;

            public StoredAttribute(ProfileAttributeExtended<T> attribute)
            {
                _attribute = attribute;
            }

            public string Text
            {
                get { return _attribute.SaveToString(); }
            }

            public void Read(XElement node, string name)
            {
                ReadAttribute(node, name, _attribute);
            }

            public void Write(XElement node, string name)
            {
                AddAttribute(node, name, _attribute);
            }

            public void CopyFrom(IStoredAttribute other)
            {
                // The cast throws InvalidCastException if the other wrapper has a different T, so
                // both sides must come from the same name in Attributes().
                var source = ((StoredAttribute<T>)other)._attribute;
                _attribute.ID = source.ID;
                _attribute.CopySupportedFrom(source);
            }
        }

        private static KeyValuePair<string, IStoredAttribute> Stored<T>(string name, ProfileAttributeExtended<T> attribute)
        {
            // T is inferred from the setting passed in, which keeps each line in Attributes()
            // short.
            return new KeyValuePair<string, IStoredAttribute>(name, new StoredAttribute<T>(attribute));
        }

        /// <summary>
        /// Each call builds new wrappers around the current setting objects. The sequence is lazy,
        /// so callers that need to look settings up by name turn it into a dictionary first.
        /// </summary>
        private IEnumerable<KeyValuePair<string, IStoredAttribute>> Attributes()
        {
            yield return Stored("ContainerID", ContainerID);
            yield return Stored("VideoFormatID", VideoFormatID);
            yield return Stored("OutputSizeTypeID", OutputSizeTypeID);
            yield return Stored("VideoBitRateModeID", VideoBitRateModeID);
            yield return Stored("FrameRateID", FrameRateID);
            yield return Stored("DeinterlaceID", DeinterlaceID);
            yield return Stored("AspectRatioID", AspectRatioID);
            yield return Stored("EncodingMethodID", EncodingMethodID);
            yield return Stored("ResizingMethodID", ResizingMethodID);
            yield return Stored("OutputFitToTargetSizeID", OutputFitToTargetSizeID);
            yield return Stored("OutputSplitSizeID", OutputSplitSizeID);
            yield return Stored("RippingModeID", RippingModeID);
            yield return Stored("TargetTypeID", TargetTypeID);
            yield return Stored("EncodingPrecisionID", EncodingPrecisionID);
            yield return Stored("BidirectPrediction", BidirectPrediction);
            yield return Stored("Cabac", Cabac);
            yield return Stored("Deblocking", Deblocking);
            yield return Stored("DeblockingStrength", DeblockingStrength);
            yield return Stored("FourMotionVectorsPM", FourMotionVectorsPM);
            yield return Stored("GMotionCompensation", GMotionCompensation);
            yield return Stored("InterlacedEnc", InterlacedEnc);
            yield return Stored("MacroblockLevel", MacroblockLevel);
            yield return Stored("MaxConsBFrames", MaxConsBFrames);
            yield return Stored("MaxKeyframeInterval", MaxKeyframeInterval);
            yield return Stored("MaxReferenceFrames", MaxReferenceFrames);
            yield return Stored("PictureLevel", PictureLevel);
            yield return Stored("QuaterPixelPrecision", QuaterPixelPrecision);
            yield return Stored("Transform8x8", Transform8x8);
            yield return Stored("UMotionVectors", UMotionVectors);
            yield return Stored("WPrediction", WPrediction);
        }

        #endregion
    }
}
