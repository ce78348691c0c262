using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.MediaInfo;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The profile editor: a working copy of the profile (CurrentProfile) that the editor changes,
    /// the profile edited (OriginalProfile), its master profile and the encoder that tells which
    /// values are possible. The edits reach the profile with UpdateProfile.
    /// </summary>
    public class EditProfileVM : ViewModelBase
    {
        private bool _profileIsChanged;
        private string _editProfileCaption;

        public EditProfileVM(RecodeBaseProfile currentProfile, IEncoder encoder, IVideoMediaInfo mediaInfo, IMediaSource mediaSource, bool editExistingProfile)
        {
            OriginalProfile = currentProfile;
            CurrentProfile = new RecodeBaseProfile();
            CurrentProfile.CopyFrom(currentProfile, true);
            MasterProfile = RecodeJobManager.GetMasterProfile(currentProfile) ?? currentProfile;
            Encoder = encoder;
            EditExistingProfile = editExistingProfile;
            _editProfileCaption = currentProfile.LocalizedProfileName;
        }

        public RecodeBaseProfile OriginalProfile { get; private set; }
        public RecodeBaseProfile CurrentProfile { get; private set; }
        public RecodeBaseProfile MasterProfile { get; private set; }
        public IEncoder Encoder { get; private set; }

        /// <summary>
        /// Whether an existing profile is edited (else a new one is being made).
        /// </summary>
        public bool EditExistingProfile { get; private set; }

        public bool ProfileIsChanged
        {
            get { return _profileIsChanged; }
            set
            {
                _profileIsChanged = value;
                ReportPropertyChanged("ProfileIsChanged");
            }
        }

        public string EditProfileCaption
        {
            get { return _editProfileCaption; }
            set
            {
                _editProfileCaption = value;
                ReportPropertyChanged("EditProfileCaption");
            }
        }

        /// <summary>
        /// Whether the profile is encoded with the suite's own H.264/HEVC encoder, which has the
        /// encoder tools settings.
        /// </summary>
        public bool IsEllemexDigital
        {
            get { return CurrentProfile.VideoFormatID.ID == VideoEncoding.H_264 || CurrentProfile.VideoFormatID.ID == VideoEncoding.HEVC; }
        }

        /// <summary>
        /// The licence state of editing and saving encoder profiles.
        /// </summary>
        public RecodeLimitationState IsSaveProfilesLicensed
        {
            get { return LicenseHelper.CheckLimitationState(LicenseLimitationId.EditingEncoderProfiles, true); }
        }

        /// <summary>
        /// Gives the profile edited the edits; with saveToStoredProfile the stored profile of the
        /// user with the same GUID gets them too.
        /// </summary>
        public void UpdateProfile(bool saveToStoredProfile)
        {
            OriginalProfile.CopyFrom(CurrentProfile, true);
            if (saveToStoredProfile)
            {
                var stored = JobStack.JobManager.GetProfileByGUID(OriginalProfile.GUID);
                if (stored != null && stored != OriginalProfile && stored.IsUserDefined)
                {
                    stored.CopyFrom(CurrentProfile, true);
                }
            }
        }

        /// <summary>
        /// Makes the working copy the profile given (with its GUID when withGUID is set).
        /// </summary>
        public void UpdateCurrentProfile(RecodeBaseProfile profile, bool withGUID)
        {
            if (profile == null)
            {
                return;
            }
            CurrentProfile.CopyFrom(profile, withGUID);
            ReportPropertyChanged("CurrentProfile");
        }

        public void SaveProfilesToXml()
        {
            JobStack.JobManager.SaveProfiles();
        }

        /// <summary>
        /// The editor was closed.
        /// </summary>
        public void OnUnloaded()
        {
            Encoder = null;
        }
    }
}
