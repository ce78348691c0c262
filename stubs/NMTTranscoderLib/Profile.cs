// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// Profile: a profile of the older factory of the plain engine. It takes the settings of every kind of profile
// (AAC, MP3, Windows Media, the suite's own video encoder) and of their extensions (audio, video, ASP, AVC),
// keeps each value set under its setting's name, and serializes to its type and those settings (XML).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace NMTTranscoderLib
{
    internal class Profile : INMTranscoderProfile, INMTranscoderProfileAAC, INMTranscoderProfileMP3, INMTranscoderProfileWMV,
        INMTranscoderProfileEllemexDigital, INMTranscoderProfileExtensionAudio, INMTranscoderProfileExtensionVideo,
        INMTranscoderProfileExtensionEllemexDigitalASP, INMTranscoderProfileExtensionEllemexDigitalAVC
    {
        private static readonly string[] ExtensionIds =
        {
            "NMT.ProfileExtension.Audio..{605F5F5B-0C32-4d56-8083-B1221E0078F5}",
            "NMT.ProfileExtension.Video..{669F309A-FECA-43ec-AC09-F48FCADDA367}",
            "NMT.ProfileExtension.EllemexDigital.ASP..{3FB785BA-1925-4aec-9AD6-DAD463747953}",
            "NMT.ProfileExtension.EllemexDigital.AVC..{05F14512-E63D-4855-B864-7E0BFC736670}",
        };

        private readonly string _type;
        private readonly List<KeyValuePair<string, object>> _settings = new List<KeyValuePair<string, object>>();

        public Profile(string type)
        {
            _type = type;
        }

        /// <summary>
        /// The extension with the id (the profile itself takes their settings); null for an unknown id.
        /// </summary>
        public object GetProfileExtension(string extensionId)
        {
            return ExtensionIds.Contains(extensionId) ? this : null;
        }

        public void Serialize(out string profileType, out string profile)
        {
            profileType = _type;
            lock (_settings)
            {
                profile = new XElement("Profile", new XAttribute("Type", _type ?? string.Empty),
                    _settings.Select(s => new XElement("Setting", new XAttribute("Name", s.Key),
                        new XAttribute("Value", Convert.ToString(s.Value, CultureInfo.InvariantCulture))))).ToString();
            }
        }

        public double GetVideoFrameRate()
        {
            lock (_settings)
            {
                return Convert.ToDouble(_settings.Where(s => s.Key == "VideoFrameRate").Select(s => s.Value).FirstOrDefault());
            }
        }

        private void Set(string name, object value)
        {
            lock (_settings)
            {
                _settings.RemoveAll(s => s.Key == name);
                _settings.Add(new KeyValuePair<string, object>(name, value));
            }
        }

        public void SetAspectRatioFlag(string flag) { Set("AspectRatioFlag", flag); }
        public void SetAspectRatioX(int x) { Set("AspectRatioX", x); }
        public void SetAspectRatioY(int y) { Set("AspectRatioY", y); }
        public void SetAudioBitrate(int bitrate) { Set("AudioBitrate", bitrate); }
        public void SetAudioBitrateMode(string mode) { Set("AudioBitrateMode", mode); }
        public void SetAudioChannels(int channels) { Set("AudioChannels", channels); }
        public void SetAudioEncoderMode(string mode) { Set("AudioEncoderMode", mode); }
        public void SetAudioEncoderType(string type) { Set("AudioEncoderType", type); }
        public void SetAudioSamplingRate(int sampleRate) { Set("AudioSamplingRate", sampleRate); }
        public void SetBaseProfileClassId(Guid classId) { Set("BaseProfileClassId", classId); }
        public void SetBitrate(int bitrate) { Set("Bitrate", bitrate); }
        public void SetChannels(int channels) { Set("Channels", channels); }
        public void SetEnable4MV(bool enable) { Set("Enable4MV", enable); }
        public void SetEnable8Transform(bool enable) { Set("Enable8Transform", enable); }
        public void SetEnableBVOP(bool enable) { Set("EnableBVOP", enable); }
        public void SetEnableBidirectionalPrediction(bool enable) { Set("EnableBidirectionalPrediction", enable); }
        public void SetEnableCABAC(bool enable) { Set("EnableCABAC", enable); }
        public void SetEnableDeblocking(bool enable) { Set("EnableDeblocking", enable); }
        public void SetEnableMacroBlocks(bool enable) { Set("EnableMacroBlocks", enable); }
        public void SetEnableQPEL(bool enable) { Set("EnableQPEL", enable); }
        public void SetEnableUMV(bool enable) { Set("EnableUMV", enable); }
        public void SetEnableWeightedPrediction(bool enable) { Set("EnableWeightedPrediction", enable); }
        public void SetEncodingMode(string mode) { Set("EncodingMode", mode); }
        public void SetFrameRate(double frameRate) { Set("FrameRate", frameRate); }
        public void SetMaxHorizontalMotionRange(int range) { Set("MaxHorizontalMotionRange", range); }
        public void SetMaxMotionRangeX(int range) { Set("MaxMotionRangeX", range); }
        public void SetMaxMotionRangeY(int range) { Set("MaxMotionRangeY", range); }
        public void SetMaxReferenceFrames(int frames) { Set("MaxReferenceFrames", frames); }
        public void SetMaxVeritalMotionRange(int range) { Set("MaxVeritalMotionRange", range); }
        public void SetNumberOfEncodingPasses(int passes) { Set("NumberOfEncodingPasses", passes); }
        public void SetQuality(double quality) { Set("Quality", quality); }
        public void SetRateControlType(string type) { Set("RateControlType", type); }
        public void SetResolutionX(int width) { Set("ResolutionX", width); }
        public void SetResolutionY(int height) { Set("ResolutionY", height); }
        public void SetSampleRate(int sampleRate) { Set("SampleRate", sampleRate); }
        public void SetUseAdvancedCodec(bool useAdvancedCodec) { Set("UseAdvancedCodec", useAdvancedCodec); }
        public void SetVideoAspectRatioHeight(int height) { Set("VideoAspectRatioHeight", height); }
        public void SetVideoAspectRatioWidth(int width) { Set("VideoAspectRatioWidth", width); }
        public void SetVideoBitrate(int bitrate) { Set("VideoBitrate", bitrate); }
        public void SetVideoBitrateMode(string mode) { Set("VideoBitrateMode", mode); }
        public void SetVideoEncoderType(string type) { Set("VideoEncoderType", type); }
        public void SetVideoFrameRate(double frameRate) { Set("VideoFrameRate", frameRate); }
        public void SetVideoHeight(int height) { Set("VideoHeight", height); }
        public void SetVideoWidth(int width) { Set("VideoWidth", width); }
    }
}
