/*
 * Maps video and audio encodings to license limitation IDs and reports their license states, and
 * groups the encoders used for a set of media items under one base profile.
 * GetLicenseForAllProfileAttributes walks every registered video and audio attribute item, stores
 * its license state and marks it blocked. CreateEncoderContainer returns a DVD container, which
 * hands one encoder to every item, when the profile's video format is Mpeg2LibRecode, and a file
 * container otherwise. The file container creates extra per-title encoders on demand through its
 * indexer, and only those already resolved appear in Encoders and DumpSettings.
 */
using System.Linq;
using System.Collections.Generic;

using Ellemex.Recode.Encoding.PTT;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using System;

namespace Ellemex.Recode.Encoding
{
    public static class EncoderLicenseHandling
    {
        /// <summary>
        /// Get the state in the License for all formats
        /// </summary>
        public static void GetLicenseForAllProfileAttributes()
        {
            //Check video formats
            foreach (var videocodec in ProfileAttributeItem<VideoEncoding>.dict.Values)
            {
                // Passing false keeps these checks silent, so no upgrade dialog appears while
                // every format is refreshed.
                videocodec.LicenseLim = EncoderLicenseHandling.GetVideoEncoderLicenseState(videocodec.ID, false);
                // IsBlocked is true only when the state is LimNoHidden and the license helper
                // reports the limitation as disabled; any other state leaves it false.
                videocodec.IsBlocked = (videocodec.LicenseLim == RecodeLimitationState.LimNoHidden)
                    && (Recode.Helper.LicenseHelper.IsLimitationDisabled(EncoderLicenseHandling.GetVideoCodecLimitationID(videocodec.ID)));
            }
            //Check Audio formats
            foreach (var audiocodec in ProfileAttributeItem<AudioEncoding>.dict.Values)
            {
                // Channels is 0 here, which for DTS takes the combined check of both channel
                // variants in GetAudioEncoderLicenseState.
                audiocodec.LicenseLim = GetAudioEncoderLicenseState(audiocodec.ID, 0, false);
                audiocodec.IsBlocked = (audiocodec.LicenseLim == RecodeLimitationState.LimNoHidden)
                 && (Recode.Helper.LicenseHelper.IsLimitationDisabled(EncoderLicenseHandling.GetAudioCodecLimitationID(audiocodec.ID, 0)));
            }
        }
        /// <summary>
        /// Encodings without a case map to Irrelevant, and CheckLimitationID turns that into LimOK
        /// without asking the license helper.
        /// </summary>
        public static Ellemex.License.LicenseLimitationId GetVideoCodecLimitationID(VideoEncoding encoder)
        {
            switch (encoder)
            {
                case VideoEncoding.FDHQMPEG2Video:
                    return License.LicenseLimitationId.FDHQMPEG2VideoEncoder;
                case VideoEncoding.H_264:
                    return License.LicenseLimitationId.AVCVideoEncoder;
                // Both MPEG-2 variants share one limitation ID, so they always get the same
                // license state.
                case VideoEncoding.Mpeg2:
                case VideoEncoding.Mpeg2LibRecode:
                    return License.LicenseLimitationId.MPEG2VideoEncoder;
                case VideoEncoding.WMV9:
                    return License.LicenseLimitationId.WMVVideoEncoder;

            }
            return License.LicenseLimitationId.Irrelevant;
        }

