/*
 * Builds the view model for one DVD-ripping job: it imports a disc, tracks the ripping mode and
 * target, and turns the job into a sequence of tasks for the job runner. After import,
 * OnImportDone attaches the DVD media source on the UI thread and restores or applies language
 * selections. UpdateState and UpdateEncoder then push the current profile, ripping mode and
 * disable strategy into the media source. The settings overlays are shown on the shared rip list
 * view model, and closing one triggers the same refresh. GenerateTasksList takes one of two paths:
 * DVD output goes through shrink and then ISO or burn, and any other output goes through a single
 * rip task.
 */
namespace Ellemex.Recode.ViewModels
{
    using Ellemex.License;
    using Ellemex.Recode.CommonContracts;
    using Ellemex.Recode.CommonContracts.Encoding;
    using Ellemex.Recode.Encoding;
    using Ellemex.Recode.Encoding.PTT.MediaSource;
    using Ellemex.Recode.Helper;
    using Ellemex.Recode.Helper.JobProcessing;
    using Ellemex.Recode.JobManager;
    using Ellemex.Recode.MediaInfo;
    using Ellemex.Recode.Properties;
    using Ellemex.Recode.Resources;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;

    /// <summary>
    /// One instance exists per job; most state lives in the wrapped RecodeJob and its base profile,
    /// so properties such as CurrentRipMode and CurrentTargetID read straight through to
    /// Job.BaseProfile.
    /// </summary>
    public sealed class RipDvdJobVM : DualMediaContentJobVM
    {
        private bool _isTargetDVD;
        private GenericCommand _entireDiscSettingsCommand;
        private GenericCommand _mainMovieSettingsCommand;
        private GenericCommand _customSettingsCommand;
        /// <summary>
        /// Cached image for the picture disable strategy; it is filled lazily by the DisablePicture
        /// getter and cloned each time a strategy is built from it.
        /// </summary>
        private Bitmap _disablePicture;
        /// <summary>
        /// Created once per view model; OnImportDone blocks on it at its end, and Dispose releases
        /// it.
        /// </summary>
        private RecodeBackgroundQueue _backgroundQueue = new RecodeBackgroundQueue();
        public event ExpandAdvancedQualitySettings ExpandAdvancedQualitySettingsEvent;

        /// <summary>
        /// IsTargetDVD is seeded from OutputIsDVD so bindings are correct before any import;
        /// UpdateState keeps the two in sync afterwards.
        /// </summary>
        public RipDvdJobVM(RecodeJob job) : base(job)
        {
            this.JobType = RecodeJobType.DiscRippingJob;
            this.IsTargetDVD = this.OutputIsDVD;
        }

        /// <summary>
        /// Raises the event only when at least one handler is attached, passing this view model as
        /// sender.
        /// </summary>
        public void FireExpandAdvancedQualitySettingsEvent()
        {
            if (this.ExpandAdvancedQualitySettingsEvent != null)
            {
                this.ExpandAdvancedQualitySettingsEvent(this, EventArgs.Empty);
            }
        }

        public RecodeBackgroundQueue BackgroundQueue
        {
            get { return _backgroundQueue; }
        }

        /// <summary>
        /// Raises a change notification only on a real change, so setting it to its current value
        /// from UpdateState or OnImportDone is silent.
        /// </summary>
        public bool IsTargetDVD
        {
            get { return _isTargetDVD; }
            set
            {
                if (_isTargetDVD != value)
                {
                    _isTargetDVD = value;
                    ReportPropertyChanged("IsTargetDVD");
                }
            }
        }

        /// <summary>
        /// True only for non-DVD output whose profile is set and names a known video format;
        /// UpdateEncoder re-raises it after every profile push.
        /// </summary>
        public bool EstimatedResolutionIsVisible
        {
            get
            {
                return (!OutputIsDVD &&
                        (CurrentBaseProfileInfo != null &&
                         (CurrentBaseProfileInfo.VideoFormatID.ID != VideoEncoding.Unknown)));
            }
        }

        /// <summary>
        /// Built on first access and then reused; every settings command is executable only once a
        /// media source exists.
        /// </summary>
        public ICommand EntireDiscSettingsCommand
        {
            get
            {
                if (_entireDiscSettingsCommand == null)
                {
                    _entireDiscSettingsCommand = new GenericCommand(a =>
                                                                    ShowOverlay(
                                                                        "MainViewMode.RipDvdEntireDiscOverlay"),
                                                                    a => ((MediaSource != null)));
                }
                return _entireDiscSettingsCommand;
            }
        }

