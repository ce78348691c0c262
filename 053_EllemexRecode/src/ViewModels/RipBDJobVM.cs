namespace Ellemex.Recode.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using Ellemex.Framework.Toolkit;
    using Ellemex.Recode.CommonContracts;
    using Ellemex.Recode.Helper;
    using Ellemex.Recode.Helper.JobProcessing;
    using Ellemex.Recode.JobManager;
    using Ellemex.Recode.MediaInfo;
    using Ellemex.Recode.Resources;

    /// <summary>
    /// Represents a view model for a RecodeJob object to rip (copy/migrate in the sense of Orion) a BD
    /// </summary>
    public class RipBDJobVM : BurningJobVM
    {
        /// <summary>
        /// The change overlay command
        /// </summary>
        private RelayCommand _changeCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="RipBDJobVM" /> class.
        /// </summary>
        /// <param name="job">The recode job.</param>
        /// <exception cref="System.ArgumentNullException">thrown if the argument is null</exception>
        public RipBDJobVM(RecodeJob job)
            : base(job)
        {
            this.JobType = RecodeJobType.BDDiscRippingJob;
        }

        /// <summary>
        /// Called when the BD has been imported, use the MediaSource
        /// </summary>
        /// <param name="bdMediaSource">the imported bd media source</param>
        /// <param name="mediaId">media id from import</param>
        public void OnImportDone(IMediaSource bdMediaSource, string mediaId)
        {
            this.MediaSource = bdMediaSource;
            this.MediaInfo = new MediaInfoBD(bdMediaSource);

            // An empty UniqueMediaID means a first import: the media ID, title, target path and
            // audio preferences are set up. Otherwise the saved selection is restored onto the new
            // source.
            bool setTarget = string.IsNullOrEmpty(this.Job.UniqueMediaID);
            if (setTarget)
            {
                this.Job.UniqueMediaID = mediaId;

                this.Title = this.Name;
                // Assigning the property to itself re-runs its setter so the target path is
                // recomputed from the new name.
                this.CurrentTargetPath = this.CurrentTargetPath;

                Helper.Serializer.AudioPreferences.ApplyBD(this.MediaSource);
            }
            else
            {
                this.LoadMediaSourceSelectionFromJob();
            }

            this.IsMediaImported = true;

            this.UpdateState();

            // Quality settings are copied from the list view model later on the Dispatcher, so
            // they come in after the state update below.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var ripBdListVM = Locator.Instance.RipBDJobListVM;
                    if (ripBdListVM != null)
                    {
                        this.IsManualSetQuality = ripBdListVM.IsManualSetQuality;
                        this.IsFitToTarget = ripBdListVM.IsFitToTarget;
                    }
                }));
        }

        /// <summary>
        /// Updates the state.
        /// </summary>
        public override void UpdateState()
        {
            base.UpdateState();

            // The encoder is updated only after import, since UpdateEncoder writes to MediaSource.
            if (this.IsMediaImported)
            {
                this.UpdateEncoder(this.CurrentBaseProfileInfo);
            }
            
            ReportPropertyChanged("EstimatedResolution");
            ReportPropertyChanged("CurrentBaseProfileInfo");
        }

        /// <summary>
        /// Updates the encoder and sets the base profile.
        /// </summary>
        /// <param name="baseProfile">The base profile.</param>
        public override void UpdateEncoder(RecodeBaseProfile baseProfile)
        {
            base.UpdateEncoder(baseProfile);
            this.MediaSource.IsAudioOnly = this.IsAudioOnlyProfile;
        }

        /// <summary>
        /// Generate needed tasks for given task configuration
        /// </summary>
        /// <returns>Query of tasks</returns>
        public override IEnumerable<RecodeTask> GenerateTasksList()
        {
            double remainingProgress = 1;

            // Without a source, a small import task takes 0.01 of the progress and the rip task
            // gets the rest, e.g. 1 - 0.01 = 0.99.
            if (this.MediaSource == null)
            {
                this.IsMediaImported = false;

                var importTask = new BdImportTask(0.01, this);

                yield return importTask;

                remainingProgress -= importTask.ProgressRange;
            }

            yield return new JobLoggingTask(this);
            yield return new BdRipTask(remainingProgress, this);
        }

        /// <summary>
        /// Clean up temporary resources like temporary workfiles if neccessary
        /// </summary>
        /// <param name="removeTargetOutput">Indicates whether the output will be deleted or not</param>
        public override void CleanUp(bool removeTargetOutput)
        {
        }

        /// <summary>
        /// Can the job be recoded?
        /// </summary>
        /// <remarks>All required info needs to be available to allow
        /// recode. This ties into the 'external' dependency on
        /// FileRecordInfo.AudioRequired/VideoRequired. As these values are
        /// determined when loading an image, the object must only be queried
        /// after ALL relevant loading has been done</remarks>
        /// <returns>fulfilled all prerequisities to be encoded</returns>
        public override RecodeCanStart CanStart()
        {
            var canStart = base.CanStart();
            if (canStart != RecodeCanStart.Yes)
            {
                return canStart;
            }
        
            return RecodeCanStart.Yes;
        }

        /// <summary>
        /// Gets the change overlay command.
        /// </summary>
        public ICommand ChangeCommand
        {
            get
            {
                if (this._changeCommand == null)
                {
                    // The command is created on first access and reused afterwards.
                    this._changeCommand = new RelayCommand(a =>
                    {
                        this.ShowOverlay("MainViewMode.RipBdOverlay");
                    });
                }

                return this._changeCommand;
            }
        }

        /// <summary>
        /// Shows the overlay window for the specified view model
        /// </summary>
        /// <param name="viewModelName">Name of the view model.</param>
        protected override void ShowOverlay(string viewModelName)
        {
            RipBDJobListVM vm = Locator.Instance.RipBDJobListVM;
            if (vm == null)
            {
                return;
            }
            
            // OverlayType must be set before activation and before UpdateTitle, which reads both.
            vm.OverlayType = viewModelName;
            vm.OverlayIsActive = true;

            vm.UpdateTitle();

            this.SelectedItem = null;

            var dpd = DependencyPropertyDescriptor.FromProperty(MainVMBase.OverlayIsActiveProperty, typeof(MainVMBase));
            // The handler detaches itself when the overlay closes; each ShowOverlay call adds
            // another registration.
            dpd.AddValueChanged(vm, this.OnOverlayPropertyChanged);
        }

        /// <summary>
        /// Called when [overlay property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnOverlayPropertyChanged(object sender, EventArgs e)
        {
            var vm = sender as MainVMBase;

            if (vm != null)
            {
                if (!vm.OverlayIsActive)
                {
                    vm.OverlayType = string.Empty;

                    if (vm is RipBDJobListVM)
                {
                    (vm as RipBDJobListVM).UpdateTitle();
                }

                    // Removing the handler keeps one close from running the update steps again.
                    var dpd = DependencyPropertyDescriptor.FromProperty(MainVMBase.OverlayIsActiveProperty, typeof(MainVMBase));
                    dpd.RemoveValueChanged(sender, this.OnOverlayPropertyChanged);

                    // There is a bunch of profile settings which should only be 
                    // loaded and saved from/to an overlay/JobViewModel
                    this.UpdateState();
                  
                    // Selection is saved before the encoder update and size estimate, which build
                    // on the saved settings.
                    this.SaveMediaSourceSelectionToJob();
                    if (this.MediaSource != null)
                    {
                        this.UpdateEncoder(this.CurrentBaseProfileInfo);
                        this.MediaSource.UpdateEstimatedSize();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the video playback
        /// </summary>
        /// <param name="edit">if set to <c>true</c> turns on video edit mode.</param>
        protected override void PreviewOrEditVideo(bool edit)
        {
            if (this.MediaSource == null)
            {
               return;
            }

            if (this.MediaSource.SourceType == MediaSourceType.BD
                || this.MediaSource.SourceType == MediaSourceType.BD_AVCHD)
            {
                // Internal playback
                Logger.Debug("Switch to SoftwareOnly Rendering mode for HWND playback");
                var wpfWindow = (HwndSource)PresentationSource.FromDependencyObject(System.Windows.Application.Current.MainWindow);
                // Software rendering is forced only on Windows version 6.1, so that HWND playback
                // displays inside the WPF window.
                if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
                {
                    wpfWindow.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
                }

                Locator.Instance.MasterVM.TrySelectView(@"MainViewMode.BDPlayback");

                // Edit mode is set after switching views and before playback starts.
                Locator.Instance.BDPlaybackVM.IsEditMode = edit;
                Locator.Instance.BDPlaybackVM.StartPlayback(this.MediaSource, false);
            }
            else
            {
                Logger.Error("Playback on non Disc types not possible with the RipDvdJobVM");
            }
        }
    }
}
