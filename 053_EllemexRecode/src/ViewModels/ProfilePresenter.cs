using System.Windows.Threading;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Helper;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// A profile as the profile list of a job list offers it: the profile, whether the
    /// job's settings were changed by hand from it (custom mode), and whether the licence allows
    /// its codecs.
    /// </summary>
    public class ProfilePresenter : NotifyPropertyBase
    {
        private bool _customMode;
        private RecodeLimitationState _licenseState;

        public ProfilePresenter(RecodeBaseProfile profileInfo, RecodeBaseProfile masterInfo, bool customMode)
        {
            ProfileInfo = profileInfo;
            _customMode = customMode;
            _licenseState = LicenseStateOf(profileInfo);
        }

        public RecodeBaseProfile ProfileInfo { get; private set; }

        /// <summary>
        /// Whether the job's settings differ from the profile's.
        /// </summary>
        public bool CustomMode
        {
            get { return _customMode; }
            set
            {
                _customMode = value;
                OnPropertyChanged("CustomMode");
            }
        }

        /// <summary>
        /// Whether the licence allows the profile's video and audio codecs.
        /// </summary>
        public bool AllowedByLicense
        {
            get { return _licenseState == RecodeLimitationState.LimOK; }
        }

        /// <summary>
        /// Whether the profile is offered at all: a codec the licence hides hides the profile.
        /// </summary>
        public bool IsVisible
        {
            get { return _licenseState != RecodeLimitationState.LimNoHidden; }
        }

        /// <summary>
        /// Asks the licence again (on the dispatcher's thread) whether the profile may be chosen.
        /// </summary>
        public void CheckIfProfileIsSelectable(Dispatcher dispatcher)
        {
            DispatcherHelper.InvokeAccessAction(dispatcher, () =>
            {
                _licenseState = LicenseStateOf(ProfileInfo);
                OnPropertyChanged("AllowedByLicense");
            });
        }

        /// <summary>
        /// The profile to take the job's settings from.
        /// </summary>
        public RecodeBaseProfile Select()
        {
            return ProfileInfo;
        }

        public override string ToString()
        {
            return ProfileInfo != null ? ProfileInfo.LocalizedProfileName : string.Empty;
        }

        private static RecodeLimitationState LicenseStateOf(RecodeBaseProfile profile)
        {
            if (profile == null)
            {
                return RecodeLimitationState.LimNoHidden;
            }
            var video = EncoderLicenseHandling.GetVideoEncoderLicenseState(profile.VideoFormatID.ID, false);
            var audio = EncoderLicenseHandling.GetAudioEncoderLicenseState(profile.Audio.AudioFormatID.ID, (int)profile.Audio.AudioChannelID.ID, false);
            if (video == RecodeLimitationState.LimNoHidden || audio == RecodeLimitationState.LimNoHidden)
            {
                return RecodeLimitationState.LimNoHidden;
            }
            return video == RecodeLimitationState.LimOK && audio == RecodeLimitationState.LimOK ? RecodeLimitationState.LimOK : RecodeLimitationState.LimNo;
        }
    }
}
