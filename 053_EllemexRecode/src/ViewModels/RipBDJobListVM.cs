namespace Ellemex.Recode.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Windows.Threading;
    using Ellemex.Framework.MediaLibrary;
    using Ellemex.Framework.Toolkit;
    using Ellemex.License;
    using Ellemex.Recode.CommonContracts;
    using Ellemex.Recode.Helper;
    using Ellemex.Recode.Helper.JobProcessing;
    using Ellemex.Recode.Helper.Logs;
    using Ellemex.Recode.JobManager;
    using Ellemex.Recode.MediaInfo;
    using Ellemex.Recode.Resources;

    /// <summary>
    /// Implements rip BD job list VM
    /// </summary>
    public sealed class RipBDJobListVM : RipDiscJobListVM, IImportProgressChange
    {
        /// <summary>
        /// field for EventHandlerProgessChanged
        /// </summary>
        private EventHandlerProgress _eventHandlerProgressChanged = delegate { };

        /// <summary>
        /// BdImportTask object, using only import
        /// </summary>
        private BdImportTask _importer;

        /// <summary>
        /// Initializes a new instance of the RipBDJobListVM class.
        /// </summary>
        public RipBDJobListVM()
            : base(MediaSourceType.BD_AVCHD, RecodeJobType.BDDiscRippingJob, @"MainViewMode.BDDiscRippingJobs")
        {
            this.UpdateTitle();
        }

        #region IImportProgressChange implementation

        /// <summary>
        /// Import process progress changed notification
        /// </summary>
        public event EventHandlerProgress ImportProgressChange
        {
            add
            {
                // Handlers are combined onto a field that starts as an empty delegate, so raising
                // it never needs a null check, even after every subscriber is removed.
                this._eventHandlerProgressChanged = (EventHandlerProgress)System.Delegate.Combine(this._eventHandlerProgressChanged, value);
            }

            remove
            {
                this._eventHandlerProgressChanged = (EventHandlerProgress)System.Delegate.Remove(this._eventHandlerProgressChanged, value);
            }
        }

        #endregion IImportProgressChange implementation

        /// <summary>
        /// Import a view model as a job
        /// </summary>
        /// <param name="jobViewModel">the job view model to import </param>
        public override void ImportViewModel(MediaContentJobVM jobViewModel)
        {
            base.ImportViewModel(jobViewModel);

            // Anything other than a RipBDJobVM leaves JobViewModel null, and the importer then
            // gets null as its job.
            this.JobViewModel = jobViewModel as RipBDJobVM;

            this.ShowView();

            // A job that already has a media source skips the import; only jobs without one start
            // a background BdImportTask.
            if (jobViewModel != null && jobViewModel.MediaSource == null)
            {
                // The progress range of 1 gives this standalone import the whole bar, unlike the
                // 0.01 share it gets inside a job's task list.
                this._importer = new BdImportTask(1, this.JobViewModel as RipBDJobVM);
                this._importer.PropertyChanged += this.OnImporterPropertyChange;
                this._importer.Start();
            }
        }

        /// <summary>
        /// Start importing BD image
        /// </summary>
        /// <param name="paths">paths to BD images</param>
        /// <param name="insertIndex">index position where the the items are inserted</param>
        public override void StartImport(string[] paths, int insertIndex)
        {
            this.ImportMedia(paths, LicenseLimitationId.RIP_BD, MediaSourceType.BD_AVCHD, insertIndex);
        }

        /// <summary>
        /// Update the title of the view
        /// </summary>
        public void UpdateTitle()
        {
            // The change title is shown only while the BD overlay specifically is open; any other
            // overlay keeps the create title.
            if (this.OverlayIsActive && this.OverlayType == "MainViewMode.RipBdOverlay")
            {
                this.Title = StringLoader.LoadString("idsBdChange");
            }
            else
            {
                this.Title = StringLoader.LoadString("idsCreateBdJobTitle");
            }
        }

        /// <summary>
        /// Monitor the importer and handles import of BDJobs from iso files or stack files
        /// </summary>
        /// <param name="sender">the importer</param>
        /// <param name="e">arguments of property changed event</param>
        private void OnImporterPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            BdImportTask task = sender as BdImportTask;
            if (task == null)
            {
                return;
            }

            // Property changes arrive from the importer task, so UI work is marshalled through the
            // Dispatcher.
            if (e.PropertyName == "TaskState")
            {
                switch (task.TaskState)
                {
                    case TaskState.Done:
                    case TaskState.Failed:
                    case TaskState.Aborted:
                        // Done, Failed and Aborted all close the overlay; only non-Done outcomes
                        // remove the job or show an error and return home.
                        this.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                this.OverlayIsActive = false;
                                this.OverlayType = string.Empty;

                                // The null check makes the cleanup run once even if several
                                // terminal state changes are queued.
                                if (this._importer != null)
                                {
                                    this._importer.PropertyChanged -= this.OnImporterPropertyChange;
                                    this._importer = null;

                                    if (task.TaskState != TaskState.Done)
                                    {
                                        if (task.TaskState == TaskState.Aborted)
                                        {
                                            // An aborted import removes the job through its own
                                            // command, without an error message.
                                            task.JobViewModel.RemoveJobCommand.Execute(null);
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(task.ErrorMessage))
                                            {
                                                RecodeMessageBox.ShowLocalized(task.ErrorMessage, "idsDlgCaptionError");
                                            }
                                            else
                                            {
                                                RecodeMessageBox.ShowLocalized("idsDlgMessageBDAVCHDImportFailed", "idsDlgCaptionError");
                                            }

                                            // A failed job is deleted only if it never received a
                                            // media ID, so a previously imported job survives a
                                            // failed re-import.
                                            if (task.JobViewModel != null && string.IsNullOrEmpty(task.JobViewModel.Job.UniqueMediaID))
                                            {
                                                this.JobStack.DeleteStackItem(task.JobViewModel, false, true);
                                            }
                                        }

                                        this.OverlayIsActive = false;

                                        // go back to where we came from (the media import view)
                                        Locator.Instance.MasterVM.TrySelectView(@"MainViewMode.Home");
                                    }
                                }
                            }));
                        
                        // This runs on the importer's thread before the queued cleanup, so
                        // IsImporting turns false before the overlay closes.
                        this.IsImporting = false;
                        break;
                }
            }
            else if (e.PropertyName == "TaskProgress")
            {
                this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    // Progress is read when the dispatcher runs the action, so it may be newer
                    // than the change that queued it.
                    this._eventHandlerProgressChanged(this, new EventArgsProgress { Value = task.TaskProgress });
                }));
            }
        }

        #region MainViewModel overrides

        /// <summary>
        /// Cancel any changes and finish the current action
        /// </summary>
        /// <returns>if result is true, close this view</returns>
        public override bool Cancel()
        {
            if (base.Cancel())
            {
                // A running import is stopped before Uninitialize clears the job it works on.
                if (this._importer != null)
                {
                    this._importer.Stop();
                }

                this.Uninitialize();

                this.OverlayIsActive = false;

                // go back to where we came from (the media import view)
                Locator.Instance.MasterVM.TrySelectView(@"MainViewMode.Home");

                return true;
            }

            return false;
        }

        #endregion MainViewModel overrides

        /// <summary>
        /// Cancel the BD importing process
        /// </summary>
        public override void CancelImport()
        {
            if (this._importer != null)
            {
                this._importer.Stop();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the list can contain a multiple (currently: pro) jobs
        /// </summary>
        public override bool AreMultipleJobsAdvertised
        {
            get
            {
                // Multiple jobs are advertised unless the multi-job limitation is exhausted.
                return base.AreMultipleJobsAdvertised || LicenseHelper.CheckLimitationState(LicenseLimitationId.RIP_BD_MULTIJOB, true) != RecodeLimitationState.LimNoHidden;
            }
        }

        /// <summary>
        /// Starts the current job
        /// </summary>
        /// <returns>whether the pending job was succesfully started </returns>
        public override bool StartJob()
        {
            // The multi-job limitation is consumed before the other checks, so it is used up even
            // if a later check or the base start fails.
            if (!LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId.RIP_BD_MULTIJOB))
            {
                return false;
            }

            return this.RespectMultipleJobsLimitation(LicenseLimitationId.RIP_BD) && base.StartJob();
        }
    }
}