        /// <summary>
        /// Chooses the overlay by counting the immediate children of the disc's main movie set:
        /// exactly one opens the single main movie overlay, and any other count opens the
        /// several-main-movies overlay.
        /// </summary>
        public ICommand MainMovieSettingsCommand
        {
            get
            {
                if (_mainMovieSettingsCommand == null)
                {
                    _mainMovieSettingsCommand = new GenericCommand(a =>
                                                                   ShowOverlay(
                                                                       ((MediaSource as IDvdMediaSource).MainMovies.
                                                                        ImmediateChildren().Count() == 1)
                                                                           ? "MainViewMode.RipDvdMainMovieOverlay"
                                                                           : "MainViewMode.RipDvdSeveralMainMoviesOverlay"),
                                                                   a => ((MediaSource != null)));
                }
                return _mainMovieSettingsCommand;
            }
        }

        /// <summary>
        /// The custom overlay opens only when consuming the CustomRippingSettings license
        /// limitation returns true; otherwise the click does nothing here.
        /// </summary>
        public ICommand CustomSettingsCommand
        {
            get
            {
                if (_customSettingsCommand == null)
                {
                    _customSettingsCommand = new GenericCommand(a =>
                                                                {
                                                                    if (
                                                                        LicenseHelper.ConsumeLicenseLimitation(
                                                                            LicenseLimitationId.
                                                                                CustomRippingSettings))
                                                                    {
                                                                        ShowOverlay(
                                                                            "MainViewMode.RipDvdCustomOverlay");
                                                                    }
                                                                },
                                                                a => ((MediaSource != null)));
                }
                return _customSettingsCommand;
            }
        }

        /// <summary>
        /// Opens the named overlay on the shared rip list view model, clears the selection, and
        /// subscribes to its OverlayIsActive property so this job is notified when the overlay
        /// closes.
        /// </summary>
        protected override void ShowOverlay(string viewModelName)
        {
            RipDvdJobListVM ripVM = Locator.Instance.RipDvdJobListVM as RipDvdJobListVM;
            if (ripVM != null)
            {
                ripVM.OverlayType = viewModelName;
                ripVM.OverlayIsActive = true;
                ripVM.UpdateTitle();
                this.SelectedItem = null;

                // Each call adds one value-changed handler; OnOverlayPropertyChanged removes it
                // again once the overlay is deactivated, so each open is paired with one cleanup.
                var d = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                    MainVMBase.OverlayIsActiveProperty, typeof(MainVMBase));
                d.AddValueChanged(ripVM, OnOverlayPropertyChanged);
            }
        }

