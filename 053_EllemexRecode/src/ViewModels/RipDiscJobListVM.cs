namespace Ellemex.Recode.ViewModels
{
    using System;
    using System.Linq;
    using Ellemex.Framework.Toolkit;
    using Ellemex.License;
    using Ellemex.Recode.CommonContracts;
    using Ellemex.Recode.Dialogs;
    using Ellemex.Recode.Helper;
    using Ellemex.Recode.Helper.JobProcessing;
    using Ellemex.Recode.Helper.Logs;
    using Ellemex.Recode.JobManager;
    using Ellemex.Recode.MediaInfo;
    using Ellemex.Recode.Resources;

    /// <summary>
    /// Implements rip disc job list VM
    /// </summary>
    public abstract class RipDiscJobListVM : JobListVMBase
    {
        #region members

        /// <summary>
        /// recode job type this job is about to handle
        /// </summary>
        protected RecodeJobType _jobType;

        #endregion members

        #region ctor

        /// <summary>
        /// Initializes a new instance of the RipDiscJobListVM class.
        /// </summary>
        /// <param name="mediaSourceType">SourceType of the item</param>
        /// <param name="jobType">recode joob type to handle</param>
        /// <param name="viewModeName">resource string for viewmode name</param>
        public RipDiscJobListVM(MediaSourceType mediaSourceType, RecodeJobType jobType, string viewModeName)
            : base(mediaSourceType, viewModeName)
        {
            _jobType = jobType;
        }

        #endregion ctor

        #region JobListVM implementation

        /// <summary>
        /// Uninitialize view model
        /// </summary>
        protected override void Uninitialize()
        {
            base.Uninitialize();

            this.JobViewModel = null;
        }

        /// <summary>
        /// Import items to RecodeCore result store (and so to prepare for GUI view model)
        /// </summary>
        /// <param name="e">Event args which contains target media source</param>
        /// <param name="insertIndex">index position where the the items are inserted</param>
        public override void ImportItems(PathScanFinishedArgs e, int insertIndex)
        {
            // Only the first found path is imported; an empty scan leaves the view and job stack
            // untouched.
            if (e.FoundPaths.Count() == 0)
            {
                return;
            }

            var firstPath = e.FoundPaths[0];

            this.ShowView();

            Locator.Instance.SimpleLogger.WriteLine("Importing a " + e.MediaType + ": " + firstPath, true);

            // Index -1 is passed regardless of insertIndex. The cast yields null if the stack item
            // is not a MediaContentJobVM, and then no state or source path is set.
            this.JobViewModel = this.JobStack.AddStackItem(_jobType, e.MediaType, e.DeleteSourceWhenNotNeeded, -1) as MediaContentJobVM;
            if (this.JobViewModel != null)
            {
                // The job is marked Importing before the source path is set and before the stack
                // opens it for editing.
                this.JobViewModel.State = RecodeJobState.Draft;
                this.JobViewModel.Job.MediaSourcePath = firstPath;
                
                this.JobStack.EditStackItem(this.JobViewModel);
            }
        }

        /// <summary>
        /// Commit any changes and finish the current action
        /// </summary>
        public override void CloseOverlay()
        {
            // The overlay stays open when the current selection is not confirmed, so the user can
            // correct it.
            if (this.ConfirmSelection(this.JobViewModel))
            {
                this.OverlayIsActive = false;
            }
        }

        #endregion JobListVM implementation

        /// <summary>
        /// Creates Edit profile dialog
        /// </summary>
        /// <returns>Edit Profile dialog object</returns>
        protected override EditProfileDlg CreateEditProfileDialog()
        {
            // Without a current job view model there is nothing to edit, and callers receive null
            // instead of a dialog.
            if (this.JobViewModel != null)
            {
                return new EditProfileDlg(
                    CurrentBaseProfileInfo,
                    CurrentDevice,
                    (this.JobViewModel.Encoder == null) ? null : this.JobViewModel.Encoder.Default,
                    MediaType,
                    this.JobViewModel.MediaInfo as IVideoMediaInfo,
                    this.JobViewModel.MediaSource,
                    true);
            }

            return null;
        }

        /// <summary>
        /// Initializes the batch processing
        /// </summary>
        /// <returns>whether the Job was started (was able to initiate)</returns>
        public override bool StartJob()
        {
            // Base checks run first; any failure there stops before licence or field checks.
            if (!base.StartJob())
            {
                return false;
            }

            if (this.JobViewModel != null && !this.JobViewModel.IsDisposed)
            {
                // A codec rejected by the licence aborts the start without changing the job state.
                if (!JobViewModel.CodecsAcceptedByLicense(true))
                {
                    return false;
                }

                // can we recode this item (do we have all information in the IJob object?)
                switch (this.JobViewModel.CanStart())
                {
                    // No means required fields are missing and the user is told; Cancel returns
                    // silently.
                    case RecodeCanStart.No:
                        RecodeMessageBox.ShowLocalized("idsDlgMessageNotAllFieldsSet", "idsDlgCaptionError");
                        return false;
                    case RecodeCanStart.Cancel:
                        return false;
                }

                Locator.Instance.SimpleLogger.WriteLine(
                    "Finish editing a job: " + EncodingJobsLog.GetJobInfo(this.JobViewModel.Job), true);

                // if the batch queue is running, immediately "start" the job 
                // otherwise mark it as pending so the user can hit start with 
                // another - real real real - item
                this.JobViewModel.State = (this.JobStack.CurrentMode == JobStackMode.Running) ? RecodeJobState.InQueue : RecodeJobState.New;

                // The selection is written to the job after the state is set, so the queued job
                // carries the final choice.
                this.JobViewModel.SaveMediaSourceSelectionToJob();
            }

            // Uninitialize clears JobViewModel, so it must come after every use of it above.
            this.Uninitialize();

            // go back to where we came from (the disc import view)
            Locator.Instance.MasterVM.TrySelectView(@"MainViewMode.Home");
            
            return true;
        }
    }
}
