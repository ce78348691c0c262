/*
 * Describes one audio stream of a probed media file as an item in the transcoding tree. It derives
 * the stream's codec, license limitation id, bit rate, channel count, sample rate, language and
 * display name from the stream metadata and the transcoder item configurator. The constructor runs
 * Init first, which reads the metadata kept by the base item and classifies the format through the
 * static GetAudioEncoding mapping. Only after that does it resolve the language and compose the
 * name from language, localized format and channel count. GetAudioEncoding is public and static,
 * so other code can map a format string and channel count without building a stream.
 */
using Ellemex.Framework.SmmContracts;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding.PTT.Helpers;
using Ellemex.Recode.Helper;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Encoding.PTT.MediaSource
{
  class PttFileAudioStream : PttFileItem, IAudioStream, IAudioStreamWithProfile
  {
    public PttFileAudioStream(IPropertyContainer streamMetaData
          , NMTTranscoderLib.INMTranscoderItemConfigurator configurator
          , PttFileItem parent
          , PttFileItem previous
          , string uniqueId)
      : base(streamMetaData, configurator, parent, previous, uniqueId)
    {
      // Must run before the name is built, because the description below reads Format, which Init
      // sets.
      this.Init();
      AudioAttributes = new ProfileAudioAttributes();

      // The language comes from the configurator's meta info as a three-letter code, while the
      // other attributes come from the stream metadata; the helper turns that code into both a
      // display name and a two-letter code.
      string langCode = MetadataHelper.GetMetaInfoStringValue(configurator, "NMT.MetaData.StreamLanguage");
      LanguageHelper.Language lang = LanguageHelper.LanguageFromThreeLetterCode(langCode);
      Language = lang.DisplayName;
      TwoLetterLC = lang.Iso639Alpha2;

      // Builds the name from the language, then the localized format description, then the channel
      // count with a localized suffix when known, for example a language display name, the AAC
      // description and "6" followed by the suffix.
      string audioDesc = this.Language;
      audioDesc = audioDesc + " " + this.Format.GetLocalizedDescription();
      // The channel part is appended only when the metadata actually carries the channel property.
      if (streamMetaData.HasProperty(Framework.SmmBasics.PropertyKeyFactory.Create(PredefinedPropertyKey.NumberOfChannels)))
      {
        audioDesc = audioDesc + " " + streamMetaData.GetInt32(Ellemex.Framework.SmmBasics.PropertyKeyFactory.Create(PredefinedPropertyKey.NumberOfChannels)) + StringLoader.LoadString("idsChannelSuffix");
      }
      Name = audioDesc;
    }

    /// <summary>
    /// Starts as an empty attribute set and has a public setter, so the owner can replace it.
    /// </summary>
    public ProfileAudioAttributes AudioAttributes
    {
      get;
      set;
    }

    public int BitRate
    {
      get;
      private set;
    }

    public int Channels
    {
      get;
      private set;
    }

    public int SampleRate
    {
      get;
      private set;
    }

    public AudioEncoding Format
    {
      get;
      private set;
    }

    /// <summary>
    /// Copies the raw stream properties into the read-only properties; the channel count is read
    /// once for the format lookup and again for Channels.
    /// </summary>
    private void Init()
    {
      // Starts at Unknown, so formats and channel counts for which GetAudioEncoding assigns no
      // limitation leave LicenseLimitation as Unknown.
      var lim = Ellemex.License.LicenseLimitationId.Unknown;
      var format = StreamMetaData.GetStringValue(PredefinedPropertyKey.StreamFormat);
      var channels = StreamMetaData.GetInt32Value(PredefinedPropertyKey.NumberOfChannels);
      Format = GetAudioEncoding(format, channels, ref lim);
      LicenseLimitation = lim;
      BitRate = StreamMetaData.GetInt32Value(PredefinedPropertyKey.Bitrate);
      Channels = StreamMetaData.GetInt32Value(PredefinedPropertyKey.NumberOfChannels);
      SampleRate = StreamMetaData.GetInt32Value(PredefinedPropertyKey.SamplingRate);
    }

    /// <summary>
    /// Maps a format string from the stream metadata to an AudioEncoding and writes the matching
    /// license limitation id into limitation. The match is exact and case-sensitive; an unmatched
    /// string, including null, returns Unknown and leaves limitation as the caller passed it.
    /// </summary>
    public static AudioEncoding GetAudioEncoding(string format, int channels, ref Ellemex.License.LicenseLimitationId limitation)
    {
      AudioEncoding encoding = AudioEncoding.Unknown;
      switch (format)
      {
        case "MPEG":
        case "MPEG1_L2":
        case "MPEG1_L1":
        case "MPEG2_L1":
        case "MPEG2_L2":
        case "MPEG25_L1":
        case "MPEG25_L2":
          encoding = AudioEncoding.Mp2;
          limitation = Ellemex.License.LicenseLimitationId.NEROAACCODECMPA;
          break;
        case "MPEG1_L3":
        case "MPEG2_L3":
        case "MPEG25_L3":
          encoding = AudioEncoding.Mp3;
          limitation = Ellemex.License.LicenseLimitationId.NEROAACCODECLAME;
          break;
        case "AAC":
          encoding = AudioEncoding.Aac;
          limitation = Ellemex.License.LicenseLimitationId.NEROAACCODEC;
          break;
        case "SLS":
          encoding = AudioEncoding.SLS;
          limitation = Ellemex.License.LicenseLimitationId.NEROAACLSAFORSONY;
          break;
        case "HEAAC":
          encoding = AudioEncoding.HEAac;
          limitation = Ellemex.License.LicenseLimitationId.NEROAACHEAAC;
          break;
        case "LCAAC":
        case "NSLA":
          encoding = AudioEncoding.LCAac;
          limitation = Ellemex.License.LicenseLimitationId.NEROAACCODEC;
          break;
        case "PSAAC":
          encoding = AudioEncoding.AacParametricStereo;
          limitation = Ellemex.License.LicenseLimitationId.NEROAACPS;
          break;
        // For AC3 the limitation depends on the channel count: 2 and 6 channels get different ids,
        // and any other count keeps the caller's value, which is Unknown when called from Init.
        case "AC3":
          encoding = AudioEncoding.Ac3;
          if (channels == 2)
            limitation = Ellemex.License.LicenseLimitationId.DOLBYDIGITALEXPRESSENCAPABILITY;
          else if (channels == 6)
            limitation = Ellemex.License.LicenseLimitationId.DOLBYDIGITALENCCAPABILITY;
          break;
        case "AIFF":
          encoding = AudioEncoding.Aiff;
          limitation = Ellemex.License.LicenseLimitationId.EncodingAIFFAudioFormat;
          break;
        case "AMR":
        case "AMR-WB":
          encoding = AudioEncoding.Amr;
          limitation = Ellemex.License.LicenseLimitationId.NEROAACCODECAMRNB;
          break;
        case "MONKEYSAUDIO":
          encoding = AudioEncoding.Ape;
          limitation = Ellemex.License.LicenseLimitationId.EncodingMonkeysAudioFormat;
          break;
        // DTS, DTS_HD and DTS_HD_Lossless all report AudioEncoding.DTS and differ only in the
        // limitation, chosen by channel count: 2 or 6, plus 8 for the HD variants.
        case "DTS":
          if (channels == 2)
            limitation = Ellemex.License.LicenseLimitationId.NEROAACDTSSTEREOENCAP;
          else if (channels == 6)
            limitation = Ellemex.License.LicenseLimitationId.NEROAACDTSSURROUNDENCAP;
          encoding = AudioEncoding.DTS;
          break;
        case "DTS_HD":
          if (channels == 2)
            limitation = Ellemex.License.LicenseLimitationId.NEROAACDTSHDSTEREODECODEANDTRANSCODE;
          else if (channels == 6)
            limitation = Ellemex.License.LicenseLimitationId.NEROAACDTSHDSURROUNDDECODEANDTRANSCODE;
          else if (channels == 8)
            limitation = Ellemex.License.LicenseLimitationId.NEROAACDTSHDSURROUNDEXDECODEANDTRANSCODE;
          encoding = AudioEncoding.DTS;
          break;
        case "DTS_HD_Lossless":
          if (channels == 2)
            limitation = Ellemex.License.LicenseLimitationId.NEROAACDTSHDLSSTEREOENCAP;
          else if (channels == 6)
            limitation = Ellemex.License.LicenseLimitationId.NEROAACDTSHDLSSURROUNDENCAP;
          else if (channels == 8)
            limitation = Ellemex.License.LicenseLimitationId.DTSHDLOSSLESSXXENCAPLIM;
          encoding = AudioEncoding.DTS;
          break;
        // The PCM and WMA variants set no limitation, so the caller's value stays as passed.
        case "LPCM":
        case "PCM":
          encoding = AudioEncoding.Lpcm;
          break;
        case "FLAC":
          encoding = AudioEncoding.Flac;
          limitation = Ellemex.License.LicenseLimitationId.EncodingFLACAudioFormat;
          break;
        case "VORBIS":
          encoding = AudioEncoding.Vorbis;
          limitation = Ellemex.License.LicenseLimitationId.OggVorbisEncoding;
          break;
        case "WMA":
        case "WMA_LL":
        case "WMA_VOICE9":
          encoding = AudioEncoding.Wma;
          break;
        default:
          break;
      }
      return encoding;
    }

    /// <summary>
    /// Always Unknown for streams read from a file.
    /// </summary>
    public AudioExtension Extension
    {
      get { return AudioExtension.Unknown; }
    }

    public string Language
    {
      get;
      private set;
    }

		public string TwoLetterLC
		{
			get;
			private set;
		}

    public Ellemex.License.LicenseLimitationId LicenseLimitation
    {
      get;
      private set;
    }

  }
}
