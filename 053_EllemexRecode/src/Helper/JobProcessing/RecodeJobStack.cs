using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Ellemex.Framework.UXLibrary.Dialogs;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Helper.Logs;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.JobProcessing
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using Ellemex.Framework.Toolkit;
    using Settings = Ellemex.Recode.Properties.Settings;

    /// <summary>
    /// Recode Job Stack class
    /// </summary>
    public class RecodeJobStack : DispatcherObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when [running job has changed].
        /// </summary>
        public delegate void OnRunningJobHasChangedHandler(object sender, RunningJobHasChangedArgs e);

        /// <summary>
        /// Happens when running job has changed
        /// </summary>
        public event OnRunningJobHasChangedHandler RunningJobHasChanged = delegate { };

        /// <summary>
        /// Running job
        /// </summary>
        private JobVMBase _runningJob;

        /// <summary>
        /// Gets or sets running job
        /// </summary>
        public JobVMBase RunningJob
        {
            get { return _runningJob; }
            private set
            {
                // Listeners are notified on every set, including null and the same value.
                _runningJob = value;
                ReportPropertyChanged("RunningJob");
                RunningJobHasChanged(this, new RunningJobHasChangedArgs(_runningJob));
            }
        }

        /// <summary>
        /// Gets current active jobs collection
        /// </summary>
        public ObservableCollection<JobVMBase> Items { get; private set; }

        /// <summary>
        /// Gets current job manager
        /// </summary>
        public RecodeJobManager JobManager { get; private set; }

        /// <summary>
        /// Returns the Win 7 task bar entry
        /// </summary>
        private System.Windows.Shell.TaskbarItemInfo Taskbar
        {
            get
            {
                // This returns null without an application or main window, and creates the
                // TaskbarItemInfo on first use.
                if (App.Current != null && App.Current.MainWindow != null)
                {
                    if (App.Current.MainWindow.TaskbarItemInfo == null)
                    {
                        App.Current.MainWindow.TaskbarItemInfo = new System.Windows.Shell.TaskbarItemInfo();
                    }
                    return App.Current.MainWindow.TaskbarItemInfo;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets visibility of the progress bar in the file toolbar button.
        /// </summary>
        private bool TaskbarVisible
        {
            get
            {
                // While terminating, the progress bar is reported as hidden and the setter queues
                // nothing.
                if (CurrentMode == JobStackMode.Terminating)
                    return false;

                return Taskbar.ProgressState == System.Windows.Shell.TaskbarItemProgressState.Normal;
            }
            set
            {
                if (CurrentMode != JobStackMode.Terminating)
                {
                    // The update is marshalled to the dispatcher because job state changes can
                    // arrive from other threads. The null check runs when the queued delegate
                    // executes.
                    Dispatcher.BeginInvoke((Action)delegate()
                    {
                        if (Taskbar != null)
                        {
                            Taskbar.ProgressState = (value ? System.Windows.Shell.TaskbarItemProgressState.Normal : System.Windows.Shell.TaskbarItemProgressState.None);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Sets the progress of the taskbar.
        /// </summary>
        /// <param name="progress">The progress.</param>
        private void SetTaskbarProgress(double progress)
        {
            if (CurrentMode != JobStackMode.Terminating)
            {
                Dispatcher.BeginInvoke((Action)delegate()
                {
                    if (Taskbar != null)
                    {
                        // WPF reads ProgressValue in the range 0.0 to 1.0.
                        Taskbar.ProgressValue = progress;
                    }
                });
            }
        }
        /// <summary>
        /// Synchronizes saving of the job list
        /// </summary>
        private readonly Object _saveSyncObject = new Object();

        /// <summary>
        /// Initializes a new instance of the <see cref="RecodeJobStack"/> class.
        /// </summary>
        public RecodeJobStack()
        {
            // JobManager must exist before names are localized, since the localization reads its
            // devices and profiles.
            ActiveJobs = new EditableJobs();
            JobManager = new RecodeJobManager(App.Current.License);
            LocalizeProfileAndDeviceNames();
            Items = new ObservableCollection<JobVMBase>();
            Items.CollectionChanged += ItemsChanged;
        }

        /// <summary>
        /// Localizes the name of the profile and device.
        /// </summary>
        private void LocalizeProfileAndDeviceNames()
        {
            foreach (RecodeDevice device in JobManager.AllDevices)
            {
                device.LocalizedName = GetLocalizedProfileOrDeviceName("Device_", device.Name);
            }
            foreach (RecodeBaseProfile profile in JobManager.AllBaseProfiles)
            {
                profile.LocalizedProfileName = GetLocalizedProfileOrDeviceName("Profile_", profile.ProfileName);
            }
        }

        /// <summary>
        /// Gets the localized name of the profile or device.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <param name="profileOrDeviceName">Name of the profile or device.</param>
        /// <returns></returns>
        private string GetLocalizedProfileOrDeviceName(string prefix, string profileOrDeviceName)
        {
            // Every character outside ASCII letters, digits and underscore is removed. For
            // example, prefix "Device_" with "iPad Air 2" gives the key "idsDevice_iPadAir2".
            var validNameCharacterPattern = "[^a-zA-Z0-9_]+";
            var localizationKey = "ids" + prefix + Regex.Replace(profileOrDeviceName, validNameCharacterPattern, "");
            var result = StringLoader.LoadString(localizationKey);
            // If LoadString returns the key itself, the string counts as missing and the original
            // name is kept.
            return result != localizationKey ? result : profileOrDeviceName;
        }

        /// <summary>
        /// Init logging
        /// </summary>
        public void InitLogging()
        {
            // This logs Items as they are at the moment of the call, so jobs appear only if Load
            // ran first.
            Locator.Instance.SimpleLogger.StartLogging(((App) Application.Current).CommandLineArgs);

            if (Items.Count > 0)
            {
                Locator.Instance.SimpleLogger.WriteLine("Jobs loaded on app start:", false);
                foreach (var job in Items)
                {
                    Locator.Instance.SimpleLogger.WriteLine("  - " + EncodingJobsLog.GetJobInfo(job.Job), false);
                }
            }
            else
            {
                Locator.Instance.SimpleLogger.WriteLine("No jobs loaded on app start.", false);
            }

            Locator.Instance.SimpleLogger.Flush();
        }

        /// <summary>
        /// Gets active job list
        /// </summary>
        public EditableJobs ActiveJobs { get; private set; }

        /// <summary>
        /// Invokes after Items List Changed
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event Oarams</param>
        private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ReportPropertyChanged("HasJobs");
            ReportPropertyChanged("HasJobsToStart");
            ReportPropertyChanged("FinishedJobs");
        }

        /// <summary>
        /// Extract destination disk path of finished job and add it to the library when current option is set
        /// </summary>
        /// <remarks>
        /// If Recode creates a folder in the path to which the final output was written,
        /// we need to add the path of this new created folder to the DB index helper
        /// </remarks>
        public bool AddPathToDbIndex(RecodeJob job)
        {
            if (Ellemex.Recode.Properties.Settings.Default.Options.GeneralOptions.AddTargetFolderToList && job != null)
            {
                var filePath = job.TargetPath;

                // If the target is an existing file, its folder is used. Otherwise the path is
                // taken as it is.
                if (System.IO.File.Exists(filePath))
                {
                    filePath = Ellemex.Recode.Utilities.Utils.GetFilePathByFullPath(filePath);
                }

                if (!string.IsNullOrEmpty(filePath))
                {
                    var hddType = Ellemex.Recode.Utilities.Utils.IsHddPath(filePath);
                    if (hddType != null)
                    {
                        // The result is true only when the option is on, the path is a disk path
                        // and the folder is actually added.
                        if (MediaFileExporter.AddFolderToIndex(filePath))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Load previously saved jobs from the disk
        /// </summary>
        public void Load()
        {
            AttributeLocalizer.LocalizeAllProfileAttributes();

            EncoderLicenseHandling.GetLicenseForAllProfileAttributes();

            var containers = JobManager.LoadJobs();

            foreach (var container in containers)
            {
                // Done and Canceled jobs are left out of Items. Save writes only Items, so they
                // drop from the saved list on the next save.
                switch (container.Job.JobState)
                {
                    case RecodeJobState.Done:
                    case RecodeJobState.Canceled:
                        break;
                    default:
                        // Every other state, including Processing and Paused, comes back as Idle,
                        // so nothing resumes automatically after a restart.
                        container.Job.JobState = RecodeJobState.New;

                        JobVMBase viewModel = AddJobToItems(container.Job, Items);

                        // An embedded list is created only when the first entry is non-null.
                        // Embedded view models go into the parent's EmbeddedJobs, not Items, but
                        // they are still subscribed to JobPropertyChanged.
                        if (container.EmbeddedJobs != null && container.EmbeddedJobs.FirstOrDefault() != null)
                        {
                            viewModel.EmbeddedJobs = new List<JobVMBase>();
                            foreach (var embeddedJob in container.EmbeddedJobs)
                            {
                                embeddedJob.JobState = RecodeJobState.New;
                                AddJobToItems(embeddedJob, viewModel.EmbeddedJobs).ParentJob = viewModel;
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether there is jobs available to start.
        /// </summary>
        public bool HasJobsToStart
        {
            get
            {
                // This also counts Error and Processing jobs, since only Done is excluded.
                return Items.Where(a => a.State != RecodeJobState.Done).FirstOrDefault() != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is jobs available.
        /// </summary>
        public bool HasJobs
        {
            get
            {
                return Items.Count > 0;
            }
        }

        /// <summary>
        /// Gets the amount of completed jobs.
        /// </summary>
        public int FinishedJobs
        {
            get
            {
                return Items.Where(a => a.State == RecodeJobState.Done).Count();
            }
        }

        /// <summary>
        /// Stack mode
        /// </summary>
        private JobStackMode _currentMode = new JobStackMode();

        /// <summary>
        /// Gets or sets stack mode
        /// </summary>
        public JobStackMode CurrentMode
        {
            get { return _currentMode; }
            private set
            {
                // The setter acts only on a real change. Running and Idle are logged; Terminating
                // is not.
                if (_currentMode != value)
                {
                    _currentMode = value;

                    if (value == JobStackMode.Running)
                    {
                        Locator.Instance.SimpleLogger.WriteLine("Started job list processing.");
                    }
                    else if (value == JobStackMode.Idle)
                    {
                        Locator.Instance.SimpleLogger.WriteLine("Pausing/Finishing job list processing.");
                    }

                    ReportPropertyChanged("CurrentMode");
                    ReportPropertyChanged("HasJobs");
                    ReportPropertyChanged("HasJobsToStart");
                }
            }
        }

        /// <summary>
        /// Stack mode changer by thread safe
        /// </summary>
        /// <param name="mode">Indicator of needed stack mode</param>
        private void SetModeThreadSafe(JobStackMode mode)
        {
            // The mode is queued on the dispatcher, so CurrentMode keeps its old value until the
            // queue runs.
            Dispatcher.BeginInvoke((Action)delegate()
            {
                CurrentMode = mode;
            }, new Object[] { });
        }

        /// <summary>
        /// Pause or start all jobs
        /// </summary>
        private RelayCommand _startPauseAllJobsCommand;

        /// <summary>
        /// Gets Pause or start all jobs
        /// </summary>
        public ICommand StartPauseAllJobsCommand
        {
            get
            {
                if (_startPauseAllJobsCommand == null)
                    _startPauseAllJobsCommand = new RelayCommand(param => StartPauseAllJobs());

                return _startPauseAllJobsCommand;
            }
        }

        /// <summary>
        /// DeleteAll
        /// </summary>
        private RelayCommand _deleteAllCommand;

        /// <summary>
        /// Gets DeleteAll
        /// </summary>
        public ICommand DeleteAllCommand
        {
            get
            {
                if (_deleteAllCommand == null)
                    _deleteAllCommand = new RelayCommand(param => DeleteAllJobs());

                return _deleteAllCommand;
            }
        }

        /// <summary>
        /// Index of current shutdown input
        /// </summary>
        private int _shutDownIndex = 0;

        /// <summary>
        /// Gets or sets index of current shutdown
        /// </summary>
        public int ShutDownIndex
        {
            get
            {
                // Every read recomputes the index from JobManager: 1 for Hibernate, 0 for Shutdown
                // or Nothing. The read also overwrites the stored field.
                _shutDownIndex = ((RecodeShutDown)JobManager.ShutDown == RecodeShutDown.Hibernate) ? 1 : 0;
                return _shutDownIndex;
            }
            set
            {
                _shutDownIndex = value;

                // Any value other than 1 selects Shutdown. Setting the index also turns the action
                // on, even if it was off.
                JobManager.ShutDown = (int)(value == 1 ? RecodeShutDown.Hibernate : RecodeShutDown.Shutdown);

                ReportPropertyChanged("ShutDownIndex");
            }
        }

        /// <summary>
        /// Gets or sets shutdown current setting
        /// </summary>
        public bool ShutDownEnabled
        {
            get { return (RecodeShutDown)JobManager.ShutDown != RecodeShutDown.Nothing; }
            set
            {
                if (value)
                {
                    // Turning the action on reuses the last index that was set or read.
                    JobManager.ShutDown = (int)(_shutDownIndex == 1 ? RecodeShutDown.Hibernate : RecodeShutDown.Shutdown);
                }
                else
                {
                    JobManager.ShutDown = (int)RecodeShutDown.Nothing;
                }
                ReportPropertyChanged("ShutDownEnabled");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is init ok.
        /// </summary>
        public bool IsInitOk
        {
            get
            {
                if ((JobManager == null) || (!JobManager.IsLoaded))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Object to show notification in System Tray
        /// </summary>
        private static RecodeSysTrayNotifier _sSysTrayNotifier = new RecodeSysTrayNotifier();

        /// <summary>
        /// Gets Object to show notification in System Tray
        /// </summary>
        public static RecodeSysTrayNotifier SysTrayNotifier
        {
            get { return _sSysTrayNotifier; }
        }

        /// <summary>
        /// Doing the actions when job is finished successfully or failed
        /// </summary>
        private void DoneOrFailedAction(JobVMBase item)
        {
            // RunningJob must be null before StartNextJob at the end, because StartNextJob returns
            // early while a job is marked as running. The list is saved first so that the finished
            // or failed state is on disk before the next job starts.
            RunningJob = null;

            // Save job list
            Save();

            // Update FinishedJobs after Save() to prevent unnecessary notifications
            if (item.State == RecodeJobState.Done)
            {
                ReportPropertyChanged("FinishedJobs");
            }

            // Hide progress bar in the file toolbar button
            TaskbarVisible = false;

            // Show balloon tip if option is selected
            if (Settings.Default.Options.GeneralOptions.ShowBalloonTipInSystemTray && CurrentMode != JobStackMode.Terminating && _sSysTrayNotifier != null)
            {
                // The balloon times out after 1000 ms. The product name is the title when there is
                // no job.
                _sSysTrayNotifier.ShowBalloonTip(
                    item.Job != null ? string.Format(StringLoader.LoadString("idsJobCaptionTooltip"), item.Job.Title) : App.Current.ProductName,
                    StringLoader.LoadString(item.State == RecodeJobState.Done ? "idsJobFinishedTooltip" : "idsJobFailedTooltip"),
                    1000, 
                    false);
            }

            // Start next job in the queue
            StartNextJob(null);
        }

        /// <summary>
        /// Invokes after job property changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event params</param>
        private void JobPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "State")
            {
                // running job has changed
                JobVMBase item = sender as JobVMBase;

                if (item == null)
                    return;

                switch (item.State)
                {
                    case RecodeJobState.InProgress:
                        RunningJob = item as JobVMBase;
                        TaskbarVisible = true;
                        SetModeThreadSafe(JobStackMode.Running);
                        Locator.Instance.SimpleLogger.WriteLine("  Job is started: " + EncodingJobsLog.GetJobInfo(item.Job));
                        break;

                    case RecodeJobState.Paused:
                    case RecodeJobState.Stopped:
                        Logger.Debug(EncodingJobsLog.GetJobStateInfo(item));
                        Locator.Instance.SimpleLogger.WriteLine("  Job is paused/stopped: " + EncodingJobsLog.GetJobBriefInfo(item.Job));

                        TaskbarVisible = false;
                        // Stopped jobs are cleaned with the same flag DeleteStackItem passes for
                        // paused or stopped jobs. Paused jobs keep their files so their task can
                        // be resumed.
                        if (item.State == RecodeJobState.Stopped)
                        {
                            item.CleanUp(true);
                        }

                        SetTaskbarProgress(0);

                        // RunningJob is cleared only when it is this item, so a change on another
                        // job leaves the running one in place.
                        if (RunningJob == item)
                            RunningJob = null;

                        // In Running mode, pausing or stopping one job moves the queue on to the
                        // next Waiting job. StartPauseAllJobs and DeleteAllJobs set Idle first, so
                        // that pausing or stopping every job does not start another one.
                        if (CurrentMode == JobStackMode.Running)
                        {
                            StartNextJob(null);
                        }
                        break;

                    case RecodeJobState.Done:
                        Logger.Debug(EncodingJobsLog.GetJobStateInfo(item));
                        // Indexing and deleting the temporary source happen before
                        // DoneOrFailedAction, which may already start the next job. As a result,
                        // the "finished" log line can come after the next job's "started" line.
                        AddPathToDbIndex(item.Job);
                        item.DeleteTemporarySource();
                        DoneOrFailedAction(item);
                        Locator.Instance.SimpleLogger.WriteLine("  Job is succesfully finished: " + EncodingJobsLog.GetJobBriefInfo(item.Job));
                        break;

                    case RecodeJobState.Failed:
                        Logger.Debug(EncodingJobsLog.GetJobStateInfo(item));
                        Locator.Instance.SimpleLogger.WriteLine("  Job is failed: " + EncodingJobsLog.GetJobBriefInfo(item.Job));
                        if (!string.IsNullOrEmpty(item.ErrorMessage))
                        {
                            Locator.Instance.SimpleLogger.WriteLine("    Error message: " + item.ErrorMessage);
                        }
                        DoneOrFailedAction(item);
                        break;
                }
            }
            else if (e.PropertyName == "Progress")
            {
                JobVMBase job = sender as JobVMBase;

                if (job != null)
                {
                    // Progress from any job is forwarded, not only from RunningJob.
                    SetTaskbarProgress(job.Progress);
                }
            }
        }

        /// <summary>
        /// Determines whether the item is being edited.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>
        ///   <c>true</c> if the item is being edited; otherwise, <c>false</c>.
        /// </returns>
        private bool ItemIsBeingEdited(JobVMBase item)
        {
            bool isInActiveStack = false;

            // In WPF 4 you can access objects that were created on a different thread
            // than the one that is being used now.
            Dispatcher.Invoke((Action)delegate() { isInActiveStack = ActiveJobs.Contains(item); });

            return isInActiveStack;
        }

        /// <summary>
        /// Start next job in the queue
        /// </summary>
        /// <param name="jobItem">The job to start</param>
        private void StartNextJob(JobVMBase jobItem)
        {
            //Start only if we are in running mode
            if (CurrentMode != JobStackMode.Running)
            {
                return;
            }

            // There's a job in the stack with state = Processing
            if (RunningJob != null)
            {
                return;
            }

            if (jobItem == null)
            {
                // This picks the first Waiting job in list order that is not open in the editor.
                // When a job is passed in explicitly, both this lookup and the profile check are
                // skipped.
                jobItem = Items.Where(a => (a.State == RecodeJobState.InQueue) && !ItemIsBeingEdited(a)).FirstOrDefault();

                // Since the job could have been handled externally, check whether
                // the profile is still available and correct. If not, treat the job as failed.
                var mediaJob = jobItem as MediaContentJobVM;
                if (mediaJob != null)
                {
                    // Setting Error raises State, which goes through DoneOrFailedAction and calls
                    // StartNextJob(null) again to pick the next candidate. Back in this call, the
                    // Error check below keeps this job from starting.
                    if (!mediaJob.CurrentBaseProfileInfo.IsAvailable || mediaJob.CurrentDevice == null)
                    {
                        jobItem.State = RecodeJobState.Failed;
                    }
                }
            }

            if (jobItem != null)
            {
                // Are we resuming a paused task?
                if ((jobItem.CurrentTask != null) && (jobItem.CurrentTask.TaskState == TaskState.Paused))
                {
                    jobItem.Resume();
                }
                // Otherwise, don't start it when the job is failed
                else if (jobItem.State != RecodeJobState.Failed)
                {
                    Logger.Debug(EncodingJobsLog.GetJobStateInfo(jobItem));
                    jobItem.Start();
                }
            }
            else
            {
                // With no candidate left, the stack goes Idle. Post-job actions run only if the
                // list is not empty.
                SetModeThreadSafe(JobStackMode.Idle);

                // If there are some jobs in the stack
                // then perform post jobs actions
                if (Items.Count > 0)
                {
                    PerformPostJobsAction();
                }
            }
        }

        /// <summary>
        /// Done all post jobs actions : flush tmp, shutdown system if is needed
        /// </summary>
        private void PerformPostJobsAction()
        {
            // FlashWindow makes sure the main window shows a flashing icon in the taskbar.
            App.FlashWindow();

            // If we have no stopped jobs left ...
            if (Items.Where(i => (i.State == RecodeJobState.Stopped)).FirstOrDefault() == null)
            {
                // The chosen action is read once and reset to Nothing before the dialog, so a
                // later end of the queue does not repeat it unless the user turns it on again.
                RecodeShutDown action = (RecodeShutDown)JobManager.ShutDown;
                JobManager.ShutDown = (int)RecodeShutDown.Nothing;
                Save();

                if (action == RecodeShutDown.Shutdown || action == RecodeShutDown.Hibernate)
                {
                    bool cancel = false;
                    Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate()
                    {
                            bool? showResult = new CountdownDialog()
                            {
                                Owner = App.Current.MainWindow,
                                MessageFormat = String.Format(StringLoader.LoadString("idsDlgCountdownCaption"), "{0}",
                                    action == RecodeShutDown.Shutdown
                                        ? StringLoader.LoadString("idsDlgCountdownActionShutdown")
                                        : StringLoader.LoadString("idsDlgCountdownActionHibernate")),
                                Title = StringLoader.LoadString("idsDlgCountdownTitle"),
                                Countdown = 15,
                                WindowStartupLocation = WindowStartupLocation.CenterScreen

                            }.ShowDialog();

                            // Only an explicit false cancels. A true result, or a dialog closed
                            // with no result, goes on to the power action.
                            if (showResult.GetValueOrDefault(false) == false && showResult.HasValue)
                            {
                                cancel = true;
                            }
                    });
                    if (cancel)
                    {
                        ShutDownEnabled = false;
                        return;
                    }
                }

                switch (action)
                {
                    case RecodeShutDown.Shutdown:
                        PowerStateManager.ShutDownComputer();
                        break;

                    case RecodeShutDown.Hibernate:
                        PowerStateManager.HibernateComputer();
                        break;
                }

                ShutDownEnabled = false;
            }
        }

        /// <summary>
        /// Create a job View Model for a specific job
        /// </summary>
        /// <param name="job">The job to create the viewModel for</param>
        /// <returns>An appropriate JobVM object for the specific job</returns>
        private JobVMBase CreateJobViewModel(RecodeJob job)
        {
            JobVMBase vmb;

            // Any job type not listed gives null.
            switch ((RecodeJobType) job.JobType)
            {
                case RecodeJobType.BDDiscRippingJob:
                    vmb = new RipBDJobVM(job);
                    break;
                case RecodeJobType.DiscRippingJob:
                    vmb = new RipDvdJobVM(job);
                    break;
                case RecodeJobType.VideoFileTranscodingJob:
                    vmb = new TranscodeVideoJobVM(job);
                    break;
                case RecodeJobType.AudioFileTranscodingJob:
                    vmb = new TranscodeAudioJobVM(job);
                    break;
                default:
                    vmb = null;
                    break;
            }

            return vmb;
        }

        /// <summary>
        /// Invoked to show dialog to confirm job deletion.  Returns true to continue with deletion or false to stop processing.
        /// </summary>
        /// <param name="item">The job being considered for deletion</param>
        /// <returns>true when user confirms deletion, false otherwise</returns>
        private bool ConfirmJobDeletion(JobVMBase item)
        {
            var retVal = false;

            // The dialog runs on the dispatcher thread. The checkbox state is written back into
            // the QuietDeleteJob setting.
            DispatcherHelper.InvokeAccessAction(
                Dispatcher,
                () => retVal = RecodeMessageBox.ShowOkCancelWithCheckbox(
                    StringLoader.LoadString("idsDlgMessageDeleteTheJob"),
                    StringLoader.LoadString("idsDeleteJobDlgTitle"),
                    ref Settings.Default.Options.Warnings.QuietDeleteJob,
                    PredefinedButtonId.Ok,
                    null));

            return retVal;
        }

        /// <summary>
        /// Save job stack
        /// </summary>
        public void Save()
        {
            // The lock serializes saves coming from the UI thread and from the DeleteAllJobs
            // thread. Each container holds a job together with its linked jobs.
            lock (_saveSyncObject)
            {
                if (JobManager != null)
                {
                    JobManager.SaveProfiles();
                    JobManager.SaveJobs(Items.Select(a => new RecodeJobContainer(a.Job, a.GetLinkedJobs(false).Select(c => c.Job))));
                }
            }
        }

        /// <summary>
        /// Do last finalize operations
        /// </summary>
        public void DoFinalize()
        {
            Locator.Instance.SimpleLogger.WriteLine("Exiting Recode.");

            // The mode is set directly rather than queued, so CurrentMode already holds
            // Terminating while the Stop calls below raise their state changes.
            CurrentMode = JobStackMode.Terminating;
            foreach (var item in Items)
            {
                item.Stop();
            }

            Save();

            // ToArray is needed because RemoveAndDisposeStackItem removes from Items while the
            // loop runs. Save comes before this loop because it reads Items.
            foreach (var item in Items.ToArray())
            {
                RemoveAndDisposeStackItem(item, true);
            }

            if (_sSysTrayNotifier!=null)
            {
                _sSysTrayNotifier.Dispose();
                _sSysTrayNotifier = null;
            }
        }

        /// <summary>
        /// Start queued jobs
        /// </summary>
        public void StartQueuedJobs(JobVMBase item)
        {
            // The mode is set directly, not queued, so StartNextJob sees Running right away.
            CurrentMode = JobStackMode.Running;
            StartNextJob(item);
        }

        /// <summary>
        /// Pause or start all jobs
        /// </summary>
        public void StartPauseAllJobs()
        {
            if (CurrentMode == JobStackMode.Running)
            {
                // Idle is set before the pauses so their state changes do not start the next job.
                // Waiting jobs go back to Idle.
                if (RecodeMessageBox.ShowYesNo(
                            StringLoader.LoadString("idsStartAllDlgMessage"),
                            StringLoader.LoadString("idsPauseAllDlgTitle"),
                            ref Settings.Default.Options.Warnings.QuietPauseJob) == true)
                {
                    CurrentMode = JobStackMode.Idle;

                    foreach (var item in Items)
                    {
                        if (item.State == RecodeJobState.InProgress)
                        {
                            item.Pause(true);
                        }
                        else if (item.State == RecodeJobState.InQueue)
                        {
                            item.State = RecodeJobState.New;
                        }
                    }
                }
            }
            else if (CurrentMode == JobStackMode.Idle)
            {
                foreach (var item in Items)
                {
                    // Error and Done jobs are not re-queued here. RestartStackItem handles Error
                    // jobs.
                    if (item.State == RecodeJobState.New || item.State == RecodeJobState.Paused || item.State == RecodeJobState.Stopped)
                    {
                        item.State = RecodeJobState.InQueue;
                    }
                }

                // The start is queued on the dispatcher, so it runs after this handler returns. In
                // Terminating mode neither branch does anything.
                Dispatcher.BeginInvoke((Action)delegate()
                {
                    StartQueuedJobs(null);
                });
            }
        }

        /// <summary>
        /// Deletes all jobs
        /// </summary>
        public void DeleteAllJobs()
        {
            JobVMBase itemToKeep = null;

            if (RunningJob != null)
            {
                var dialog = new DeleteRunningJobDlg();
                dialog.ShowDialog();

                switch (dialog.Result)
                {
                    // Idle is set first so that stopping the running job does not start the next
                    // Waiting one.
                    case DeleteRunningJobSelection.DeleteAll:
                        CurrentMode = JobStackMode.Idle;
                        break;

                    case DeleteRunningJobSelection.DeleteAllButRunning:
                        itemToKeep = RunningJob;
                        break;

                    // Closing the dialog without either choice leaves every job in place.
                    default:
                        return;
                }
            }
            else
            {
                if (!RecodeMessageBox.ShowOkCancelWithCheckbox(
                        StringLoader.LoadString("idsClearingJobListMessage"),
                        StringLoader.LoadString("idsClearingJobListTitle"),
                        ref Settings.Default.Options.Warnings.QuietClearJobList,
                        PredefinedButtonId.Ok,
                        null))
                {
                    return;
                }
            }

            // Deletion runs on a background thread holding this instance's lock. Confirmation is
            // skipped for each item, and the list is saved once at the end.
            new Thread(() =>
            {
                lock (this)
                {
                    // The loop runs backwards because every delete removes its entry from Items.
                    for (int i = Items.Count - 1; i >= 0; --i)
                    {
                        if (Items[i] != itemToKeep)
                        {
                            DeleteStackItem(Items[i], false, false);
                        }
                    }

                    Save();
                }
            })
            {
                IsBackground = true
            }.Start();
        }

        /// <summary>
        /// Restart stack item
        /// </summary>
        /// <param name="item">The item to restart</param>
        public void RestartStackItem(JobVMBase item)
        {
            if (item != null)
            {
                // It's possible that Done jobs are now Error due to missing profiles.
                // So don't allow to launch a Done job now.
                if (item.State == RecodeJobState.Failed || item.State == RecodeJobState.InQueue || item.State == RecodeJobState.Stopped)
                {
                    item.State = RecodeJobState.InQueue;
                    StartQueuedJobs(item);
                }
            }
        }

        /// <summary>
        /// Start a specific job if it's in idle mode
        /// </summary>
        /// <param name="item">The job to start</param>
        public void StartStackItem(JobVMBase item)
        {
            // Start a specific job if it's in idle mode
            if (item != null)
            {
                // Only an Idle job is queued. A null item starts the queue without changing any
                // state, so only jobs already Waiting are picked.
                if (item.State == RecodeJobState.New)
                {
                    item.State = RecodeJobState.InQueue;
                    StartQueuedJobs(item);
                }
            }
            // Otherwise start all jobs
            else
            {
                StartQueuedJobs(null);
            }
        }

        public void RemoveAndDisposeStackItem(JobVMBase item, bool appIsClosing = false)
        {
            DispatcherHelper.InvokeAccessAction(Dispatcher, () =>
            {
                // The handler is detached first so that removal and Dispose no longer drive the
                // stack's state handling.
                item.PropertyChanged -= JobPropertyChanged;

                ActiveJobs.Remove(item);

                Items.Remove(item);

                if (item.Job.DeleteSource)
                {
                    // On app close, a temporary source is deleted only for Done jobs. Otherwise it
                    // is deleted whenever the job asks for it.
                    if (!appIsClosing || (item.Job.JobState == RecodeJobState.Done))
                    {
                        item.DeleteTemporarySource();
                    }
                }

                item.Dispose();
            });
        }

        /// <summary>
        /// Deletes the stack item.
        /// </summary>
        public void DeleteStackItem(JobVMBase item, bool askConfirmation = true, bool save = true)
        {
            if (!askConfirmation || ConfirmJobDeletion(item))
            {
                Locator.Instance.SimpleLogger.WriteLine("Deleting a job: " + EncodingJobsLog.GetJobBriefInfo(item.Job));

                // This is read before Stop, because Stop changes State. Only jobs that were Paused
                // or Stopped get their interim files cleaned.
                bool cleanInterimFiles = (item.State == RecodeJobState.Paused || item.State == RecodeJobState.Stopped);

                item.Stop();
                item.CleanUp(cleanInterimFiles);

                // Embedded jobs are removed and disposed here, but they are not stopped or cleaned
                // separately.
                if (item.EmbeddedJobs != null)
                {
                    foreach (var embeddedItem in item.EmbeddedJobs)
                    {
                        RemoveAndDisposeStackItem(embeddedItem, false);
                    }
                }
                RemoveAndDisposeStackItem(item, false);

                if (save)
                {
                    Save();
                }

                TranscodeVideoJobListVM tvm = null;

                // CurrentViewModel is read on the dispatcher thread; the totals update runs
                // outside it.
                DispatcherHelper.InvokeAccessAction(
                    Dispatcher,
                    () => tvm = Locator.Instance.MasterVM.CurrentViewModel as TranscodeVideoJobListVM);

                if (tvm != null)
                {
                    tvm.UpdateTotalSizes();
                }
            }
        }

        /// <summary>
        /// Edit stack item
        /// </summary>
        /// <param name="item">Current stack item</param>
        /// <param name="insertIndex">An optional insertion point at which the new job is to be inserted in the tree</param>
        public void EditStackItem(JobVMBase item, int insertIndex = -1)
        {
            // Jobs added to ActiveJobs count as being edited, so StartNextJob skips them.
            foreach (var job in item.GetLinkedJobs(true))
            {
                ActiveJobs.Add(job, insertIndex);
            }

            Locator.Instance.MasterVM.CurrentJobViewModel = item;

            Locator.Instance.SimpleLogger.WriteLine("Start editing a job: " + EncodingJobsLog.GetJobBriefInfo(item.Job));

            switch (item.JobType)
            {
                case RecodeJobType.BDDiscRippingJob:
                    Locator.Instance.RipBDJobListVM.ImportViewModel(item as RipBDJobVM);
                    break;

                case RecodeJobType.DiscRippingJob:
                    Locator.Instance.RipDvdJobListVM.ImportViewModel(item as RipDvdJobVM);
                    break;

                case RecodeJobType.VideoFileTranscodingJob:
                    Locator.Instance.TranscodeVideoJobListVM.ImportViewModel(item as MediaContentJobVM);
                    break;

                case RecodeJobType.AudioFileTranscodingJob:
                    Locator.Instance.TranscodeAudioJobListVM.ImportViewModel(item as MediaContentJobVM);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Add an item to the job stack
        /// </summary>
        /// <param name="jobType"></param>
        /// <param name="mediaType"></param>
        /// <param name="deleteSourceWhenNotNeeded"></param>
        /// <param name="insertIndex">An optional insertion point at which the new job is to be inserted in the tree</param>
        /// <returns>Returns the encapsulated job's viewmodel if it was created within the function.</returns>
        public JobVMBase AddStackItem(RecodeJobType jobType, MediaSourceType mediaType, bool deleteSourceWhenNotNeeded, int insertIndex = -1)
        {
            RecodeJob baseJob = new RecodeJob();

            if (baseJob != null)
            {
                // The GUID is stored as an upper-case string.
                baseJob.GUID = Guid.NewGuid().ToString().ToUpper();
                baseJob.JobType = (int)jobType;
                baseJob.MediaType = mediaType;
                baseJob.DeleteSource = deleteSourceWhenNotNeeded;

                // -1 appends to the list. Any other index must be between 0 and Items.Count, or
                // Insert throws.
                if (insertIndex == -1)
                {
                    return AddJobToItems(baseJob, Items);
                }

                JobVMBase vmJob = CreateJobViewModel(baseJob);
                vmJob.PropertyChanged += JobPropertyChanged;
                Items.Insert(insertIndex, vmJob);
                return vmJob;
            }

            return null;
        }

        /// <summary>
        /// Adds a job to a job stack.
        /// </summary>
        /// <param name="job">The encapusalted job to add.</param>
        /// <param name="items">The destination item collection in which the job is to be inserted.</param>
        /// <returns>The view model of the newly added job.</returns>
        private JobVMBase AddJobToItems(RecodeJob job, ICollection<JobVMBase> items)
        {
            JobVMBase vmJob = CreateJobViewModel(job);
            vmJob.PropertyChanged += JobPropertyChanged;
            items.Add(vmJob);
            return vmJob;
        }

        /// <summary>
        /// Returns true if profile is supposed to be used by a track (or any item in a folder)
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public bool IsProfileInUse(RecodeBaseProfile profile)
        {
            foreach (JobVMBase item in Items)
            {
                // Only top-level Items are checked, not embedded jobs. The profile is matched by
                // GUID.
                if (item.Job.BaseProfile.GUID == profile.GUID)
                {
                    // profile is in use by Job
                    return true;
                }
            }
            return false;
        }

        public bool IsDeviceInUse(string Name)
        {
            foreach (JobVMBase item in Items)
            {
                // The device name comparison is ordinal and case-sensitive.
                if (item.Job.Device.Name == Name)
                {
                    // device is in use by Job
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The empty delegate lets events be raised without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public void ReportPropertyChanged(string info)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }
}