        public static Ellemex.License.LicenseLimitationId GetAudioCodecLimitationID(AudioEncoding encoder, int channels)
        {
            switch (encoder)
            {
                case AudioEncoding.Mp2:
                    return License.LicenseLimitationId.MPEG1L2AudioEncoder;
                case AudioEncoding.Mp3:
                    return License.LicenseLimitationId.LAMP3AudioEncoder;
                case AudioEncoding.Mp3Pro:
                    return License.LicenseLimitationId.MP3ProEncoder;
                case AudioEncoding.Aac:
                    return License.LicenseLimitationId.AacEncoder;
                case AudioEncoding.AACLowComplexity128:
                    return License.LicenseLimitationId.AacLC128kEncoder;
                case AudioEncoding.Ac3:
                    return License.LicenseLimitationId.AC3AudioEncoder;
                case AudioEncoding.LCAac:
                    return License.LicenseLimitationId.AacLCEncoder;
                case AudioEncoding.HEAac:
                    return License.LicenseLimitationId.AacHEEncoder;
                case AudioEncoding.DTS:
                    // DTS is split by channel count: 2 maps to Dts1AudioEncoder, 6 to
                    // Dts5_1AudioEncoder, and any other count, such as 0 or 8, falls through to
                    // Irrelevant.
                    if (channels == 2)
                        return License.LicenseLimitationId.Dts1AudioEncoder;
                    else if (channels == 6)
                        return License.LicenseLimitationId.Dts5_1AudioEncoder;
                    return License.LicenseLimitationId.Irrelevant;
                case AudioEncoding.HaagenAAC:
                    return License.LicenseLimitationId.HeAacEncoder;
                case AudioEncoding.HaagenAAC_v2:
                    return License.LicenseLimitationId.HeAacv2Encoder;
                case AudioEncoding.mpeg4_aac_v1:   
                    return License.LicenseLimitationId.LCAacv1Encoder;
                case AudioEncoding.Wma:         
                    return License.LicenseLimitationId.WMAAudioEncoder;
                case AudioEncoding.AAC_Plus_v2:
                    return License.LicenseLimitationId.PlusAacEncoder;
            }
            return License.LicenseLimitationId.Irrelevant;
        }

        /// <summary>
        /// Only the five listed encodings are checked against the license. This list must match the
        /// cases in GetVideoCodecLimitationID, because an encoding mapped there but missing here
        /// would always report LimOK.
        /// </summary>
        public static Ellemex.Recode.CommonContracts.RecodeLimitationState GetVideoEncoderLicenseState(VideoEncoding encoder, bool showUpgradeDialog)
        {
            switch (encoder)
            {
                case VideoEncoding.FDHQMPEG2Video:
                case VideoEncoding.WMV9:
                case VideoEncoding.H_264:
                case VideoEncoding.Mpeg2:
                case VideoEncoding.Mpeg2LibRecode:
                    return CheckLimitationID(EncoderLicenseHandling.GetVideoCodecLimitationID(encoder), showUpgradeDialog);

                //The remaining ones should be supported always per default and are not available in the license
            }
            return Ellemex.Recode.CommonContracts.RecodeLimitationState.LimOK;
        }
        /// <summary>
        /// Returns the state of the limitation
        /// </summary>
        public static Ellemex.Recode.CommonContracts.RecodeLimitationState GetAudioEncoderLicenseState(AudioEncoding encoder, int channels, bool showUpgradeDialog)
        {
            // A channel count of 0 means the DTS variant is unknown, so the 2-channel and
            // 6-channel limitations are both queried.
            if (encoder == AudioEncoding.DTS && channels == 0)
            {
                var limit1ID = EncoderLicenseHandling.GetAudioCodecLimitationID(encoder, 2);
                var limitState1 = Recode.Helper.LicenseHelper.CheckLimitationState(limit1ID, true);
                var limit6ID = EncoderLicenseHandling.GetAudioCodecLimitationID(encoder, 6);
                var limitState6 = Recode.Helper.LicenseHelper.CheckLimitationState(limit6ID, true);

                // If both states are equal, that state is returned and at most one dialog is
                // shown, for the 2-channel ID. If they differ, for example 2-channel LimOK and
                // 6-channel limited, the result is LimOK and no dialog is shown.
                if (limitState1 == limitState6)
                {
                    // show only one dialog
                    if (showUpgradeDialog && limitState1 != RecodeLimitationState.LimOK)
                        Recode.Helper.LicenseHelper.AdvertiseButDontConsume(limit1ID);
                    return limitState1;
                }
                else
                {
                    return RecodeLimitationState.LimOK;
                }
            }
            return CheckLimitationID(EncoderLicenseHandling.GetAudioCodecLimitationID(encoder, channels), showUpgradeDialog);
        }
        /// <summary>
        /// Returns the state of the limitation
        /// </summary>
        public static Ellemex.Recode.CommonContracts.RecodeLimitationState CheckLimitationID(Ellemex.License.LicenseLimitationId limitationId, bool showUpgradeDialog)
        {
            // Irrelevant short-circuits to LimOK without a license query, so no dialog can follow
            // for it.
            Ellemex.Recode.CommonContracts.RecodeLimitationState eResult =
                (limitationId == License.LicenseLimitationId.Irrelevant) ? RecodeLimitationState.LimOK : Recode.Helper.LicenseHelper.CheckLimitationState(limitationId, true);
            // The dialog is only advertised when requested and the state is not LimOK, and the
            // returned state is the same whether or not it is shown.
            if (showUpgradeDialog && eResult != RecodeLimitationState.LimOK)
                Recode.Helper.LicenseHelper.AdvertiseButDontConsume(limitationId);
            return eResult;
        }
    }

