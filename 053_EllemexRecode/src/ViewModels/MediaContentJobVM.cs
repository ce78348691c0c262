/*
 * View-model base for one recoding job over imported media. It holds the job's media source,
 * encoder container, profile selection and output path, and exposes them to WPF bindings through
 * ReportPropertyChanged. UpdateEncoder rebuilds or refreshes the encoder container after a profile
 * change and pushes per-title encoder settings, bitrate and estimated size back into the media
 * source. Before a job starts, CanStart and CheckTargetSize run checks for license, stream counts,
 * MP3HD length and target size; they show dialogs and return Cancel when the user must act. A
 * nested-update counter delays UpdateState until the outermost update ends, and RestoreFromCache
 * locks PttCompressableItem updates while it reloads.
 */
namespace Ellemex.Recode.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using Ellemex.Framework.Toolkit;
    using Ellemex.Framework.UXLibrary.Dialogs;
    using Ellemex.License;
    using Ellemex.Recode.CommonContracts;
    using Ellemex.Recode.CommonContracts.Encoding;
    using Ellemex.Recode.Dialogs;
    using Ellemex.Recode.Encoding;
    using Ellemex.Recode.Encoding.PTT;
    using Ellemex.Recode.Helper;
    using Ellemex.Recode.Helper.Serializer;
    using Ellemex.Recode.JobManager;
    using Ellemex.Recode.MediaInfo;
    using Ellemex.Recode.Properties;
    using Ellemex.Recode.Resources;

    /// <summary>
    /// Abstract base. Subclasses supply PreviewOrEditVideo, ShowOverlay, OnQualityChanged,
    /// UpdateState and the IDataErrorInfo indexer, which all do nothing or return empty here.
    /// </summary>
    public abstract class MediaContentJobVM : JobVMBase, IDataErrorInfo, INestedUpdate
    {
        #region Public methods

        /// <summary>
        /// Returns true only when the video encoder and the audio encoder of the current base
        /// profile both report LimOK. Video is checked first, so a rejected video codec returns
        /// false without querying audio. showUpgradeDialog is passed unchanged to both license
        /// checks.
        /// </summary>
        public bool CodecsAcceptedByLicense(bool showUpgradeDialog)
        {
            if (EncoderLicenseHandling.GetVideoEncoderLicenseState(CurrentBaseProfileInfo.VideoFormatID.ID, showUpgradeDialog) != RecodeLimitationState.LimOK)
            {
                return false;
            }

            // The channel setting's enum value is cast to int and passed as the channel count to
            // the audio license check, unless the case below replaces it.
            int audioChannels = (int)CurrentBaseProfileInfo.Audio.AudioChannelID.ID;

            // Only when the profile keeps the selected audio format with the original channels,
            // and media info is loaded, does the source's real channel count replace the enum
            // value.
            if (CurrentBaseProfileInfo.Audio.AudioFormatID.ID == Ellemex.Recode.CommonContracts.Encoding.AudioEncoding.SelectedAudio && CurrentBaseProfileInfo.Audio.AudioChannelID.ID == AudioChannel.KeepOriginal && MediaInfo != null)
            {
                // consider default as this media interprets it (used in compiled profiles)
                audioChannels = MediaInfo.AudioChannels;
            }

            return EncoderLicenseHandling.GetAudioEncoderLicenseState(CurrentBaseProfileInfo.Audio.AudioFormatID.ID, audioChannels, showUpgradeDialog) == RecodeLimitationState.LimOK;
        }

        /// <summary>
        /// Called when UpdateReferenceCounter drops to zero and at the end of RestoreFromCache;
        /// subclasses put validation here.
        /// </summary>
        public virtual void UpdateState()
        {
            // Do nothing here, for validation and such
        }

        /// <summary>
        /// A null profile does nothing. A new encoder container is built only when none exists or
        /// the profile GUID or container differs from the current one. Otherwise the existing
        /// container is kept and only refreshed by the block below.
        /// </summary>
        public virtual void UpdateEncoder(RecodeBaseProfile baseProfile)
        {
            if (baseProfile != null)
            {
                if ((Encoder == null) || (Encoder.ProfileGUID != baseProfile.GUID) || (Encoder.ContainerID != baseProfile.ContainerID.ID))
                {
                    // Get default attributes from old encoder & profile and seed to new encoder & profile
                    MediaSource.SetDefaultAudioAttributes(baseProfile, Encoder != null);

                    // Get new encoder for current profile 
                    Encoder = EncoderContainer.CreateEncoderContainer(baseProfile, MediaSource);

                    // CreateEncoderContainer can return null. In that case the profile is not
                    // pushed into the source, and the else branch below logs an error.
                    if (Encoder != null)
                    {
                        MediaSource.SetEncoderProfile(Encoder);
                    }
                }

                // This refresh runs for both new and reused containers, so profile edits that keep
                // GUID and container still reach every title's encoder.
                if ((Encoder != null))
                {
                    // Ensure encoder properties are up to date with current profile
                    foreach (PttItem menuItem in MediaSource.MediaTitles(true))
                    {
                        // Indexing the container by title yields that title's encoder. Titles
                        // whose encoder is not a PttEncoder, or has no profile, are left
                        // untouched.
                        var pttEncoder = Encoder[menuItem] as PttEncoder;

                        if (pttEncoder != null && pttEncoder.Profile != null)
                        {
                            EncoderFactory.SetEncoderProperties(pttEncoder, baseProfile, menuItem as IStreamContainer);
                        }
                    }

                    // Applies only to bitrate-driven modes with fit-to-target output. The target
                    // size value (OutputFitToTargetSizeID.NumValue) and the source are used to
                    // derive the bitrate before the size estimate below reads it.
                    if ((baseProfile.VideoBitRateModeID.ID != BitrateMode.QualityBased) && (baseProfile.OutputSizeTypeID.ID == OutputSizeTypes.FitToTarget))
                    {
                        // Hack to ensure Bitrate is set before doing Size Estimation
                        EncoderFactory.SetFitToTargetBitrate(Encoder, baseProfile.OutputFitToTargetSizeID.NumValue, MediaSource);
                    }

                    // Recomputes the source's estimated size from the encoders just configured.
                    // ExceedsTargetSize later reads this result through CompressedSize.
                    MediaSource.UpdateEstimatedSize();

                    // ugly special case to ensure that quality is shown correctly
                    if (baseProfile.VideoFormatID.ID != VideoEncoding.Unknown && baseProfile.OutputSizeTypeID.ID != OutputSizeTypes.SetQuality)
                    {
                        // Bitrate-driven modes read the quality back through GetQualityValue.
                        // Quality-based mode copies the encoder's VBR quality only when the
                        // encoder supports it. Both setters write into the profile and call
                        // OnQualityChanged. Audio-only profiles and SetQuality output skip this
                        // step.
                        if (baseProfile.VideoBitRateModeID.ID != BitrateMode.QualityBased)
                        {
                            CurrentVideoQuality = Encoder.Default.GetQualityValue();
                        }
                        else if (Encoder.Default.Video.Quality.IsSupported)
                        {
                            CurrentVBRVideoQuality = Encoder.Default.Video.Quality.Value;
                        }
                    }

                    // Clearing the cached view makes VideoBitRateModes rebuild against the new
                    // encoder's supported modes on its next read.
                    _videoBitRateModes = null;
                    ReportPropertyChanged("VideoBitRateModes");
                    ReportPropertyChanged("Encoder");
                    ReportPropertyChanged("MediaSource");
                }
                else
                {
                    Logger.Error("No valid encoder set!");
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: base check, stream selection
        /// with auto-correction offered, encoder existence, then the MP3HD length limit. A base
        /// result other than Yes is returned as is; every later failure returns Cancel.
        /// </summary>
        public override RecodeCanStart CanStart()
        {
            var result = base.CanStart();
            if (result != RecodeCanStart.Yes)
            {
                return result;
            }

            // Passing true lets IsSelectionOK offer to remove excess streams instead of only
            // refusing.
            if (!IsSelectionOK(true))
            {
                return RecodeCanStart.Cancel;
            }

            if (Encoder == null)
            {
                RecodeMessageBox.Show("Encoder object was not created!", "Error", null);
                return RecodeCanStart.Cancel;
            }

            if (CurrentBaseProfileInfo.Audio.AudioFormatID.ID == Ellemex.Recode.CommonContracts.Encoding.AudioEncoding.Mp3HD)
            {
                // issue 10103
                // well that's odd: disallow MP3HD encoding for a longest playback length larger than 45 min
                long length = MediaSource.Descendants().Where(i => (i is IAudioStream) && i.Enabled).Select(i => (i as IAudioStream).Duration).DefaultIfEmpty(0L).Max();
                // Only enabled audio streams count, and the longest one decides. With no enabled
                // audio stream, DefaultIfEmpty yields 0 and the check passes. The limit 45 * 60 *
                // 1000 = 2,700,000, which is 45 minutes when durations are in milliseconds.
                if (length > 45 * 60 * 1000)
                {
                    RecodeMessageBox.ShowLocalized("idsDlgMessageMp3HdFileLimit", "idsDlgCaptionMp3HdFileLimit", null);
                    return RecodeCanStart.Cancel;
                }
            }

            return RecodeCanStart.Yes;
        }

        /// <summary>
        /// SetQuality output skips the size check entirely. Otherwise, an estimate above the target
        /// shows the dialog. Every path after the dialog returns Cancel, and RemoveContent also
        /// opens an overlay for the current rip mode so the user can deselect content.
        /// </summary>
        public RecodeCanStart CheckTargetSize(RippingMode currentRipMode)
        {
            var doStartEncode = CurrentBaseProfileInfo.OutputSizeTypeID.ID == OutputSizeTypes.SetQuality;
            if (!doStartEncode && ExceedsTargetSize)
            {
                TargetSizeExceededDlg dlg = new TargetSizeExceededDlg(currentRipMode);
                dlg.Owner = Application.Current.MainWindow;
                dlg.ShowDialog();

                switch (dlg.Result)
                {
                    case TargetSizeExceededSelection.RemoveContent:
                        switch (currentRipMode)
                        {
                            case RippingMode.CustomMode:
                                ShowOverlay("MainViewMode.RipDvdCustomOverlay");
                                return RecodeCanStart.Cancel;
                            case RippingMode.MainMovie:
                                // In main-movie mode, the overlay is chosen by counting the main
                                // movies' immediate children: exactly one child gives the
                                // single-movie overlay, any other count the several-movies
                                // overlay.
                                if ((MediaSource as Ellemex.Recode.CommonContracts.IDvdMediaSource).MainMovies.ImmediateChildren().Count() == 1)
                                {
                                    ShowOverlay("MainViewMode.RipDvdMainMovieOverlay");
                                }
                                else
                                {
                                    ShowOverlay("MainViewMode.RipDvdSeveralMainMoviesOverlay");
                                }

                                break;
                            case RippingMode.EntireDisc:
                                ShowOverlay("MainViewMode.RipDvdEntireDiscOverlay");
                                break;
                        }

                        break;
                    case TargetSizeExceededSelection.ChangeTargetSize:
                        return RecodeCanStart.Cancel;
                }

                // Reached after RemoveContent and after any result not handled above, so the start
                // is always cancelled once the dialog was shown.
                return RecodeCanStart.Cancel;
            }

            return RecodeCanStart.Yes;
        }

        /// <summary>
        /// Reads the stored stream selection from the Job into MediaSource. The media must already
        /// be imported, because the selection is applied to the source's items.
        /// </summary>
        public virtual void LoadMediaSourceSelectionFromJob()
        {
            MediaSourceItemSerializer.Read(MediaSource, Job);
        }

        /// <summary>
        /// Counterpart of LoadMediaSourceSelectionFromJob: writes the source's current selection
        /// into the Job through the same serializer.
        /// </summary>
        public virtual void SaveMediaSourceSelectionToJob()
        {
            MediaSourceItemSerializer.Write(MediaSource, Job);
        }

        public override void RestoreFromCache()
        {
            // Updates on compressable items stay locked while the base restore, selection load and
            // UpdateState run. They are released only after the whole sequence finishes.
            PttCompressableItem.LockUpdates();
            base.RestoreFromCache();

            // Media must be imported before restoring selection, so it is only called from MainViewModel.cs after MediaImported()
            LoadMediaSourceSelectionFromJob();
            UpdateState();
            PttCompressableItem.UnlockUpdates();
        }
        /// <summary>
        /// First requires at least one enabled stream of the kind the profile produces; for video,
        /// the stream's parent must be enabled too. For output other than DVD, it then compares
        /// each title's selected audio and subtitle counts with that title's encoder limits.
        /// Returns false when the user must act or refuses the correction.
        /// </summary>
        public bool IsSelectionOK(bool tryAutoCorrection = false)
        {
            if (IsAudioOnlyProfile)
            {
                var isMissingAudioTracksSelection = !MediaSource.Descendants().Where(a => a is IAudioStream && a.Enabled).Select(a => a as IAudioStream).Any();

                if (isMissingAudioTracksSelection)
                {
                    RecodeMessageBox.Show(string.Format(StringLoader.LoadString("idsMissingAudioTracks"), Name), StringLoader.LoadString("idsAudioSettings"), null);
                    return false;
                }
            }
            else
            {
                var isMissingVideoTracksSelection = !MediaSource.Descendants().Where(a => a is IVideoStream && a.Enabled && a.Parent.Enabled).Select(a => a as IVideoStream).Any();

                if (isMissingVideoTracksSelection)
                {
                    RecodeMessageBox.Show(string.Format(StringLoader.LoadString("idsMissingVideoTracks"), Name), StringLoader.LoadString("idsVideoSettings"), null);
                    return false;
                }
            }
            // Once the user accepts the removal for one title, later titles are corrected without
            // asking again.
            bool answerDialogForAnyMenu = false;

            if (OutputIsDVD == false)
            {
                foreach (PttItem menuItem in MediaSource.MediaTitles(true))
                {
                    IEncoder encoder = Encoder[menuItem];
                    if (encoder != null)
                    {
                        // For audio-only profiles the subtitle count is not checked, and
                        // maxSubPictures stays 0.
                        int maxSubPictures = 0;

                        bool tooManySubtitles = false;
                        if (CurrentBaseProfileInfo.VideoFormatID.ID != VideoEncoding.Unknown)
                        {
                            maxSubPictures = encoder.Video.MaxSubtitleStreamsSupported;
                            tooManySubtitles = menuItem.SelectedSubtitles() > maxSubPictures;
                        }

                        // For this one device profile GUID, and for BD rip jobs, the audio stream
                        // limit is 1 no matter what the encoder supports.
                        var iPodHackId = CurrentBaseProfileInfo.DeviceGUID == "E570881B-DDF2-421F-A546-2D6BEFB9489E"; // MiniProfile for iPod 60 MB
                        int maxNumberAudiostreams = (iPodHackId || this is RipBDJobVM) ? 1 : encoder.MaxAudioStreamsSupported;
                        // Example: an encoder limit of 2 with 3 selected audio tracks makes
                        // tooManyAudiostreams true; 2 selected tracks would pass.
                        bool tooManyAudiostreams = menuItem.SelectedAudioTracks() > maxNumberAudiostreams;
                        if (tooManyAudiostreams || tooManySubtitles)
                        {
                            string dialogMessage = string.Empty;
                            string dialogCaption = string.Empty;

                            if (tryAutoCorrection)
                            {
                                dialogMessage = Name + ":\n" + StringLoader.LoadString("idsDlgMessageTooManyStreams");
                                dialogCaption = StringLoader.LoadString("idsDlgCaptionTooManyStreams");

                                // The checkbox writes straight into the QuietRemoveExtraStreams
                                // setting through the ref argument. Accepting, now or for an
                                // earlier title, trims the streams down to the limits. Cancelling
                                // fails the whole check.
                                if (answerDialogForAnyMenu || RecodeMessageBox.ShowOkCancelWithCheckbox(dialogMessage, dialogCaption, ref Settings.Default.Options.Warnings.QuietRemoveExtraStreams, PredefinedButtonId.Ok))
                                {
                                    answerDialogForAnyMenu = true;

                                    if (tooManySubtitles)
                                    {
                                        DvdHelper.RemoveSubtitlesAutomatically(menuItem, maxSubPictures);
                                    }

                                    if (tooManyAudiostreams)
                                    {
                                        DvdHelper.RemoveAudiostreamsAutomatically(menuItem, maxNumberAudiostreams);
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                // Create Dialog
                                if (tooManyAudiostreams && tooManySubtitles)
                                {
                                    // With both limits exceeded, maxSubPictures decides the text.
                                    // When subtitles are supported, both limits are shown; when
                                    // the encoder allows no subtitles (0), only the audio limit is
                                    // shown.
                                    dialogCaption = StringLoader.LoadString("idsDlgCaptionTooManyAudioSubStreams");
                                    dialogMessage = Name + ":\n" + ((maxSubPictures > 0) ? string.Format(StringLoader.LoadString("idsDlgMessageTooManyAudioSubStreams"), maxNumberAudiostreams, maxSubPictures) : string.Format(StringLoader.LoadString("idsDlgMessageTooManyAudioStreamsNoSubtitles"), maxNumberAudiostreams));
                                }
                                else if (tooManyAudiostreams)
                                {
                                    dialogMessage = Name + ":\n" + string.Format(StringLoader.LoadString("idsDlgMessageTooManyAudioStreams"), maxNumberAudiostreams);
                                    dialogCaption = StringLoader.LoadString("idsDlgCaptionTooManyAudioStreams");
                                }
                                else
                                {
                                    dialogCaption = StringLoader.LoadString("idsDlgCaptionTooManySubStreams");
                                    dialogMessage = Name + ":\n" + string.Format(StringLoader.LoadString("idsDlgMessageTooManySubStreams"), maxSubPictures);
                                }

                                // End: Create Dialog
                                RecodeMessageBox.Show(dialogMessage, dialogCaption, null);

                                // Without auto-correction, the first offending title shows its
                                // message and stops the check; later titles are not examined.
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }
        #endregion

        #region Private methods and fields

        private readonly object _syncObject = new object();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Resolves the master profile, then marks the job's base profile available only if a
        /// profile with the same GUID (ignoring case) is in the manager's list. Otherwise
        /// IsAvailable stays false, and CurrentBaseProfileName shows the unavailable text.
        /// </summary>
        public MediaContentJobVM(RecodeJob job)
                : base(job)
        {
            CurrentMasterProfileInfo = RecodeJobManager.GetMasterProfile(Job.BaseProfile);

            string oldProfileGuid = Job.BaseProfile.GUID;
            Job.BaseProfile.IsAvailable = false;

            foreach (RecodeBaseProfile baseProfile in JobStack.JobManager.AllBaseProfiles)
            {
                if (baseProfile.GUID.Equals(oldProfileGuid, StringComparison.InvariantCultureIgnoreCase))
                {
                    Job.BaseProfile.IsAvailable = true;
                    break;
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Raises the change notification only when the value actually changes.
        /// </summary>
        public bool IsSourceInfoExpanded
        {
            get
            {
                return _isSourceInfoExpanded;
            }

            set
            {
                if (_isSourceInfoExpanded != value)
                {
                    _isSourceInfoExpanded = value;
                    ReportPropertyChanged("IsSourceInfoExpanded");
                }
            }
        }

        private bool _isSourceInfoExpanded;

        /// <summary>
        /// Without a job, this falls back to the base text; otherwise it is "ListItem" followed by
        /// the job's GUID.
        /// </summary>
        public override string ToString()
        {
            if (Job is null)
            {
                return base.ToString();
            }

            return "ListItem" + Job.GUID;
        }

        /// <summary>
        /// Unlike IsSourceInfoExpanded, this raises the notification on every set, even when the
        /// value is unchanged; IsFitToTarget below does the same.
        /// </summary>
        public bool IsManualSetQuality
        {
            get
            {
                return _isManualSetQuality;
            }

            set
            {
                _isManualSetQuality = value;
                ReportPropertyChanged("IsManualSetQuality");
            }
        }

        private bool _isManualSetQuality;
        
        public bool IsFitToTarget
        {
            get
            {
                return _isFitToTarget;
            }

            set
            {
                _isFitToTarget = value;
                ReportPropertyChanged("IsFitToTarget");
            }
        }

        private bool _isFitToTarget;
        
        /// <summary>
        /// Setting a different item calls InitEncoderForItem on it before notifying, so Encoder
        /// must be set first.
        /// </summary>
        public IItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    Encoder.InitEncoderForItem(value);
                    ReportPropertyChanged("SelectedItem");
                }
            }
        }

        private IItem _selectedItem;

        public IMediaInfo MediaInfo
        {
            get
            {
                return _mediaInfo;
            }

            set
            {
                _mediaInfo = value;
                ReportPropertyChanged("MediaInfo");
            }
        }

        private IMediaInfo _mediaInfo;

        public bool IsMediaImported
        {
            get
            {
                return _isMediaImported;
            }
            set
            {
                _isMediaImported = value;
                ReportPropertyChanged("IsMediaImported");
            }
        }
        private bool _isMediaImported;

        public virtual EncoderContainer Encoder
        {
            get
            {
                return _encoder;
            }

            set
            {
                _encoder = value;
                ReportPropertyChanged("Encoder");
            }
        }

        private EncoderContainer _encoder;

        public IMediaSource MediaSource
        {
            get
            {
                return _mediaSource;
            }

            set
            {
                _mediaSource = value;
                ReportPropertyChanged("MediaSource");
            }
        }

        private IMediaSource _mediaSource;

        /// <summary>
        /// Example: ResolutionX 1280 and ResolutionY 720 give "1280 x 720". Returns an empty string
        /// when there is no profile.
        /// </summary>
        public string EstimatedResolution
        {
            get
            {
                if (CurrentBaseProfileInfo != null)
                {
                    return string.Format("{0} x {1}", CurrentBaseProfileInfo.ResolutionX, CurrentBaseProfileInfo.ResolutionY);
                }

                return "";
            }
        }

        /// <summary>
        /// Has no backing field: reads and writes go straight to Job.Device.
        /// </summary>
        public RecodeDevice CurrentDevice
        {
            set
            {
                Job.Device = value;
                ReportPropertyChanged("CurrentDevice");
            }

            get
            {
                return Job.Device;
            }
        }

        /// <summary>
        /// The setter copies the given values into the job's existing BaseProfile object instead of
        /// replacing it, then re-resolves the master profile and runs OnCurrentProfileHasChanged. A
        /// null value skips the copy, but the four notifications are still raised.
        /// </summary>
        public virtual RecodeBaseProfile CurrentBaseProfileInfo
        {
            set
            {
                if (value != null)
                {
                    Job.BaseProfile.CopyFrom(value, true);

                    CurrentMasterProfileInfo = RecodeJobManager.GetMasterProfile(Job.BaseProfile);
                    OnCurrentProfileHasChanged();
                }

                ReportPropertyChanged("CurrentBaseProfileInfo");
                ReportPropertyChanged("CurrentBaseProfileName");
                ReportPropertyChanged("JobDescription");
                ReportPropertyChanged("OutputIsDVD");
            }

            get
            {
                return Job.BaseProfile;
            }
        }

        /// <summary>
        /// Shows the localized unavailable text when the constructor found no matching profile,
        /// otherwise the profile's own name. Requires a non-null profile.
        /// </summary>
        public string CurrentBaseProfileName
        {
            get
            {
                if (!CurrentBaseProfileInfo.IsAvailable)
                {
                    return StringLoader.LoadString("idsUnavailable");
                }

                return CurrentBaseProfileInfo.ProfileName;
            }
        }

        public virtual RecodeBaseProfile CurrentMasterProfileInfo
        {
            get
            {
                return _currentMasterProfileInfo;
            }

            protected set
            {
                _currentMasterProfileInfo = value;
                ReportPropertyChanged("CurrentMasterProfileInfo");
            }
        }

        private RecodeBaseProfile _currentMasterProfileInfo;

        /// <summary>
        /// The setter writes into the profile and calls OnQualityChanged, so the profile must not
        /// be null there. The getter returns 0.0 when there is no profile. CurrentVBRVideoQuality
        /// below follows the same pattern.
        /// </summary>
        public double CurrentVideoQuality
        {
            set
            {
                CurrentBaseProfileInfo.VideoQuality = value;
                ReportPropertyChanged("CurrentVideoQuality");
                OnQualityChanged();
            }

            get
            {
                return CurrentBaseProfileInfo != null ? CurrentBaseProfileInfo.VideoQuality : 0.0;
            }
        }

        public double CurrentVBRVideoQuality
        {
            set
            {
                CurrentBaseProfileInfo.VBRVideoQuality = value;
                ReportPropertyChanged("CurrentVBRVideoQuality");
                OnQualityChanged();
            }

            get
            {
                return CurrentBaseProfileInfo != null ? CurrentBaseProfileInfo.VBRVideoQuality : 0.0;
            }
        }

        /// <summary>
        /// Audio-only means a profile with a non-empty GUID and video format Unknown. A missing
        /// profile or empty GUID counts as not audio-only.
        /// </summary>
        public bool IsAudioOnlyProfile
        {
            get
            {
                return CurrentBaseProfileInfo != null && !string.IsNullOrEmpty(CurrentBaseProfileInfo.GUID) && CurrentBaseProfileInfo.VideoFormatID.ID == VideoEncoding.Unknown;
            }
        }
                
        /// <summary>
        /// Edit is unavailable for DVD output, and when the edit license state is LimNoHidden;
        /// every other license state keeps it available.
        /// </summary>
        public virtual bool IsEditAvailable
        {
            get
            {
                bool enabled = (!OutputIsDVD);

                enabled = enabled && LicenseHelper.CheckLimitationState(LicenseLimitationId.RecodeEditGUI, true) != RecodeLimitationState.LimNoHidden;

                return enabled;
            }
        }

        /// <summary>
        /// True only for state LimNo, unlike LimNoHidden, which hides editing entirely.
        /// </summary>
        public bool IsEditAdvertised
        {
            get
            {
                return LicenseHelper.CheckLimitationState(LicenseLimitationId.RecodeEditGUI, true) == RecodeLimitationState.LimNo;
            }
        }

        #endregion
                
        /// <summary>
        /// Drops the cached bitrate-mode view and notifies the properties that depend on the
        /// profile's video format.
        /// </summary>
        protected override void OnCurrentProfileHasChanged()
        {
            _videoBitRateModes = null;
            ReportPropertyChanged("VideoBitRateModes");
            ReportPropertyChanged("IsAudioOnlyProfile");
            ReportPropertyChanged("IsEditAvailable");
        }
        
        protected virtual void OnQualityChanged()
        {
        }

        /// <summary>
        /// The size is re-estimated only when both a source and an encoder exist, so calls before
        /// encoder setup do nothing.
        /// </summary>
        public virtual void OnVideoEdited()
        {
            if (MediaSource != null && Encoder != null)
            {
                MediaSource.UpdateEstimatedSize();
            }
        }

        #region Bitrate mode

        /// <summary>
        /// Returns null while there is no encoder. The view is built lazily from the master
        /// profile's bitrate modes, filtered by the modes the encoder's default video supports. The
        /// current mode is then reconciled with the view and written back through the
        /// VideoBitRateModeID setter.
        /// </summary>
        public ICollectionView VideoBitRateModes
        {
            get
            {
                if (Encoder == null)
                {
                    return null;
                }

                if (_videoBitRateModes == null)
                {
                    _videoBitRateModes = ViewFactory.EncoderDependantView<BitrateMode>(CurrentMasterProfileInfo.VideoBitRateModeID, Encoder.Default.Video.BitrateMode);
                    VideoBitRateModeID = ViewFactory.UpdateCurrentSelection<BitrateMode>(_videoBitRateModes, VideoBitRateModeID);
                }

                return _videoBitRateModes;
            }
        }

        private ICollectionView _videoBitRateModes;

        public BitrateMode VideoBitRateModeID
        {
            get
            {
                return CurrentBaseProfileInfo.VideoBitRateModeID.ID;
            }

            set
            {
                // Acts only on a real change. The empty using block just creates and disposes a
                // NestedUpdater for this object; any effect comes from that type's constructor and
                // Dispose.
                if (CurrentBaseProfileInfo.VideoBitRateModeID.ID != value)
                {
                    CurrentBaseProfileInfo.VideoBitRateModeID.ID = value;
                    ReportPropertyChanged("VideoBitRateModeID");

                    // If the bitrate mode has been changed, all settings from Encoder are invalid, set dirty so it will be updated upon validation
                    using (new NestedUpdater(this))
                    {
                    }
                }
            }
        }
        #endregion

        #region Playback
        public bool IsPlaybackButtonShown
        {
            get
            {
                return LicenseHelper.CheckLimitationState(LicenseLimitationId.RecodePlaybackGUI, true) != RecodeLimitationState.LimNoHidden;
            }
        }
        #endregion
        public string JobDescription
        {
            get
            {
                // Example: "Title - ProfileName", or "Title - " plus the unavailable text when the
                // profile could not be found.
                return CurrentBaseProfileInfo != null ? Job.Title + " - " + CurrentBaseProfileName : Job.Title;
            }
        }

        public bool OutputIsDVD
        {
            get
            {
                // DVD output is recognized only by the Mpeg2LibRecode video format.
                return CurrentBaseProfileInfo != null && CurrentBaseProfileInfo.VideoFormatID.ID == VideoEncoding.Mpeg2LibRecode;
            }
        }

        /// <summary>
        /// Preview and edit both need the playback license; edit also needs the edit license. A
        /// denial is only logged, and nothing is shown to the user.
        /// </summary>
        private void StartPreviewOrEditVideo(bool edit)
        {
            if (EncoderLicenseHandling.CheckLimitationID(LicenseLimitationId.RecodePlaybackGUI, true) != RecodeLimitationState.LimOK ||
                edit && EncoderLicenseHandling.CheckLimitationID(LicenseLimitationId.RecodeEditGUI, true) != RecodeLimitationState.LimOK)
            {
                Logger.Warn("Preview/Edit not allowed by license");
            }
            else
            {
                PreviewOrEditVideo(edit);
            }
        }
        protected virtual void PreviewOrEditVideo(bool edit)
        {
            // Override in subclass
        }

        protected RelayCommand _editVideoCommand;
        /// <summary>
        /// Each command is created on first read and reused. The command parameter is ignored;
        /// PreviewVideoCommand and RemoveJobCommand work the same way.
        /// </summary>
        public ICommand EditVideoCommand
        {
            get
            {
                if (_editVideoCommand == null)
                {
                    _editVideoCommand = new RelayCommand((a) => StartPreviewOrEditVideo(true));
                }

                return _editVideoCommand;
            }
        }

        protected RelayCommand _previewVideoCommand;
        public ICommand PreviewVideoCommand
        {
            get
            {
                if (_previewVideoCommand == null)
                {
                    _previewVideoCommand = new RelayCommand((a) => StartPreviewOrEditVideo(false));
                }

                return _previewVideoCommand;
            }
        }

        private RelayCommand _removeJobCommand;
        public ICommand RemoveJobCommand
        {
            get
            {
                if (_removeJobCommand == null)
                {
                    _removeJobCommand = new RelayCommand((a) => Remove());
                }

                return _removeJobCommand;
            }
        }

        /// <summary>
        /// Detaches this job from its parent's embedded list and sets that list to null once it is
        /// empty. If this job owns embedded jobs, the first becomes owner of the rest and takes
        /// this job's place in the stack. The stack item is deleted last.
        /// </summary>
        private void Remove()
        {
            if (ParentJob != null && ParentJob.EmbeddedJobs != null)
            {
                ParentJob.EmbeddedJobs.Remove(this);
                if (ParentJob.EmbeddedJobs.FirstOrDefault() == null)
                {
                    ParentJob.EmbeddedJobs = null;
                }
            }

            if (EmbeddedJobs != null)
            {
                // Save embedded jobs to next item and restore Parentjob attribut
                var nextItem = EmbeddedJobs.FirstOrDefault();
                if (nextItem != null)
                {
                    nextItem.EmbeddedJobs = new List<JobVMBase>(EmbeddedJobs.Where(a => a != nextItem));
                    if (JobStack.Items.Contains(nextItem) == false)
                    {
                        // Inserted at this job's current index, so it takes this job's position
                        // before the deletion below removes this job.
                        JobStack.Items.Insert(JobStack.Items.IndexOf(this), nextItem);
                    }
                }

                EmbeddedJobs = null;
            }

            JobStack.DeleteStackItem(this, true, true);
        }
        public bool ExceedsTargetSize
        {
            get
            {
                if (IsAudioOnlyProfile)
                {
                    return false;
                }

                if (CurrentBaseProfileInfo != null && CurrentBaseProfileInfo.OutputSizeTypeID.ID == OutputSizeTypes.FitToTarget)
                {
                    // NumValue is treated as mebibytes: 700 gives 734,003,200 bytes.
                    var maxSizeInBytes = CurrentBaseProfileInfo.OutputFitToTargetSizeID.NumValue * 1024L * 1024L;
                    long estimatedSize = 0;
                    if (MediaSource is ICompressableItem)
                    {
                        estimatedSize = (MediaSource as ICompressableItem).CompressedSize;
                    }
                    else if (MediaSource is PttFileMediaSource)
                    {
                        // WORKAROUND since PttSource does not provide an ICompressableItem. Settings are therefore set defaults.
                        estimatedSize = (MediaSource as PttFileMediaSource).CompressedSize;
                    }

                    // 5% marging or 1MB, whichever is larger due to integer rounding in the profiles
                    int margin = (int)Math.Max(1048576, (maxSizeInBytes * 5) / 100);

                    // The margin is 5 percent or 1,048,576 bytes, whichever is larger. For 700
                    // MiB, 5 percent is 36,700,160, so anything up to 770,703,360 bytes passes.
                    // For 10 MiB, 5 percent is 524,288, so the 1 MiB floor applies. A source of
                    // neither type keeps an estimate of 0 and never exceeds.
                    return estimatedSize > maxSizeInBytes + margin;
                }

                return false;
            }
        }

        protected virtual void ShowOverlay(string viewModelName)
        {
        }

        #region Properties
        /// <summary>
        /// The getter returns the stored path after MakePathValid. When the value set has no
        /// file-name part, the setter appends Title: "C:\Out\" with Title "Movie" becomes
        /// "C:\Out\Movie".
        /// </summary>
        public virtual string CurrentTargetPath
        {
            get
            {
                return DefaultPaths.MakePathValid(Job.TargetPath);
            }

            set
            {
                if (string.IsNullOrEmpty(Path.GetFileName(value)))
                {
                    value = Path.Combine(value, Title);
                }

                Job.TargetPath = value;
                ReportPropertyChanged("OutputFileName");
                ReportPropertyChanged("CurrentTargetPath");
            }
        }

        /// <summary>
        /// The setter keeps the directory of the current path and replaces only the file name. It
        /// goes through the CurrentTargetPath setter, so both notifications fire.
        /// </summary>
        public string OutputFileName
        {
            get
            {
                return Path.GetFileName(CurrentTargetPath);
            }

            set
            {
                string pathPart = DefaultPaths.AddTrailingSlash(Path.GetDirectoryName(CurrentTargetPath));
                CurrentTargetPath = Path.Combine(pathPart, value);
            }
        }

        /// <summary>
        /// Returns an empty string when there is no source. A set is ignored when the source does
        /// not allow renaming, and no notification is raised here.
        /// </summary>
        public string Name
        {
            get
            {
                if (MediaSource == null)
                {
                    return "";
                }

                return MediaSource.Name;
            }

            set
            {
                if (MediaSource.CanSetName)
                {
                    MediaSource.Name = value;
                }
            }
        }

        public string Title
        {
            get
            {
                return Job.Title;
            }

            set
            {
                Job.Title = value;
                ReportPropertyChanged("Title");
            }
        }
        #endregion

        /// <summary>
        /// Delegates to the indexer with a null property name. The base indexer returns an empty
        /// string, which WPF treats as no error; subclasses override it.
        /// </summary>
        public string Error
        {
            get { return this[null]; }
        }

        public virtual string this[string propertyName]
        {
            get { return string.Empty; }
        }

        #region INestedUpdate - serialize and de-serialize comps used for updates
        #region fields
        private int _updateReferenceCounter;
        #endregion

        #region access
        /// <summary>
        /// Negative values are ignored. Reaching zero runs UpdateState, so nested updates delay
        /// validation until the outermost one ends. Setting 0 when the counter is already 0 also
        /// runs it.
        /// </summary>
        public int UpdateReferenceCounter
        {
            get { return _updateReferenceCounter; }
            set
            {
                if (value >= 0)
                {
                    _updateReferenceCounter = value;
                    if (_updateReferenceCounter == 0)
                    {
                        UpdateState();
                    }
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// A second call returns at once. On the managed path, the source is disposed first, then
        /// the source and encoder properties are cleared, which raises their notifications, before
        /// the base class disposes.
        /// </summary>
        protected override void Dispose(bool releaseManagedResources)
        {
            if (IsDisposed)
            {
                return;
            }

            if (releaseManagedResources)
            {
                if (MediaSource != null)
                {
                    MediaSource.Dispose();
                }

                MediaSource = null;

                Encoder = null;
            }

            base.Dispose(releaseManagedResources);
        }
    }
}