        /// <summary>
        /// Runs on every OverlayIsActive change but acts only when it turns false: it clears the
        /// overlay type, refreshes the title, and unhooks itself.
        /// </summary>
        private void OnOverlayPropertyChanged(object sender, EventArgs e)
        {
            MainVMBase vm = sender as MainVMBase;
            if ((vm != null) && (vm.OverlayIsActive == false))
            {
                vm.OverlayType = string.Empty;
                if (vm is RipDvdJobListVM)
                {
                    (vm as RipDvdJobListVM).UpdateTitle();
                }

                // The handler is removed from the sender before the refresh below, so a later
                // overlay session starts with exactly one subscription.
                var d = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                    MainVMBase.OverlayIsActiveProperty, typeof(MainVMBase));
                d.RemoveValueChanged(sender, OnOverlayPropertyChanged);

                // Order matters: state and encoder are refreshed first, the media source selection
                // is saved to the job, then the profile is pushed again and the size estimate is
                // recomputed from the new selection.
                UpdateState();
                UpdateMediaInfo();
                SaveMediaSourceSelectionToJob();
                UpdateEncoder(CurrentBaseProfileInfo);
                MediaSource.UpdateEstimatedSize();
            }
        }

        /// <summary>
        /// Only raises notifications; the mode descriptions and size flag are recomputed by their
        /// getters when bindings reread them.
        /// </summary>
        private void UpdateMediaInfo()
        {
            ReportPropertyChanged("EntireDiscModeDescription");
            ReportPropertyChanged("MainMovieModeDescription");
            ReportPropertyChanged("ExceedsTargetSize");
        }

        /// <summary>
        /// Only DVD sources can be previewed or edited here; any other source type just logs an
        /// error.
        /// </summary>
        protected override void PreviewOrEditVideo(bool edit)
        {
            if (MediaSource == null)
            {
                return;
            }

            if (MediaSource.SourceType == MediaSourceType.DVD)
            {
                Ellemex.Framework.Toolkit.Logger.Debug("Switch to SoftwareOnly Rendering mode for HWND playback");
                // On Windows version 6.1 only, the main window's composition target is switched to
                // software rendering before disc playback starts; other versions keep their render
                // mode.
                HwndSource oHWND = (HwndSource)HwndSource.FromDependencyObject(Application.Current.MainWindow);
                if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
                {

                    oHWND.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
                }


                Locator.Instance.MasterVM.TrySelectView("MainViewMode.DiscPlayback");
                Locator.Instance.DiscPlaybackVM.IsEditMode = edit;
                Locator.Instance.DiscPlaybackVM.StartPlayback(MediaSource, false);
            }
            else
            {
                Ellemex.Framework.Toolkit.Logger.Error("Playback on non Disc types not possible with the RipDvdJobVM");
            }
        }

        /// <summary>
        /// Lists the names of files in the source folder whose extension is not BUP, IFO or VOB,
        /// and shows them in a message box; IO and access errors end the check silently.
        /// </summary>
        private void CheckForUnsupportedFiles(string sourcePath)
        {
            // Compared against upper-cased names, so the match ignores case.
            string[] supportedExt = new string[] { ".BUP", ".IFO", ".VOB" };
            try
            {
                string fileNames = string.Empty;

                string[] entries = Directory.GetFileSystemEntries(sourcePath);
                int counter = 0;
                foreach (var entry in entries)
                {
                    // Entries include subfolders too; one with no extension yields an empty
                    // extension, is not in the list, and is reported.
                    string fileName = Path.GetFileName(entry).ToUpper();

                    if (!supportedExt.Contains<string>(Path.GetExtension(fileName)))
                    {
                        fileNames += Path.GetFileName(entry) + "\n";

                        // Post-increment check: the first unsupported name sees 0, and the twelfth
                        // sees 11, which is above 10, so at most twelve names are listed, followed
                        // by "...".
                        if (counter++ > 10)
                        {
                            fileNames += "...";
                            break;
                        }
                    }

                }

                // The message is queued with BeginInvoke, so this method returns without waiting
                // for the user to close it.
                if (fileNames != string.Empty)
                {    
                    this.Dispatcher.BeginInvoke((Action)(() =>
                           RecodeMessageBox.Show(
                           StringLoader.LoadString("idsDlgMessageFilesNotImported") + "\n\n" + fileNames,
                           StringLoader.LoadString("idsDlgCaptionFilesNotImported"),
                           null)),
                        null);
                }
            }
            catch (IOException)
            { }
            catch (UnauthorizedAccessException)
            { }
        }

        /// <summary>
        /// Runs after the disc import and attaches the new DVD source. The UI-bound work runs
        /// synchronously through Dispatcher.Invoke, and any exception from it is carried out and
        /// rethrown on the calling thread.
        /// </summary>
        public void OnImportDone(PttDvdMediaSource dvdMediaSource, string mediaId)
        {
            Exception ex = null;
            // Updates are locked while the media source is set, so items are not recalculated
            // against a half-attached source.
            PttCompressableItem.LockUpdates();
            this.SetMediaSource(dvdMediaSource);
            PttCompressableItem.UnlockUpdates();

            (this.ShrinkingMediaSource as PttDvdShrinkingMediaSource).OnRootItemChanged += new PttDvdShrinkingMediaSource.OnRootItemChangedEvent(OnMediaSourceRootItemChanged);

            // Invoke blocks until the lambda finishes, so ex is either set or still null by the
            // time it is checked below.
            Dispatcher.Invoke(
                (Action)(() =>
                         {
                             try
                             {
                                 this.Encoder = null;
                                 // For a first import only, the media ID, default name, title and
                                 // disc name are set, and the source folder is checked for
                                 // unsupported files.
                                 if (this.ImportedForTheFirstTime())
                                 {
                                     this.Job.UniqueMediaID = mediaId;
                                     if (string.IsNullOrEmpty(this.Name))
                                     {
                                         this.Name = Settings.Default.Options.DiscOptions.DefaultDiscLabel;
                                     }
                                     this.Title = this.Name;
                                     // Assigns the property to itself so its setter runs again
                                     // with the current value once the name is known.
                                     this.CurrentTargetPath = this.CurrentTargetPath;
                                     this.CurrentDiscName = this.Name;

                                     this.CheckForUnsupportedFiles(this.Job.MediaSourcePath);
                                 }

                                 try
                                 {
                                     this.IsMediaImported = true;
                                     this.UpdateState();

                                     PttCompressableItem.LockUpdates();
                                     // A first import, or a job with no saved source items, gets
                                     // the stored subtitle and audio preferences. Otherwise the
                                     // saved selection and disable strategy are restored from the
                                     // job.
                                     if ((this.ImportedForTheFirstTime()) || (this.Job.JobMediaSourceItemCount == 0))
                                     {
                                         Helper.Serializer.SubtitlePreferences.Apply(this.MediaSource as PttDvdMediaSource);
                                         Helper.Serializer.AudioPreferences.ApplyDVD(this.MediaSource as PttDvdMediaSource);
                                     }
                                     else
                                     {
                                         // The strategy is set before
                                         // LoadMediaSourceSelectionFromJob, so restored items are
                                         // applied under the job's ripping mode.
                                         this.DvdShrinking = this.OutputIsDVD;
                                         this.IsTargetDVD = this.OutputIsDVD;
                                         this.SetTheStrategy(this.MediaSource as PttDvdMediaSource);

                                         this.LoadMediaSourceSelectionFromJob();
                                     }
                                     (this.MediaSource as PttCompressableItem).Update(true, true);
                                     // Refreshes the mode descriptions now that the selection is
                                     // final, then UpdateState pushes the profile, because
                                     // IsMediaImported is now true.
                                     this.UpdateMediaInfo();

                                     this.UpdateState();

                                     ReportPropertyChanged("VideoBitRateModes");

                                     // The quality and fit-to-target choices are copied from the
                                     // list view model, so a newly imported job follows the
                                     // list-wide setting.
                                     RipDvdJobListVM masterVM = Locator.Instance.RipDvdJobListVM as RipDvdJobListVM;
                                     if (masterVM != null)
                                     {
                                         this.IsManualSetQuality = masterVM.IsManualSetQuality;
                                         this.IsFitToTarget = masterVM.IsFitToTarget;
                                     }
                                 }
                                 catch (Exception exc)
                                 {
                                     // Import is marked as not done before rethrowing, and the
                                     // finally block below still releases the update lock.
                                     this.IsMediaImported = false;
                                     throw exc;
                                 }
                                 finally
                                 {
                                     PttCompressableItem.UnlockUpdates();
                                 }
                             }
                             catch (Exception exc)
                             {
                                 // Keeps the failure so it can be rethrown after Invoke returns,
                                 // off the UI thread.
                                 ex = exc;
                             }
                         }));

            // On success the source is updated once more, and the method then blocks until the
            // background queue has drained.
            if (ex != null)
            {
                throw ex;
            }
            else
            {
                (this.MediaSource as PttDvdMediaSource).Update(true, false);
            }

            this._backgroundQueue.Wait();
        }

        /// <summary>
        /// Runs when the shrinking source's root item changes, and only with fit-to-target, DVD
        /// output, an encoder and a source. The target size is lowered by 0x800, pushed to the
        /// source, then restored and pushed again, so the profile is applied twice and ends on its
        /// original value.
        /// </summary>
        public void OnMediaSourceRootItemChanged()
        {
            if (((this.IsFitToTarget && this.OutputIsDVD) && (this.Encoder != null)) && (this.MediaSource != null))
            {
                // Example: with a target size of 10000, the source first gets 7952 (10000 - 2048)
                // and then 10000 again.
                long oldValue = this.Encoder.Default.TargetSize.Value;
                this.Encoder.Default.TargetSize.SetValueIfSupported(oldValue - 0x800L);
                this.MediaSource.SetEncoderProfile(this.Encoder);
                this.Encoder.Default.TargetSize.SetValueIfSupported(oldValue);
                this.MediaSource.SetEncoderProfile(this.Encoder);
            }
        }

        /// <summary>
        /// DvdShrinking and IsTargetDVD always follow OutputIsDVD; the encoder is rebuilt only
        /// after import, because UpdateEncoder needs a media source.
        /// </summary>
        public override void UpdateState()
        {
            base.UpdateState();
            this.DvdShrinking = this.OutputIsDVD;
            this.IsTargetDVD = this.OutputIsDVD;
            if (this.IsMediaImported)
            {
                this.UpdateEncoder(this.CurrentBaseProfileInfo);
            }
        }

        /// <summary>
        /// Iterator: each task is created only when the consumer asks for the next one, so
        /// assignments between yields run after the consumer has resumed past the previous task.
        /// </summary>
        public override IEnumerable<RecodeTask> GenerateTasksList()
        {
            if (this.OutputIsDVD)
            {
                // The temporary DVD folder is named after the job GUID under the configured temp
                // path, made valid, and given a trailing slash.
                string tempPath = Settings.Default.Options.Pathes.TempPath + this.Job.GUID;
                tempPath = DefaultPaths.AddTrailingSlash(DefaultPaths.MakePathValid(tempPath));

                // The splitter divides overall progress into import, shrink, ISO-write and burn
                // parts for the current target.
                DiscRippingProgressSplitter progressSplitter = new DiscRippingProgressSplitter(this.CurrentTargetID);

                double moveFilesProgressPart = 0.0;

                string mediaSourcePath = (this.MediaSource == null)
                                             ? ""
                                             : Uri.UnescapeDataString(this.MediaSource.Uri.LocalPath);

                // check if disc needs to be loaded  
                if ((this.MediaSource == null) || (!Directory.Exists(mediaSourcePath)))
                {
                    this.IsMediaImported = false;
                    // The import task is added only when there is no source, or its folder no
                    // longer exists, and import is marked as not done first.
                    DVDImportTask importTask = new DVDImportTask(0.01, this) { AnalysisProgressRange = progressSplitter.Import };
                    yield return importTask;
                    moveFilesProgressPart = importTask.ProgressRange;
                }

                // Without an import, the import share of progress becomes 0.0; otherwise it
                // becomes the range the import task reports.
                progressSplitter.Import = moveFilesProgressPart;

                // For a hard-disk target, the created folder becomes both the working folder and
                // the job target, so the shrink writes straight into the final output.
                if (this.Job.BaseProfile.TargetTypeID.ID == TargetType.SaveToHDD)
                {
                    CreateFolderTask createFolderTask = new CreateFolderTask(Job.TargetPath);
                    yield return createFolderTask;
                    tempPath = createFolderTask.FolderName;
                    Job.TargetPath = createFolderTask.FolderName;
                }

                // Free space is checked against the working folder: the temp folder, or the
                // created target folder for a hard-disk save.
                yield return new CheckFreeSpaceTask(this, tempPath, 1.0);

                yield return new JobLoggingTask(this);

                IDvdMediaSource dvdMediaSource = this.MediaSource as IDvdMediaSource;

                // Job.TargetPath is remembered before the shrink task and restored after it,
                // undoing any change made while the shrink ran.
                string targetPath = Job.TargetPath;
                yield return (dvdMediaSource != null)
                                 ? new DVDShrinkTask(progressSplitter.Shrink, this, tempPath)
                                 : null;

                Job.TargetPath = targetPath;

                // Only ISO and burn targets add a task here; a hard-disk target is already
                // complete once the shrink finishes.
                switch (this.CurrentTargetID)
                {
                    case TargetType.SaveToIso:
                        {
                            // Failure to create the ISO folder is ignored here; the ISO task then
                            // runs against the path as it is.
                            if (!Directory.Exists(Job.TargetPath))
                            {
                                try
                                {
                                    Directory.CreateDirectory(Job.TargetPath);
                                }
                                catch (Exception)
                                { }
                            }
                            RenameTargetArgs args = new RenameTargetArgs();
                            // The ISO file is written as the target folder plus the disc name plus
                            // ".iso", for example a folder "D:\Out" and a disc name "MOVIE" give
                            // "D:\Out\MOVIE.iso".
                            yield return new DVDSaveISOTask(progressSplitter.WriteISO, tempPath, DefaultPaths.AddTrailingSlash(Job.TargetPath) + Job.DiscName + ".iso", Job.DiscName, args);
                            // If the ISO task reports a different output name in args, the job
                            // target is updated to it.
                            if (!string.IsNullOrEmpty(args.RenamedTo))
                            {
                                Job.TargetPath = args.RenamedTo;
                            }
                            break;
                        }

                    case TargetType.BurnToDisc:
                        yield return new DVDBurnTask(this, progressSplitter.Burn, tempPath, 1, Job);
                        break;
                }

                // The temp folder is deleted for ISO and burn targets. For a hard-disk save,
                // tempPath is the output folder itself, so it is kept.
                if (this.CurrentTargetID != TargetType.SaveToHDD)
                {
                    // delete temporary DVD-Folder
                    try
                    {
                        Directory.Delete(tempPath, true);
                    }
                    catch (IOException)
                    { }
                }
            }
            else
            {
                // The non-DVD path gives the rip task whatever progress the import does not use.
                // For example, if the import reports a range of 0.2, the rip gets 0.8.
                double moveFilesProgressPart = 1.0d;

                string mediaSourcePath = (this.MediaSource == null)
                                        ? ""
                                        : Uri.UnescapeDataString(this.MediaSource.Uri.LocalPath);

                if ((this.MediaSource == null) || (!Directory.Exists(mediaSourcePath)))
                {
                    this.IsMediaImported = false;
                    // Its analysis part is fixed at 0.01 instead of coming from a splitter.
                    DVDImportTask importTask = new DVDImportTask(0.005, this) { AnalysisProgressRange = 0.01 };
                    yield return importTask;
                    moveFilesProgressPart -= importTask.ProgressRange;
                }

                yield return new CheckFreeSpaceTask(this, Job.TargetPath, 1.0);

                yield return new JobLoggingTask(this);

                // A single rip task covers all the remaining work for non-DVD output.
                yield return new DVDRipTask(moveFilesProgressPart, this);
            }
        }

        /// <summary>
        /// Does work only for DVD output; IO and access errors during deletion are swallowed.
        /// </summary>
        public override void CleanUp(bool removeTargetOutput)
        {
            string tempPath;
            if (this.OutputIsDVD)
            {
                try
                {
                    // For a hard-disk save, the target folder is the only output, and it is
                    // deleted only when removeTargetOutput is set.
                    if (this.CurrentTargetID == TargetType.SaveToHDD)
                    {
                        if (removeTargetOutput)
                            Directory.Delete(Job.TargetPath, true);
                    }
                    else
                    {
                        // For ISO and burn targets the temp folder is always deleted, even when
                        // removeTargetOutput is false.
                        tempPath = Settings.Default.Options.Pathes.TempPath + Job.GUID;
                        Directory.Delete(tempPath, true);

                        // A burn writes no target file, so there is nothing to delete.
                        if (removeTargetOutput && (this.CurrentTargetID != TargetType.BurnToDisc))
                            File.Delete(Job.TargetPath);
                    }
                }
                catch (IOException)
                { }
                catch (UnauthorizedAccessException)
                { }
            }
        }

        /// <summary>
        /// Validation indexer: it reports nothing until media is imported, and then returns "err"
        /// when the base reports an error or when CurrentTarget is unknown.
        /// </summary>
        public override string this[string propertyName]
        {
            get
            {
                if (!this.IsMediaImported)
                {
                    return string.Empty;
                }
                if (!string.IsNullOrEmpty(base[propertyName]) || ((propertyName == "CurrentTarget") && (this.CurrentTargetID == TargetType.Unknown)))
                {
                    return "err";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks the state of the CustomRippingSettings limitation without consuming it, unlike
        /// CustomSettingsCommand.
        /// </summary>
        public RecodeLimitationState IsCustomModeLicensed
        {
            get
            {
                return LicenseHelper.CheckLimitationState(LicenseLimitationId.CustomRippingSettings, true);
            }
        }

        /// <summary>
        /// True only when the limitation state is LimNo.
        /// </summary>
        public bool IsCustomModeAdvertised
        {
            get
            {
                return LicenseHelper.CheckLimitationState(LicenseLimitationId.CustomRippingSettings, true) == RecodeLimitationState.LimNo;
            }
        }

        /// <summary>
        /// A non-DVD target always gets the Delete disable strategy on the job, whatever was stored
        /// before.
        /// </summary>
        public override RecodeBaseProfile CurrentBaseProfileInfo
        {
            get
            {
                return base.CurrentBaseProfileInfo;
            }
            set
            {
                base.CurrentBaseProfileInfo = value;
                if (!this.OutputIsDVD)
                {
                    this.Job.DisableStrategyType = DvdDisableStrategyType.Delete;
                }
                ReportPropertyChanged("TargetSizeDescription");
            }
        }

        /// <summary>
        /// The setter only replaces the cached image and raises no notification.
        /// </summary>
        public Bitmap DisablePicture
        {
            get
            {
                if (this._disablePicture == null)
                {
                    this._disablePicture = this.GetDisablePicture();
                }
                return this._disablePicture;
            }
            set
            {
                if (this._disablePicture != value)
                {
                    this._disablePicture = value;
                }
            }
        }

        /// <summary>
        /// After the base builds the encoder, the audio-only flag, strategy and profile are pushed
        /// into both sources and the size estimate is refreshed; without a DVD source only the base
        /// work runs.
        /// </summary>
        public override void UpdateEncoder(RecodeBaseProfile baseProfile)
        {
            base.UpdateEncoder(baseProfile);
            PttDvdMediaSource mediaSource = this.MediaSource as PttDvdMediaSource;
            if (mediaSource != null)
            {
                // Both the shrinking and ripping sources are told whether the profile is
                // audio-only.
                this.ShrinkingMediaSource.IsAudioOnly = this.IsAudioOnlyProfile;
                this.RippingMediaSource.IsAudioOnly = this.IsAudioOnlyProfile;

                // The strategy is applied before SetEncoderProfile, so the size estimate sees the
                // current disable mode.
                this.SetTheStrategy(mediaSource);

                mediaSource.SetEncoderProfile(this.Encoder);
                mediaSource.UpdateEstimatedSize();
                ReportPropertyChanged("EstimatedResolution");
                ReportPropertyChanged("EstimatedResolutionIsVisible");
                ReportPropertyChanged("CurrentBaseProfileInfo");
            }
        }

        /// <summary>
        /// Maps the ripping mode to the job's stored strategy type and the source's strategy, then
        /// copies the mode onto the source.
        /// </summary>
        private void SetTheStrategy(PttDvdMediaSource mediaSource)
        {
            switch (this.CurrentRipMode)
            {
                // Entire disc records None on the job and leaves the source's current strategy
                // object unchanged.
                case RippingMode.EntireDisc:
                    this.Job.DisableStrategyType = DvdDisableStrategyType.None;
                    break;

                case RippingMode.MainMovie:
                    mediaSource.DisableStrategy = new PttDvdDisableStrategyDelete();
                    this.Job.DisableStrategyType = DvdDisableStrategyType.Delete;
                    break;

                case RippingMode.CustomMode:
                    switch (this.Job.DisableStrategyType)
                    {
                        case DvdDisableStrategyType.Delete:
                            mediaSource.DisableStrategy = new PttDvdDisableStrategyDelete();
                            break;

                        default:
                            // Any stored type other than Delete uses the picture strategy, with a
                            // clone, so the strategy owns its own copy of the cached bitmap.
                            mediaSource.DisableStrategy = new PttDvdDisableStrategyPicture(this.DisablePicture.Clone() as Bitmap);
                            break;
                    }
                    break;
            }
            mediaSource.RippingMode = this.CurrentRipMode;
        }

        /// <summary>
        /// Uses the job's custom image when enabled and loadable; a load failure or a disabled
        /// option falls back to the built-in default picture.
        /// </summary>
        private Bitmap GetDisablePicture()
        {
            Bitmap ret = null;
            if (Job.UseCustomPicture)
            {
                try
                {
                    ret = new Bitmap(this.Job.CustomPicturePath);
                }
                catch (Exception)
                { }
            }

            if (ret == null)
            {
                ret = Properties.Resources.DvdDefaultDisablePicture;
            }

            return ret;
        }

        public TargetType CurrentTargetID
        {
            get
            {
                return this.Job.BaseProfile.TargetTypeID.ID;
            }
        }

        /// <summary>
        /// Reads 0.0 without a source; writes are dropped unless the source is an IDvdMediaSource.
        /// </summary>
        public double MediaSourceQuality
        {
            get
            {
                if (MediaSource != null)
                {
                    return (this.MediaSource as IDvdMediaSource).Quality;
                }
                return 0.0;
            }
            set
            {
                if (MediaSource != null)
                {
                    IDvdMediaSource mediaSource = this.MediaSource as IDvdMediaSource;
                    if (mediaSource != null)
                    {
                        mediaSource.Quality = value;
                        ReportPropertyChanged("MediaSourceQuality");
                    }
                }
            }
        }

        /// <summary>
        /// A real change is stored both as the last selected mode in the settings and on the job
        /// profile, and clears the selection.
        /// </summary>
        public RippingMode CurrentRipMode
        {
            get
            {
                return this.Job.BaseProfile.RippingModeID.ID;
            }
            set
            {
                if (this.Job.BaseProfile.RippingModeID.ID != value)
                {
                    using (new NestedUpdater(this))
                    {
                        Settings.Default.Options.DiscRipping.LastSelectedRippingMode = value;
                        this.Job.BaseProfile.RippingModeID.ID = value;
                        ReportPropertyChanged("CurrentRipMode");
                        this.SelectedItem = null;
                    }
                }
            }
        }

        /// <summary>
        /// The base checks run first. A burn needs no target path; any other target with an empty
        /// path returns No without checking its size.
        /// </summary>
        public override RecodeCanStart CanStart()
        {
            RecodeCanStart ret = base.CanStart();
            if (ret != RecodeCanStart.Yes)
            {
                return ret;
            }

            OutputSizeTypes sizeTypeId = this.CurrentBaseProfileInfo.OutputSizeTypeID.ID;
            bool targetNoValid = false;
            if (CurrentTargetID != TargetType.BurnToDisc)
            {
                // A burn needs no target path; any other target with no path cannot start.
                targetNoValid |= string.IsNullOrEmpty(CurrentTargetPath);
            }
            else
            {
                targetNoValid = false;
            }

            if (!targetNoValid)
            {
                // The size check runs only when a target is valid, and its first non-Yes result is
                // returned.
                ret = this.CheckTargetSize(this.CurrentRipMode);
                if (ret != RecodeCanStart.Yes)
                {
                    return ret;
                }
            }
            return targetNoValid ? RecodeCanStart.No : RecodeCanStart.Yes;
        }

        /// <summary>
        /// When a job reaches Done, both media sources are disposed and the source is cleared.
        /// </summary>
        public override RecodeJobState State
        {
            get
            {
                return base.State;
            }
            set
            {
                base.State = value;
                if (value == RecodeJobState.Done)
                {
                    this.CleanUpMediaSource();
                }
            }
        }

        public string EntireDiscModeDescription
        {
            get
            {
                return this.ModeDescription((this.MediaInfo == null) ? null : (this.MediaInfo as MediaInfoDvd).EntireDVD);
            }
        }

        public string MainMovieModeDescription
        {
            get
            {
                return this.ModeDescription((this.MediaInfo == null) ? null : (this.MediaInfo as MediaInfoDvd).MainMovie);
            }
        }

        /// <summary>
        /// Returns an empty string for missing media. Subtitles read "none" when AllSubtitles is
        /// null, and otherwise all or custom, and the result is combined with the language choice
        /// in the localized template.
        /// </summary>
        private string ModeDescription(SelectedSettings media)
        {
            if (media == null)
            {
                return string.Empty;
            }
            string subtitles = StringLoader.LoadString("idsNoneMode");
            if (media.AllSubtitles.HasValue)
            {
                subtitles = StringLoader.LoadString(media.AllSubtitles.Value ? "idsUserSelectionAll" : "idsUserSelectionCustom");
            }

            return string.Format(StringLoader.LoadString("idsModeDescription"), StringLoader.LoadString(media.AllLanguages ? "idsUserSelectionAll" : "idsUserSelectionCustom"), subtitles);
        }

        /// <summary>
        /// Fit-to-target profiles append the chosen target size's description; other size types
        /// show only their own description.
        /// </summary>
        public string TargetSizeDescription
        {
            get
            {
                OutputSizeTypes sizeTypeId = this.CurrentBaseProfileInfo.OutputSizeTypeID.ID;

                if (sizeTypeId == OutputSizeTypes.FitToTarget)
                {
                    return string.Format("{0} {1}", StringLoader.LoadString("idsFitQualityToTarget"), this.CurrentBaseProfileInfo.OutputFitToTargetSizeID.ID.GetLocalizedDescription());
                }

                return this.CurrentBaseProfileInfo.OutputSizeTypeID.ID.GetLocalizedDescription();
            }
        }

        /// <summary>
        /// Main movie mode returns the main movie selection; every other mode returns the
        /// entire-disc selection.
        /// </summary>
        public SelectedSettings ActiveSettings
        {
            get
            {
                if (this.CurrentBaseProfileInfo.RippingModeID.ID == RippingMode.MainMovie)
                {
                    return (this.MediaInfo as MediaInfoDvd).MainMovie;
                }
                return (this.MediaInfo as MediaInfoDvd).EntireDVD;
            }
        }

        /// <summary>
        /// The notifications are raised at once; the import flag and the cancel button are set
        /// later on the dispatcher.
        /// </summary>
        public void OnEncoderUpdateFinished(object sender, EventArgs e)
        {
            UpdateMediaInfo();
            ReportPropertyChanged("ExceedsTargetSize");

            DispatcherHelper.BeginInvokeAccessAction(this.Dispatcher, new Action(() => 
            {
                this.IsMediaImported = true;
                RipDvdJobListVM masterVM = Locator.Instance.RipDvdJobListVM as RipDvdJobListVM;
                if (masterVM != null)
                     masterVM.IsCancelJobsEnabled = true;
            }));
        }

        /// <summary>
        /// Disposes and clears each source that is present, then clears MediaSource, so later calls
        /// find nothing to dispose.
        /// </summary>
        private void CleanUpMediaSource()
        {
            if (this.ShrinkingMediaSource != null)
            {
                this.ShrinkingMediaSource.Dispose();
                this.ShrinkingMediaSource = null;
            }

            if (this.RippingMediaSource != null)
            {
                this.RippingMediaSource.Dispose();
                this.RippingMediaSource = null;
            }

            this.MediaSource = null;
        }

        /// <summary>
        /// Returns early on a repeat call. Managed cleanup unhooks the root-item handler added in
        /// OnImportDone, disposes the queue, and closes any open overlay before the base disposes.
        /// </summary>
        protected override void Dispose(bool releaseManagedResources)
        {
            if (IsDisposed)
            {
                return;
            }

            if (releaseManagedResources)
            {
                PttDvdShrinkingMediaSource shrink = this.ShrinkingMediaSource as PttDvdShrinkingMediaSource;
                if (shrink != null)
                {
                    shrink.OnRootItemChanged -= new PttDvdShrinkingMediaSource.OnRootItemChangedEvent(OnMediaSourceRootItemChanged);
                }

                _backgroundQueue.Dispose();

                // If the rip list is the current view with an overlay open, the overlay is closed,
                // its job is cleared, and the home view is selected.
                RipDvdJobListVM masterVM = Locator.Instance.MasterVM.CurrentViewModel as RipDvdJobListVM;
                if ((masterVM != null) && (masterVM.OverlayIsActive))
                {
                    masterVM.OverlayIsActive = false;
                    masterVM.JobViewModel = null;
                    Locator.Instance.MasterVM.TrySelectView("MainViewMode.Home");
                }
            }
            base.Dispose(releaseManagedResources);
        }
    }
}