    /// <summary>
    /// Encoder mapping file
    /// </summary>
    public abstract class EncoderContainer : IEncoderContainer
    {
        /// <summary>
        /// Subclass constructors set Default, and CreateEncoderContainer discards any container
        /// whose Default stayed null.
        /// </summary>
        public IEncoder Default { get; protected set; }
        public string ProfileGUID { get; private set; }
        public ContainerFormats ContainerID { get; private set; }

        protected EncoderContainer(RecodeBaseProfile baseProfile)
        {
            // Both values are read once, at construction.
            ProfileGUID = baseProfile.GUID;
            ContainerID = baseProfile.ContainerID.ID;
        }

        public static EncoderContainer CreateEncoderContainer(RecodeBaseProfile baseProfile, IMediaSource mediaSource)
        {
            EncoderContainer encoders = null;

            // use a dvd container for the DVD profile, default otherwise
            if (baseProfile.VideoFormatID.ID == VideoEncoding.Mpeg2LibRecode)
            {
                encoders = new PttDvdEncoderContainer(baseProfile);
            }
            else
            {
                encoders = new PttFileEncoderContainer(baseProfile, mediaSource);
            }

            // A container whose constructor left Default null is not returned, so callers receive
            // either null or a container with a default encoder.
            if (encoders == null || encoders.Default == null)
            {
                return null;
            }

            return encoders;
        }

    #region IEncoderContainer members

        public virtual void InitEncoderForItem(IItem item)
        {
            // do nothing by default
        }

        /// <summary>
        /// Gets the encoder used for the given media item.
        /// </summary>
        public abstract IEncoder this[IItem mediaItem] { get; }
    
        public abstract IEnumerable<IEncoder> Encoders { get; }

    #endregion

        public abstract string DumpSettings();
    }

    /// <summary>
    /// Container of the encoders with the same profile.
    /// Supports freashly changed audio rates if previously set audio rate is unsupported.
    /// </summary>
    public class PttFileEncoderContainer : EncoderContainer
    {
        /// <summary>
        /// Per-title encoders, keyed by the item's UniqueId. Only titles whose audio differs from
        /// the profile get an entry, so the map may stay empty.
        /// </summary>
        private Dictionary<string, IEncoder> _encodersMap = new Dictionary<string, IEncoder>();
        private RecodeBaseProfile _baseProfile;
        private IMediaSource _mediaSource;
        /// <summary>
        /// Fixed at construction, so titles that appear later do not change whether the indexer's
        /// single-title shortcut applies.
        /// </summary>
        private int _titlesCount;

        public PttFileEncoderContainer(RecodeBaseProfile baseProfile, IMediaSource mediaSource)
            : base(baseProfile)
        {
            _baseProfile = baseProfile;
            _mediaSource = mediaSource;

            _titlesCount = (mediaSource.MediaTitles(false) as IEnumerable<PttItem>).Count();

            // The default encoder is created with 100 as the second argument, while per-title
            // encoders get the item's audio stream count and the DVD container passes 1.
            var pttEncoder = EncoderFactory.CreateEncoder(baseProfile, 100);
            Default = pttEncoder;
        }

        public override string DumpSettings()
        {
            string strSettings = string.Empty;

            if (Default != null)
            {
                // The default encoder is listed first, then one "Media Title" block per cached
                // encoder, labelled with the item's UniqueId.
                strSettings += "Default Encoder" + "\n" + Default.DumpSettings() + "\n\n";
            }

            foreach (var item in _encodersMap)
            {
                strSettings += string.Format("Media Title {0}\n{1}\n\n", item.Key, item.Value.DumpSettings());
            }

            return strSettings;
        }

