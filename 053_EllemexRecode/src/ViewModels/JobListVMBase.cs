/*
 * Holds the device, profile, target folder and output-size settings that a job list screen edits,
 * and copies them into every active job view model. ImportViewModel runs Initialize once per State
 * cycle, which seeds these settings from one job; setting CurrentDevice rebuilds the profile list
 * through ResetProfiles; ResetProfiles then picks CurrentProfile, which copies that profile's
 * settings into CurrentBaseProfileInfo and refreshes dependent properties through
 * OnProfileChanged. ImportMedia starts a ThreadedPathScanner, and its finish handler queues the
 * abstract ImportItems on the Dispatcher. State decides which setters may push changes:
 * UpdateJobViewModels does nothing until State is Initialized and a profile is selected.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Helper.SubOptions;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Resources;

using Ellemex.License;

namespace Ellemex.Recode.ViewModels
{
    #region JobListVMBase

    /// <summary>
    /// Abstract base for the job list screens; subclasses supply importing, the overlay handling
    /// and the profile edit dialog. IDataErrorInfo lets the view flag an invalid target folder.
    /// </summary>
    public abstract class JobListVMBase : MainVMBase, INestedUpdate, IDataErrorInfo
    {
        #region Members

        /// <summary>
        /// Written by ImportMedia and read only when the scan result is dispatched. If a second
        /// import starts before the first scan finishes, both results use the later index.
        /// </summary>
        private int _importInsertIndex = -1;
        protected RecodeJobManager JobManager;
        protected RecodeDevice Device;
        /// <summary>
        /// The device that was current before the most recent CurrentDevice assignment;
        /// RefreshJobViewModel puts it back when the rebuilt device list still contains it.
        /// </summary>
        private RecodeDevice _oldDevice;
        protected MediaContentJobVM _jobViewModel = null;
        private string _viewModeName;
        private ProfilePresenter _currentProfile = null;
        /// <summary>
        /// Generic profile that lists the editable options (quality modes, target sizes, split
        /// sizes) that the collection views below are built from.
        /// </summary>
        private RecodeBaseProfile _currentMasterProfileInfo = null;
        /// <summary>
        /// Starts Uninitialized so that the first ImportViewModel call runs Initialize;
        /// Uninitialize sets it back.
        /// </summary>
        private JobListState _state = JobListState.Uninitialized;
        protected bool _isImporting;
        private string _currentTargetPath;
        private ICollectionView _outputQualityModes;
        /// <summary>
        /// Cached views are built lazily by their getters and set to null by
        /// RefreshDependantProperty, which forces a rebuild from the current master profile on the
        /// next read.
        /// </summary>
        private ICollectionView _outputFitToTargetSizes;
        private ICollectionView _outputSplitSizes;
        private RelayCommand _closeOverlayCommand;
        private RelayCommand _cancelImportCommand;
        private RelayCommand _startJobCommand;
        private RelayCommand _cancelJobCommand;
        private RelayCommand _editProfileCommand;
        private RelayCommand _browsePathCommand;

        /// <summary>
        /// One instance for the life of the object: profile changes are copied into it with
        /// CopyFrom rather than replacing it, and SetJobViewModelProperties hands this same object
        /// to every job view model.
        /// </summary>
        protected RecodeBaseProfile _currentBaseProfileInfo = new RecodeBaseProfile();
        protected ObservableCollection<ProfilePresenter> _profiles = new ObservableCollection<ProfilePresenter>();
        #endregion

        #region Constructors

        /// <summary>
        /// MediaType has to be assigned before the device list is built, because
        /// CreateDeviceListForMediaType receives it.
        /// </summary>
        public JobListVMBase(MediaSourceType mediaType, string viewModeName)
        {
            MediaType = mediaType;
            JobManager = JobStack.JobManager;
            _viewModeName = viewModeName;
            AllDevices = RecodeDeviceSelector.CreateDeviceListForMediaType(MediaType, JobManager);
            ReportPropertyChanged("AllDevices");
        }
        #endregion

        #region Operations



        /// <summary>
        /// Initialization routine - this is called when the view is displayed the first time
        /// </summary>
        /// <param name="jobViewModel"></param>
        /// <param name="isNewJob"></param>
        protected virtual void Initialize(MediaContentJobVM jobViewModel, bool isNewJob)
        {
            // The GUID is copied too, because ResetProfiles looks up the matching profile
            // presenter by CurrentBaseProfileInfo.GUID.
            CurrentBaseProfileInfo.CopyFrom(jobViewModel.CurrentBaseProfileInfo, withGUID: true);
            CurrentMasterProfileInfo = RecodeJobManager.GetMasterProfile(jobViewModel.CurrentBaseProfileInfo);

            // ImportViewModel treats a job with an empty UniqueMediaID as new.
            if (isNewJob)
            {
                // new file(s) - initialize with most recently used device
                CurrentDevice = RecodeDeviceSelector.GetDefaultDevice(JobManager, jobViewModel.Job.MediaType);
                /* AddTrailingSlash - The Backslash has to be included to have the consistent value for the CurrentTargetPath */
                CurrentTargetPath = DefaultPaths.AddTrailingSlash(Settings.Default.Options.Pathes.OutputPath);
            }
            else
            {
                // existing file - investigate further
                CurrentDevice = jobViewModel.CurrentDevice;
                // An existing job stores a full file path, so only its folder is kept. For
                // example, "D:\Out\clip.mp4" becomes "D:\Out", then "D:\Out\" after the trailing
                // slash is added. SetJobViewModelProperties later joins this folder with the job's
                // file name.
                CurrentTargetPath = DefaultPaths.AddTrailingSlash(System.IO.Path.GetDirectoryName(jobViewModel.CurrentTargetPath));

                // ResetProfiles adds an "Unavailable" placeholder entry only while IsAvailable is
                // false, so a loaded job never gets that placeholder.
                if (!CurrentBaseProfileInfo.IsAvailable)
                {
                    CurrentBaseProfileInfo.IsAvailable = true;
                }
            }
        }

        /// <summary>
        /// Returning to Uninitialized makes the next ImportViewModel run Initialize again.
        /// </summary>
        protected virtual void Uninitialize()
        {
            State = JobListState.Uninitialized;

            // Writes the backing field directly, bypassing the CurrentDevice setter, so no profile
            // list rebuild and no saving of the last selected device happens here.
            Device = null;
            OverlayIsActive = false;

            _currentProfile = null;

        }

        /// <summary>
        /// The license limitation is consumed before any scanning. If it is refused, nothing is
        /// scanned and the stored insert index stays as it was.
        /// </summary>
        protected void ImportMedia(string[] sourcePaths, LicenseLimitationId limitationToCheck, MediaSourceType mediaTypesToSearch, int insertIndex = -1)
        {
            // pre-check license
            if (!LicenseHelper.ConsumeLicenseLimitation(limitationToCheck))
            {
                return;
            }

            _importInsertIndex = insertIndex;

            // object is created in order to be able to run the scanner in a worker thread
            ThreadedPathScanner tps = new ThreadedPathScanner();
            // The handler is detached again in OnImportScanFinished, so each scanner carries this
            // subscription for a single scan only.
            tps.OnFinish += OnImportScanFinished;

            // Arguments: FileType, locations, dispatcher, addingStrategy, searchSubDirectories
            tps.Scan(mediaTypesToSearch, sourcePaths, Dispatcher, AddingStrategy.Replace, false);

        }

        /// <summary>
        /// Detaches itself from the scanner and, when paths were found, queues ImportItems on the
        /// Dispatcher. An empty result imports nothing and leaves IsImporting unchanged.
        /// </summary>
        private void OnImportScanFinished(object sender, PathScanFinishedArgs e)
        {
            // this event is to be unsubscribed and finished must be called
            ThreadedPathScanner t = sender as ThreadedPathScanner;
            if (t != null)
            {
                t.OnFinish -= OnImportScanFinished;
            }

            if (e.FoundPaths.Length > 0)
            {
                // BeginInvoke queues the import without waiting for it. The lambda reads
                // _importInsertIndex when it runs, not when it is queued.
                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ImportItems(e, _importInsertIndex);
                    }));
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Forwards with -1, the same value the insert index has when none is given.
        /// </summary>
        public void ImportItems(PathScanFinishedArgs e)
        {
            ImportItems(e, -1);
        }

        /// <summary>
        /// Imports the given list of media source paths
        /// </summary>
        /// <param name="paths"></param>
        public void StartImport(string[] paths)
        {
            StartImport(paths, -1);
        }

        /// <summary>
        /// Asks the master view model to switch to the view name passed to the constructor.
        /// </summary>
        public void ShowView()
        {
            Locator.Instance.MasterVM.TrySelectView(_viewModeName);
        }

        #region ViewModel Operations

        /// <summary>
        /// Brings one job into this screen. It initializes the shared settings from that job on the
        /// first call, then pushes those settings back into the job.
        /// </summary>
        public virtual void ImportViewModel(MediaContentJobVM jobViewModel)
        {
            if (jobViewModel.MediaSource == null)
            {
                // Setting this flag also disables the start button through
                // IsStartJobsButtonEnabled. Nothing in this method sets it back.
                IsImporting = true;
            }
            bool isNewJob = string.IsNullOrEmpty(jobViewModel.Job.UniqueMediaID);

            // During Initialize, State holds ImportingNewJob or LoadingExistingJob so that setters
            // can tell the two apart: the CurrentTargetPath setter pushes nothing while loading,
            // and the CurrentProfile setter copies profile settings only for a new job or once
            // initialized.
            if (State != JobListState.Initialized)
            {
                State = isNewJob ? JobListState.ImportingNewJob : JobListState.LoadingExistingJob;
                Initialize(jobViewModel, isNewJob);
                State = JobListState.Initialized;
            }

            // Forced update of this single job. It runs even when no profile is selected, unlike
            // UpdateJobViewModels.
            UpdateJobViewModel(jobViewModel, true);

            // only to have a displayed change
            ReportPropertyChanged("CurrentQuality");
            ReportPropertyChanged("IsFitToTarget");
            ReportPropertyChanged("IsTargetGroupVisible");
        }

        /// <summary>
        /// Pushes the current settings into every job in JobStack.ActiveJobs. It does nothing
        /// before initialization or while CurrentProfile is null.
        /// </summary>
        protected void UpdateJobViewModels(bool forceStateUpdate)
        {
            if (State != JobListState.Initialized || CurrentProfile == null)
                return;

            foreach (MediaContentJobVM jobViewModel in JobStack.ActiveJobs.Items)
            {
                UpdateJobViewModel(jobViewModel, forceStateUpdate);
            }
        }

        /// <summary>
        /// Subclasses override this to copy more fields. The target keeps the job's own file name
        /// under the shared folder: with CurrentTargetPath "E:\Videos\" and a job target of
        /// "D:\Out\clip.mp4", the job gets "E:\Videos\clip.mp4".
        /// </summary>
        protected virtual void SetJobViewModelProperties(MediaContentJobVM jobViewModel)
        {
            jobViewModel.CurrentDevice = CurrentDevice;
            jobViewModel.CurrentTargetPath = System.IO.Path.Combine(CurrentTargetPath, System.IO.Path.GetFileName(jobViewModel.CurrentTargetPath));

            jobViewModel.CurrentBaseProfileInfo = CurrentBaseProfileInfo;

            jobViewModel.IsManualSetQuality = IsManualSetQuality;
            jobViewModel.IsFitToTarget = IsFitToTarget;
        }

        /// <summary>
        /// With forceStateUpdate the property writes happen inside a NestedUpdater scope on the job
        /// view model; otherwise they are made directly.
        /// </summary>
        protected void UpdateJobViewModel(MediaContentJobVM jobViewModel, bool forceStateUpdate)
        {
            if (forceStateUpdate)
            {
                using (new NestedUpdater(jobViewModel))
                {
                    SetJobViewModelProperties(jobViewModel);
                }
            }
            else
            {
                SetJobViewModelProperties(jobViewModel);
            }
        }
        #endregion

        #region General

        public JobListState State
        {
            get => _state;
            // Raises a change notification only when the value actually changes.
            set
            {
                if (_state != value)
                {
                    _state = value;
                    ReportPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// indicates if starting multiple jobs is advertised, i.e. more than one job
        /// is loaded and the multiple jobs limitation is not unavailable
        /// </summary>
        public virtual bool AreMultipleJobsAdvertised
        {
            get
            {
                // Queries the license each time without the cache. It returns true when the state
                // is anything but LimNoHidden and JobStack.Items (all items, not only active ones)
                // holds more than one entry.
                var state = LicenseHelper.CheckLimitationState(LicenseLimitationId.MultipleJobs, useCache: false);

                if (state != RecodeLimitationState.LimNoHidden && JobStack.Items.Count > 1)
                {
                    return true;
                }

                return false;
            }
        }


        public virtual bool IsImporting
        {
            get => _isImporting;
            // Also notifies IsStartJobsButtonEnabled, because that property reads this flag.
            set
            {
                if (_isImporting != value)
                {
                    _isImporting = value;
                    ReportPropertyChanged("IsImporting");
                    ReportPropertyChanged("IsStartJobsButtonEnabled");
                }
            }
        }

        public bool IsStartJobsButtonEnabled
        {
            get
            {
                // Requires all of these: no import running, a device with a non-empty GUID, and a
                // selected profile that is available and allowed by the license. The IsImporting
                // and CurrentProfile setters raise the change notification for it.
                return !IsImporting &&
                    CurrentDevice != null &&
                    !String.IsNullOrEmpty(CurrentDevice.GUID) &&
                    CurrentProfile != null &&
                    CurrentProfile.ProfileInfo.IsAvailable && CurrentProfile.AllowedByLicense;
            }
        }

        #endregion

        #region current settings in GUI

        /// <summary>
        /// Quick accessor on the base profile info used for the selected job
        /// only for reading
        /// </summary>
        public RecodeBaseProfile CurrentBaseProfileInfo
        {
            get
            {
                // Always the same instance created with the object; callers change its contents
                // rather than replacing it.
                return _currentBaseProfileInfo;
            }
        }

        public virtual string CurrentTargetPath
        {
            get
            {
                // An empty path falls back to the configured output folder, so readers get a
                // folder even when no value has been set.
                if (string.IsNullOrEmpty(_currentTargetPath))
                {
                    _currentTargetPath = DefaultPaths.AddTrailingSlash(Settings.Default.Options.Pathes.OutputPath);
                }
                return _currentTargetPath;
            }
            set
            {
                // The value is stored first, then normalized with a trailing slash and checked. A
                // path that fails the check is replaced by the configured output folder and an
                // error box is shown. Empty or null is stored as it is, and the getter turns it
                // into the default.
                _currentTargetPath = value;

                if (!string.IsNullOrEmpty(_currentTargetPath))
                {
                    _currentTargetPath = DefaultPaths.AddTrailingSlash(_currentTargetPath);

                    if (!DefaultPaths.PreCheckPathValid(_currentTargetPath))
                    {
                        _currentTargetPath = DefaultPaths.AddTrailingSlash(Settings.Default.Options.Pathes.OutputPath);
                        RecodeMessageBox.ShowLocalized("idsDlgMessageTargetPatIsInvalid", "idsDlgCaptionError");
                    }
                }
                ReportPropertyChanged("CurrentTargetPath");

                // Skipped while an existing job loads, so that Initialize setting the folder does
                // not write back into jobs halfway through loading.
                if (State != JobListState.LoadingExistingJob)
                {
                    UpdateJobViewModels(false);
                }
            }
        }

        #endregion

        #region commands


        public bool ConfirmSelection(MediaContentJobVM item)
        {
            // Checks the job's selection without letting it auto-correct anything.
            return item.IsSelectionOK(tryAutoCorrection: false);
        }

        /// <summary>
        /// The base version only validates the device, the profile and the target folder, showing
        /// an error when a field is missing. Overrides use the true result to go on with starting.
        /// </summary>
        public virtual bool StartJob()
        {
            if (CurrentDevice == null || String.IsNullOrEmpty(CurrentDevice.GUID) || CurrentProfile == null ||
                !CurrentProfile.ProfileInfo.IsAvailable || String.IsNullOrEmpty(CurrentTargetPath))
            {
                RecodeMessageBox.ShowLocalized("idsDlgMessageNotAllFieldsSet", "idsDlgCaptionError");
                return false;
            }

            return true;
        }

        #region helper

        /// <summary>
        /// Consumes exactly one license limitation. It uses MultipleJobs when the MultipleJobs
        /// check returns false and JobStack.Items holds more than one entry; otherwise it uses the
        /// limitation passed in.
        /// </summary>
        protected bool RespectMultipleJobsLimitation(LicenseLimitationId limitation)
        {
            bool isEvaluationVersion = LicenseHelper.CheckLimitation(LicenseLimitationId.MultipleJobs, useCache: false);

            if (!isEvaluationVersion && JobStack.Items.Count > 1)
            {
                return LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId.MultipleJobs);
            }
            else
            {
                return LicenseHelper.ConsumeLicenseLimitation(limitation);
            }
        }

        #endregion

        #region profiles

        /// <summary>
        /// holding all available profiles
        /// </summary>
        public ObservableCollection<ProfilePresenter> ProfilesList
        {
            get => _profiles;
            set
            {
                // Replaces the whole collection and notifies. ResetProfiles writes the field
                // directly instead of going through this setter.
                _profiles = value;
                ReportPropertyChanged("ProfilesList");
            }
        }

        /// <summary>
        /// This property is used in the View in a ComboBox. It have to collect all changes of the ProfileInfo
        /// It updates after every change all views and ViewModels which using the updated attributes
        /// It sets also the new given values to the JobViewModel
        /// </summary>
        public ProfilePresenter CurrentProfile
        {
            // Runs in this order: check whether the profile is selectable, copy its settings (for
            // a new job or once initialized), clear CustomMode on the old profile, store the new
            // one, then refresh commands and dependent properties.
            get => _currentProfile;
            set
            {
                // update IsAvailable if necessary
                if (value != null)
                    value.CheckIfProfileIsSelectable(Dispatcher);

                using (new NestedUpdater(this))
                {
                    if (State == JobListState.Initialized || State == JobListState.ImportingNewJob)
                    {
                        if (value != null && value.ProfileInfo != null)
                        {
                            // A presenter in CustomMode keeps the edited settings already held in
                            // CurrentBaseProfileInfo instead of overwriting them with the
                            // profile's own.
                            if (!value.CustomMode)
                            {
                                CurrentBaseProfileInfo.CopyFrom(value.Select(), false);
                                CurrentMasterProfileInfo = RecodeJobManager.GetMasterProfile(CurrentBaseProfileInfo);
                                ReportPropertyChanged("CurrentBaseProfileInfo");
                            }
                        }
                    }

                    // be sure to reset customModi
                    if (_currentProfile != null)
                    {
                        _currentProfile.CustomMode = false;
                    }

                    _currentProfile = value;
                    ReportPropertyChanged("IsStartJobsButtonEnabled");
                    ReportPropertyChanged("ProfileInformationAvailable");
                    (EditProfileCommand as RelayCommand).RaiseCanExecuteChanged();

                    // The choice is remembered on the device and per media type only for an
                    // available profile with a device set; ResetProfiles reads both back later.
                    // OnProfileChanged runs only in this case.
                    if (_currentProfile != null
                        && _currentProfile.ProfileInfo.IsAvailable
                        && CurrentDevice != null)
                    {
                        CurrentDevice.UserSelectedProfileGUID = _currentProfile.ProfileInfo.GUID;
                        RecodeDeviceSelector.SetPreselectedProfileGUID(MediaType, _currentProfile.ProfileInfo.GUID);
                        OnProfileChanged();
                    }
                }
            }
        }

        public bool IsSplitFileAvailable
        {
            get
            {
                // True only for an MKV container with H.264 or HEVC video.
                return CurrentBaseProfileInfo.ContainerID.ID == ContainerFormats.Mkv &&
                    (CurrentBaseProfileInfo.VideoFormatID.ID == VideoEncoding.H_264 ||
                    CurrentBaseProfileInfo.VideoFormatID.ID == VideoEncoding.HEVC);
            }
        }

        public bool ProfileInformationAvailable
        {
            get
            {
                if (CurrentDevice != null && CurrentBaseProfileInfo != null)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Notifies every property that depends on the profile, and clears the three cached option
        /// views so that they are rebuilt from the new master profile.
        /// </summary>
        protected virtual void OnProfileChanged()
        {
            ReportPropertyChanged("CurrentProfile");
            ReportPropertyChanged("CurrentQuality");

            RefreshDependantProperty(ref _outputQualityModes, "OutputQualityModes");
            RefreshDependantProperty(ref _outputFitToTargetSizes, "OutputFitToTargetSizes");
            RefreshDependantProperty(ref _outputSplitSizes, "OutputSplitSizes");

            ReportPropertyChanged("IsManualSetQuality");
            ReportPropertyChanged("IsFitToTarget");
            ReportPropertyChanged("IsAudioOnlyProfile");
            ReportPropertyChanged("IsTargetGroupVisible");
            ReportPropertyChanged("IsSplitFileAvailable");
        }

        /// <summary>
        /// Sets the caller's cache field to null through the ref parameter and notifies, so the
        /// binding reads the getter again and the getter rebuilds the view.
        /// </summary>
        private void RefreshDependantProperty(ref ICollectionView view, string propertyName)
        {
            // invalidate views
            view = null;
            ReportPropertyChanged(propertyName);
        }

        /// <summary>
        /// generic version of profile info - member will not contain the current selection as they
        /// were defined until now. Therefore two entries - this member defines the generic settings of the
        /// editable options. This is necessary for the profile window to show
        /// </summary>
        public virtual RecodeBaseProfile CurrentMasterProfileInfo
        {
            get => _currentMasterProfileInfo;
            protected set
            {
                // Also notifies OutputQualityModes. The cached view itself is cleared only through
                // OnProfileChanged.
                _currentMasterProfileInfo = value;
                ReportPropertyChanged("CurrentMasterProfileInfo");
                ReportPropertyChanged("OutputQualityModes");
            }
        }

        /// <summary>
        /// available options for output qualities - filtered according to the current profile
        /// </summary>
        public ICollectionView OutputQualityModes
        {
            // Returns null while no master profile exists. Otherwise it builds the view from the
            // master's quality options and passes the current quality to UpdateCurrentSelection.
            // The returned value is written back through the CurrentQuality setter, which changes
            // the profile only if the value differs.
            get
            {
                if (CurrentMasterProfileInfo == null)
                    return null;

                if (_outputQualityModes == null)
                {
                    _outputQualityModes = ViewFactory.EncoderIndependantView<OutputSizeTypes>(CurrentMasterProfileInfo.OutputSizeTypeID);
                    CurrentQuality = ViewFactory.UpdateCurrentSelection(_outputQualityModes, CurrentQuality);
                }
                return _outputQualityModes;
            }
        }

        public virtual OutputSizeTypes CurrentQuality
        {
            // Reads and writes the base profile's output size type directly; there is no separate
            // backing field.
            get { return CurrentBaseProfileInfo.OutputSizeTypeID.ID; }
            set
            {
                if (value != CurrentBaseProfileInfo.OutputSizeTypeID.ID)
                {
                    CurrentBaseProfileInfo.OutputSizeTypeID.ID = value;

                    // update video bit rate as in jobViewModel
                    CurrentBaseProfileInfo.VideoBitRateModeID.ID = CurrentMasterProfileInfo.VideoBitRateModeID.ID;

                    ReportPropertyChanged("CurrentQuality");

                    using (new NestedUpdater(this))
                    {
                    }
                }
                // These three are raised even when the value is unchanged, so the view refreshes
                // its quality-dependent controls.
                ReportPropertyChanged("IsManualSetQuality");
                ReportPropertyChanged("IsFitToTarget");
                ReportPropertyChanged("IsTargetGroupVisible");
            }
        }

        public bool IsManualSetQuality
        {
            get { return CurrentBaseProfileInfo.OutputSizeTypeID.ID == OutputSizeTypes.SetQuality; }
        }

        public bool IsFitToTarget
        {
            get { return (CurrentBaseProfileInfo.OutputSizeTypeID.ID == OutputSizeTypes.FitToTarget); }
        }

        public bool IsTargetGroupVisible
        {
            // The target size group shows only for fit-to-target output on a profile that has
            // video.
            get { return IsFitToTarget && !IsAudioOnlyProfile; }
        }

        public bool IsAudioOnlyProfile
        {
            // A profile whose video format is Unknown counts as audio-only.
            get { return CurrentBaseProfileInfo != null && CurrentBaseProfileInfo.VideoFormatID.ID == VideoEncoding.Unknown; }
        }

        /// <summary>
        /// Built lazily like OutputQualityModes. Assigning the text afterwards passes the getter's
        /// own value, so the setter finds no change and only raises the text notification.
        /// </summary>
        public ICollectionView OutputFitToTargetSizes
        {
            get
            {
                if (CurrentMasterProfileInfo == null)
                    return null;

                if (_outputFitToTargetSizes == null)
                {
                    _outputFitToTargetSizes = ViewFactory.EncoderIndependantView<OutputFitToTargetSize>(CurrentMasterProfileInfo.OutputFitToTargetSizeID);
                    OutputFitToTargetSizeText = GetOutputFitToTargetSizeText();
                }
                return _outputFitToTargetSizes;
            }
        }

        /// <summary>
        /// Gives the localized name for a preset size and the plain number for a custom one; for
        /// example, Custom with NumValue 700 gives "700".
        /// </summary>
        private string GetOutputFitToTargetSizeText()
        {
            if (CurrentBaseProfileInfo == null)
                return String.Empty;

            var value = CurrentBaseProfileInfo.OutputFitToTargetSizeID;

            if (value.ID != OutputFitToTargetSize.Custom)
            {
                return value.ID.GetLocalizedDescription();
            }
            else
            {
                return value.NumValue.ToString();
            }
        }

        public string OutputFitToTargetSizeText
        {
            get { return GetOutputFitToTargetSizeText(); }
            // New text goes to ViewFactory.SetAttributeItem together with the option view, which
            // is built first if needed. The notification is raised even when nothing changed, so
            // the binding reads back the normalized text.
            set
            {
                if (CurrentBaseProfileInfo != null && value != OutputFitToTargetSizeText)
                {
                    ViewFactory.SetAttributeItem(OutputFitToTargetSizes, value, CurrentBaseProfileInfo.OutputFitToTargetSizeID);

                    using (new NestedUpdater(this))
                    {
                    }
                }
                ReportPropertyChanged("OutputFitToTargetSizeText");
            }
        }

        /// <summary>
        /// Same lazy build as OutputFitToTargetSizes, but for split sizes.
        /// </summary>
        public ICollectionView OutputSplitSizes
        {
            get
            {
                if (CurrentMasterProfileInfo == null)
                    return null;

                if (_outputSplitSizes == null)
                {
                    _outputSplitSizes = ViewFactory.EncoderIndependantView<OutputSplitSize>(CurrentMasterProfileInfo.OutputSplitSizeID);
                    OutputSplitSizeText = GetOutputSplitSizeText();
                }
                return _outputSplitSizes;
            }
        }

        /// <summary>
        /// Preset split sizes give their localized name; Custom gives its number as text.
        /// </summary>
        private string GetOutputSplitSizeText()
        {
            if (CurrentBaseProfileInfo == null)
                return String.Empty;

            var value = CurrentBaseProfileInfo.OutputSplitSizeID;

            if (value.ID != OutputSplitSize.Custom)
            {
                return value.ID.GetLocalizedDescription();
            }
            else
            {
                return value.NumValue.ToString();
            }
        }

        public string OutputSplitSizeText
        {
            get { return GetOutputSplitSizeText(); }
            // Works like the OutputFitToTargetSizeText setter, but updates the split size
            // attribute.
            set
            {
                if (CurrentBaseProfileInfo != null && value != OutputSplitSizeText)
                {
                    ViewFactory.SetAttributeItem(OutputSplitSizes, value, CurrentBaseProfileInfo.OutputSplitSizeID);

                    using (new NestedUpdater(this))
                    {
                    }
                }
                ReportPropertyChanged("OutputSplitSizeText");
            }
        }

        /// <summary>
        /// Forced push of the current settings into all active jobs. It is called when
        /// UpdateReferenceCounter returns to zero.
        /// </summary>
        public virtual void OnProfileReset()
        {
            UpdateJobViewModels(true);
        }

        /// <summary>
        /// Rebuilds the device list and restores the previous device when none is selected and it
        /// is still in the list. The profile list is then rebuilt without falling back to the first
        /// profile, so CurrentProfile can become null.
        /// </summary>
        public virtual void RefreshJobViewModel()
        {
            AllDevices = RecodeDeviceSelector.CreateDeviceListForMediaType(MediaType, JobManager);
            ReportPropertyChanged("AllDevices");

            // restore the previous device if it is still in the list
            if (CurrentDevice == null && AllDevices.Contains(_oldDevice))
            {
                CurrentDevice = _oldDevice;
            }
            ResetProfiles(false);
        }

        #endregion

        #region devices

        public Ellemex.Recode.CommonContracts.MediaSourceType MediaType { get; private set; }

        /// <summary>
        /// returns a list of all recognized devices
        /// </summary>
        public virtual ObservableCollection<RecodeDevice> AllDevices { get; protected set; }

        public MediaContentJobVM JobViewModel
        {
            get { return _jobViewModel; }
            set
            {
                if (_jobViewModel != value)
                {
                    _jobViewModel = value;
                    ReportPropertyChanged("JobViewModel");
                }
            }
        }

        /// <summary>
        /// returns the current selected device
        /// </summary>
        public virtual RecodeDevice CurrentDevice
        {
            // The getter reads the protected Device field, which Uninitialize sets directly.
            get { return Device; }
            set
            {
                // The outgoing device is kept for RefreshJobViewModel. A non-null device is saved
                // as the last selected device in the media-type options and triggers a profile
                // list rebuild that may fall back to the first profile. Setting null leaves the
                // profile list as it is.
                using (new NestedUpdater(this))
                {
                    _oldDevice = Device;
                    Device = value;
                    ReportPropertyChanged("CurrentDevice");

                    // store current selected device in options
                    if (value != null)
                    {
                        IStorableJobOptions jobOptions = RecodeDeviceSelector.GetOptionsInstance(MediaType);
                        if (jobOptions != null)
                            jobOptions.LastSelectedDeviceName = value.Name;
                        ResetProfiles(takeanyprofile: true);
                    }
                }
            }
        }

        /// <summary>
        /// A per-media-type GUID kept by RecodeDeviceSelector and written by the CurrentProfile
        /// setter.
        /// </summary>
        public virtual string PreselectedProfileGUID
        {
            get
            {
                return RecodeDeviceSelector.GetPreselectedProfileGUID(this.MediaType);
            }
        }

        /// <summary>
        /// Rebuilds the profile list from the current device and chooses a profile. It tries the
        /// current GUID first, then the media-type preselection, then the device preselection, and
        /// finally the first entry only when takeanyprofile is true. Without a device or base
        /// profiles, the list and the profile become null.
        /// </summary>
        public virtual void ResetProfiles(bool takeanyprofile = true)
        {
            if (CurrentDevice != null && CurrentDevice.BaseProfiles != null)
            {
                // Read before the loop because assigning CurrentProfile below can overwrite
                // CurrentBaseProfileInfo.
                string currentProfileGUID = CurrentBaseProfileInfo.GUID;

                ObservableCollection<ProfilePresenter> profiles = new ObservableCollection<ProfilePresenter>();
                foreach (RecodeBaseProfile baseinfo in CurrentDevice.BaseProfiles)
                {
                    RecodeBaseProfile masterinfo = RecodeJobManager.GetMasterProfile(baseinfo);
                    // Profiles without a master profile, or ones not supported for this media
                    // type, are left out.
                    if (masterinfo != null && DeviceHelper.IsSupportedProfile(masterinfo, MediaType))
                    {
                        // while searching for pre-selected profile & using master profile - GUIDs may differ
                        // calculate with this
                        ProfilePresenter presenter = new ProfilePresenter(baseinfo, masterinfo, currentProfileGUID == baseinfo.GUID && !CurrentBaseProfileInfo.IsEqualTo(baseinfo));
                        if (presenter != null && presenter.IsVisible)
                        {
                            profiles.Add(presenter);
                        }
                    }
                }
                // A named profile marked unavailable gets its own entry titled "Unavailable".
                // Because IsStartJobsButtonEnabled requires an available profile, a job on it
                // cannot be started.
                if (!CurrentBaseProfileInfo.IsAvailable && !String.IsNullOrEmpty(CurrentBaseProfileInfo.ProfileName))
                {
                    // create fake ProfileInfo to deactivate job
                    RecodeBaseProfile info = new RecodeBaseProfile();
                    info.CopyFrom(CurrentBaseProfileInfo, withGUID: true);
                    info.ProfileName = StringLoader.LoadString("Unavailable");
                    profiles.Add(new ProfilePresenter(info, CurrentMasterProfileInfo, false));
                }

                _profiles = profiles;
                ReportPropertyChanged("ProfilesList");

                if (_profiles.Count > 0)
                {
                    // take current from JobViewModel if possible
                    ProfilePresenter profile = RecodeDeviceSelector.GetProfilePresenterByGUID(_profiles, currentProfileGUID);

                    if (profile == null)
                    {
                        // take preselected profile for the media type if possible
                        profile = RecodeDeviceSelector.GetProfilePresenterByGUID(_profiles, PreselectedProfileGUID);
                    }

                    if (profile == null)
                    {
                        // take preselected profile by current device if possible
                        profile = RecodeDeviceSelector.GetProfilePresenterByGUID(_profiles, CurrentDevice.PreselectedProfileGUID);
                    }

                    // If nothing matched and takeanyprofile is false, the selection becomes null
                    // even though the list has entries.
                    CurrentProfile = (profile != null) ? profile : (takeanyprofile ? _profiles[0] : null); // fall back to take first item not if 'ProfilesList' is empthy
                }
                else
                {
                    CurrentProfile = null;
                }
            }
            else
            {
                _profiles = null;
                CurrentProfile = null;
                ReportPropertyChanged("ProfilesList");
            }
        }

        #endregion
        #region command executions

        /// <summary>
        /// Restores the active jobs from their cache only when the base cancel succeeds; the result
        /// of the base call is returned either way.
        /// </summary>
        public override bool Cancel()
        {
            if (base.Cancel())
            {
                // abort adding new jobs and restore maybe changed jobs
                JobStack.ActiveJobs.RestoreFromCache();
                return true;
            }

            return false;
        }

        /// <summary>
        /// common browse function open dialog and set the selected path
        /// </summary>
        public virtual void BrowseForTargetPath()
        {
            // The dialog opens at the current folder. An empty result (the user cancelled) leaves
            // the path unchanged; any other folder goes through the validating setter.
            string selectedFolder = RecodePickerDialog.SelectFolder(CurrentTargetPath);
            if (!string.IsNullOrEmpty(selectedFolder))
            {
                CurrentTargetPath = DefaultPaths.AddTrailingSlash(selectedFolder);
            }
        }
        #endregion
        #region additional handling

        public override void OnAppClosing()
        {
            base.OnAppClosing();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        #endregion

        #endregion

        #region Commands

        /// <summary>
        /// Subclasses decide what the insert index means and how items, import cancelling and the
        /// overlay are handled.
        /// </summary>
        public abstract void ImportItems(PathScanFinishedArgs e, int insertIndex);
        public abstract void StartImport(string[] paths, int insertIndex);
        public abstract void CancelImport();
        public abstract void CloseOverlay();
        protected abstract EditProfileDlg CreateEditProfileDialog();

        public ICommand CloseOverlayCommand
        {
            // Each command is created on first access and reused afterwards.
            get { return _closeOverlayCommand ?? (_closeOverlayCommand = new RelayCommand((param) => CloseOverlay())); }
        }

        public ICommand CancelImportCommand
        {
            get { return _cancelImportCommand ?? (_cancelImportCommand = new RelayCommand((param) => CancelImport())); }
        }

        public ICommand StartCommand
        {
            // The bool returned by StartJob is not used by the command.
            get { return _startJobCommand ?? (_startJobCommand = new RelayCommand((param) => StartJob())); }
        }

        public ICommand CancelCommand
        {
            get { return _cancelJobCommand ?? (_cancelJobCommand = new RelayCommand((param) => Cancel())); }
        }

        public ICommand EditProfileCommand
        {
            get
            {
                // The edit-profile license limitation is consumed before the profile is checked
                // and before the dialog opens. The command can run only while a license-allowed
                // profile is selected; the CurrentProfile setter calls RaiseCanExecuteChanged to
                // refresh this.
                return _editProfileCommand ?? (_editProfileCommand = new RelayCommand(
                    (a) =>
                    {
                        bool approved = LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId.EditingEncoderProfiles);
                        if (!approved || CurrentProfile == null || !CurrentProfile.AllowedByLicense)
                            return;

                        var profileedit = CreateEditProfileDialog();
                        if (profileedit == null)
                        {
                            return;
                        }
                        profileedit.ShowDialog();

                        // When the dialog created a profile, its device becomes current, and that
                        // rebuilds _profiles. The new profile is then found in the rebuilt list by
                        // name; the first match wins.
                        if (profileedit.DeviceForCreatedProfile != null && profileedit.CreatedProfile != null)
                        {
                            CurrentDevice = profileedit.DeviceForCreatedProfile;

                            foreach (var profile in _profiles)
                            {
                                if (profile.ProfileInfo.ProfileName == profileedit.CreatedProfile.ProfileName)
                                {
                                    CurrentProfile = profile;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the profile stays selected, is marked custom when the
                            // edited settings now differ from it, and the dependent properties are
                            // refreshed.
                            CurrentProfile.CustomMode = !CurrentBaseProfileInfo.IsEqualTo(CurrentProfile.ProfileInfo);
                            using (new NestedUpdater(this))
                            {
                                OnProfileChanged();
                            }
                        }

                        ReportPropertyChanged("CurrentBaseProfileInfo");

                        return;
                    },
                    (a) => CurrentProfile != null && CurrentProfile.AllowedByLicense));
            }
        }

        public ICommand BrowsePathCommand
        {
            get { return _browsePathCommand ?? (_browsePathCommand = new RelayCommand((a) => BrowseForTargetPath())); }
        }

        #endregion

        #region Dependant Properties

        public RecodeLimitationState IsEditProfilesLicensed
        {
            get
            {
                // Returns the raw limitation state (read without the cache) rather than a bool, so
                // the view can tell the different states apart.
                return LicenseHelper.CheckLimitationState(LicenseLimitationId.EditingEncoderProfiles, useCache: false);
            }
        }

        /// <summary>
        /// return true, if editing profiles is advertised by the license
        /// </summary>
        public bool IsEditProfilesAdvertised
        {
            // True only when the state is exactly LimNo.
            get { return (LicenseHelper.CheckLimitationState(LicenseLimitationId.EditingEncoderProfiles, useCache: false) == RecodeLimitationState.LimNo); }
        }

        private int _updateReferenceCounter = 0;
        public int UpdateReferenceCounter
        {
            get { return _updateReferenceCounter; }
            // Negative values are ignored, so the counter never goes below zero. Each assignment
            // of zero runs OnProfileReset, which force-pushes the settings into every active job.
            set
            {
                if (value >= 0)
                {
                    _updateReferenceCounter = value;

                    if (_updateReferenceCounter == 0)
                    {
                        OnProfileReset();
                    }
                }
            }
        }

        #endregion

        #region IDataErrorInfo Members

        public string Error
        {
            // No object-level error; validation is done only per property by the indexer.
            get { return string.Empty; }
        }

        public virtual string this[string propertyName]
        {
            get
            {
                // Only CurrentTargetPath is validated. It returns "err" when the path is empty or
                // fails the pre-check; every other property reports no error.
                if (propertyName == "CurrentTargetPath")
                {
                    if (string.IsNullOrEmpty(CurrentTargetPath) || !DefaultPaths.PreCheckPathValid(CurrentTargetPath))
                    {
                        return "err";
                    }
                }
                return string.Empty;
            }
        }

        #endregion
    }
}
#endregion
#endregion