    #region IEncoderContainer members
        public override IEncoder this[IItem mediaItem]
        {
            get
            {
                if (mediaItem == null)
                {
                    return null;
                }

                // With exactly one title every item gets Default directly: there is no lookup, no
                // SetProfile call, and the map stays untouched.
                if (_titlesCount == 1)
                {
                    return Default;
                }

                IEncoder encoder;
                // Only dedicated encoders are cached. An item whose audio matches the profile is
                // not stored, so each later lookup repeats the audio scan and the SetProfile call
                // for it.
                if (!_encodersMap.TryGetValue(mediaItem.UniqueId, out encoder))
                {
                    // Collects every descendant that is an audio stream carrying its own audio
                    // attributes, at any depth below the item.
                    var audioStreams = mediaItem.Descendants().Where(a => (a is IAudioStreamWithProfile)).
                                               Select(a => a as IAudioStreamWithProfile).ToArray();

                    foreach (var audioItem in audioStreams)
                    {
                        // The first stream whose attributes differ from the profile audio triggers
                        // a dedicated encoder. For example, a title with three audio streams, one
                        // of them differing, gets an encoder created with count 3, which is cached
                        // and whose profile is pushed onto the item.
                        if (!audioItem.AudioAttributes.IsEqualTo(_baseProfile.Audio))
                        {
                            encoder = EncoderFactory.CreateEncoder(_baseProfile, audioStreams.Count());
                            _encodersMap[mediaItem.UniqueId] = encoder;

                            // The new encoder's properties are filled in from the item, viewed as
                            // a stream container.
                            EncoderFactory.SetEncoderProperties(encoder, _baseProfile, mediaItem as IStreamContainer);
                            (mediaItem as PttItem).SetProfile((encoder as PttEncoder).Profile);
                            return encoder;
                        }
                    }

                    (mediaItem as PttItem).SetProfile((Default as PttEncoder).Profile);
                    // If there are no audio streams or they all match, the item takes the default
                    // profile and Default is returned without caching.
                    return Default;
                }

                return encoder;
            }
        }

        /// <summary>
        /// Primes encoders ahead of use. Stream containers other than DVD menus go through the
        /// indexer, multi-angle titles prime each immediate stream-container child, and any other
        /// item does nothing.
        /// </summary>
        public override void InitEncoderForItem(IItem item)
        {
            if (item == null)
            {
                return;
            }

            if (item is IStreamContainer && !(item is IDvdMenu))
            {
                // The result is discarded; the call is made for its side effects of caching a
                // dedicated encoder and setting the item's profile.
                var encoder = this[item];
                return;
            }

            if (item is IMultiAngleTitle)
            {
                // Only immediate children are visited, so stream containers nested deeper under
                // the multi-angle title are not primed here.
                foreach (var streamContainer in item.ImmediateChildren())
                {
                    // Init multi angle encoders, PTT header pos needs to be adjusted
                    if (streamContainer is IStreamContainer)
                    {
                        var encoder = this[streamContainer];
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields the cached per-title encoders, then Default last. Resolving a new item
        /// through the indexer while this is being enumerated changes the dictionary
        /// mid-enumeration, which makes the enumeration throw.
        /// </summary>
        public override IEnumerable<IEncoder> Encoders
        {
            get 
            {
                foreach (var enoder in _encodersMap.Values)
                {
                    yield return enoder;
                }

                if (Default != null)
                {
                    yield return Default;
                }
            }
        }
    #endregion
    }

    /// <summary>
    /// Container using a single default encoder for all items
    /// </summary>
    public class PttDvdEncoderContainer : EncoderContainer
    {
        /// <summary>
        /// One encoder, created with a count of 1, serves every item in this container.
        /// </summary>
        public PttDvdEncoderContainer(RecodeBaseProfile baseProfile) : base(baseProfile)
        {
            Default = EncoderFactory.CreateEncoder(baseProfile, 1);
        }

        public override string DumpSettings()
        {
            return Default == null ? string.Empty : Default.DumpSettings();
        }

    #region IEncoderContainer members
        /// <summary>
        /// Every item, including null, gets Default, and unlike the file container the item's
        /// profile is never set.
        /// </summary>
        public override IEncoder this[IItem mediaItem]
        {
            get
            {
                return this.Default;
            }
        }

        public override IEnumerable<IEncoder> Encoders
        {
            // Always yields exactly one element, Default, even when it is null.
            get { yield return this.Default; }
        }
    #endregion
    }
}
