using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security.Policy;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Ellemex.Framework;
using Ellemex.Framework.UXLibrary;
using Ellemex.Framework.UXLibrary.Dialogs;
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Controls;
using Ellemex.Recode.Converters;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Helper.JobProcessing;
using Ellemex.Recode.Helper.Logs;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Views;
using MessageBox = Ellemex.Framework.UXLibrary.MessageBox;

namespace Ellemex.Recode.ViewModels
{
	/// <summary>
	/// Base view model for all job lists that handle media files
	/// </summary>
	public abstract class TranscodeFileJobListVM : JobListVMBase, IImportProgressChange
	{
		private static readonly object _runningImportTasksSyncObject = new object();
		private static readonly object _importProgressVisibleSyncObject = new object();

		public TranscodeFileJobListVM(RecodeJobType jobType, MediaSourceType mediaType, string viewModeName)
			: base(mediaType, viewModeName)
		{
			// Initialize the synchronization object for file importing progress
			_waitForViewInitialization = new ManualResetEvent(false);
			_waitForProgressAnimation = new ManualResetEvent(false);
			_viewIsAlreadyInitialized = false;
			
			this.JobType = jobType;
		}

		/// <summary>
		/// Imports the found paths as new jobs.
		/// </summary>
		/// <param name="e">The result of the path scan</param>
		/// <param name="insertIndex">The index where the new jobs are inserted</param>
		public override void ImportItems(PathScanFinishedArgs e, int insertIndex)
		{
			ShowView();
			_newMediaImported = true;
			_cancelImport = false;

			if (_listOfTasks == null)
			{
				_listOfTasks = new List<FileImportTask>();
			}

			if (IsImporting) //the importing is already in progress, so just increase the file count
			{
				// A batch added during a running import extends the current count instead of
				// restarting the progress, so the counters and failure list are kept.
				_countOfTasks += e.FoundPaths.Length;
			}
			else
			{
				_countOfTasks = e.FoundPaths.Length;
				_listOfTasks.Clear();
				_failedTasks = null;
			}

			// Reset first, so a signal left over from an earlier animation cannot let the worker
			// skip the wait below.
			_waitForProgressAnimation.Reset();

			// Run in a new thread, because the dispatcher here may not run normally
			new Thread(() =>
					  {
						  // The worker blocks until JobsViewInitialized(true) signals, and then,
						  // for a fresh import, until ImportProgressAnimationCompleted signals.
						  // Only after that are the jobs created.
						  if (!_viewIsAlreadyInitialized)
						  {
							  _waitForViewInitialization.WaitOne();
						  }
						  // When a batch joins an import that is already running, no new animation
						  // is started and nothing is waited for.
						  if (!IsImporting)
						  {
							  StartImportAnimation();
							  _waitForProgressAnimation.WaitOne();
						  }

						  ReallyStartImport(e, insertIndex);
					  }) {IsBackground = true}.Start();
		}

		private void StartImportAnimation()
		{
			lock (_importProgressVisibleSyncObject)
			{
				if (!IsImporting)
				{
					IsImporting = true;
					_finishedTasksCounter = 0;
					ImportProgress = 0;
					// The total shown is at least 1, so the text never reads "of 0". The current
					// number is 1-based and capped at the total.
					int totalCount = _countOfTasks > 0 ? _countOfTasks : 1;
					int currentCount = _finishedTasksCounter < _countOfTasks ? _finishedTasksCounter + 1 : _countOfTasks;
					ImportFilesText = string.Format(StringLoader.LoadString("idsImportingProgress"), currentCount, totalCount);
					ImportStateChange(this, new EventArgsProgressState {State = ProgressState.Started});

					if (_individualTaskProgressDictionary == null)
					{
						_individualTaskProgressDictionary = new Dictionary<string, double>();
					}
				}
			}
		}

		/// <summary>
		/// At most 10 imports of this view model run ThreadedImportOfMediaFiles at the same time.
		/// Further calls wait here.
		/// </summary>
		Semaphore _importSemaphore = new Semaphore(10, 10);
		private void ReallyStartImport(PathScanFinishedArgs e, int insertIndex)
		{
			// Do the UI job and then go for the import
			DispatcherHelper.BeginInvokeAccessAction(this.Dispatcher,
													 () =>
													 {
														 if (Ellemex.Recode.Properties.Settings.Default.Options.ImportOptions.LimitAmountOfImportingMediaFiles &&
															 e.FoundPaths.Count() > Ellemex.Recode.Properties.Settings.Default.Options.ImportOptions.AmountOfImportingFiles)
														 {
															 bool bCancel = false;
															 string sCaption = StringLoader.LoadString("idsImportingMediaFiles");
															 // Invoke is synchronous, so bCancel holds the user's
															 // answer before it is checked below.
															 Dispatcher.Invoke(new Action(
															 () =>
																 {
																	 string sMsg = StringLoader.LoadString("idsLimitImportingFiles");
																	 string sFinalMsg = string.Format(sMsg, e.FoundPaths.Count(), Ellemex.Recode.Properties.Settings.Default.Options.ImportOptions.AmountOfImportingFiles);
																	 bCancel = !Helper.RecodeMessageBox.ShowYesNo(sFinalMsg, sCaption, PredefinedButtonId.Yes | PredefinedButtonId.No, null);
																 }));
															 if (bCancel)
															 {
																 // The declined files leave the count; when no other batch is left, the import
																 // ends as after its last task, so the next ImportItems starts a new batch.
																 _countOfTasks -= e.FoundPaths.Length;
																 if (_listOfTasks == null || _listOfTasks.Count == _countOfTasks)
																 {
																	 IsImporting = false;
																	 _finishedTasksCounter = 0;
																	 _newMediaImported = false;
																	 _individualTaskProgressDictionary = null;
																	 _listOfTasks = null;
																 }
																 ImportStateChange(this, new EventArgsProgressState { State = ProgressState.Aborted });
																 return;
															 }
														 }

														 foreach (string stData in e.FoundPaths)
														 {
															 Locator.Instance.SimpleLogger.WriteLine("Importing a file: " + stData);
															 JobVMBase jobVM = JobStack.AddStackItem(JobType, e.MediaType, e.DeleteSourceWhenNotNeeded, insertIndex);

															 if (jobVM != null)
															 {
																 jobVM.State = RecodeJobState.New;
																 jobVM.Job.MediaSourcePath = stData;
																 // increase insert index, when the target index is set
																 JobStack.EditStackItem(jobVM, insertIndex++);
															 }
														 }

													 });
		}



		public override void ImportViewModel(MediaContentJobVM jobViewModel)
		{
			_cancelImport = false;
			
			// Add all linked jobs
			foreach (var job in jobViewModel.GetLinkedJobs(true))
			{
				base.ImportViewModel(job as MediaContentJobVM);
			}

			ReportPropertyChanged("AreMultipleJobsAdvertised");
			if (!_viewIsAlreadyInitialized)
			{
				// Make sure the job view will be initialized actively
				ShowView();
				new Thread(() => {
					// Wait for the job view being initialized
					_waitForViewInitialization.WaitOne();

					// Run the thread after the view has been initialized
					ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadedImportOfMediaFiles), jobViewModel);

				}) {IsBackground = true}.Start();
			}
			else
			{
				// Basically update the paths for the old jobs
				ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadedImportOfMediaFiles), jobViewModel);
			}
		}

		private void ThreadedImportOfMediaFiles(object threadContext)
		{
			MediaContentJobVM mediaJob = threadContext as MediaContentJobVM;
			if (mediaJob == null) return;
			// Only linked jobs that do not have a MediaSource yet are imported. Jobs that already
			// have one are skipped.
			JobVMBase[] importJobs = mediaJob.GetLinkedJobs(true).Where(a => (a is MediaContentJobVM) && (a as MediaContentJobVM).MediaSource == null).ToArray();

			if (importJobs.Count() > 0)
			{
                try
                {
                    _importSemaphore.WaitOne();

                    if (_cancelImport)
                    {
                        return;
                    }
                    // When no batch came through ImportItems, the counters are reset to cover only
                    // these jobs.
                    if (!_newMediaImported)
                    {
                        if (_listOfTasks == null)
                        {
                            _listOfTasks = new List<FileImportTask>();
                        }

                        _listOfTasks.Clear();
                        _countOfTasks = importJobs.Count();
                        _failedTasks = null;
                    }
                    // This falls back to the number of jobs here while _countOfTasks is still 0.
                    int totalCount = _countOfTasks > 0 ? _countOfTasks : importJobs.Count();
                    int currentCount = _finishedTasksCounter < _countOfTasks ? _finishedTasksCounter + 1 : _countOfTasks;
                    ImportFilesText = string.Format(StringLoader.LoadString("idsImportingProgress"), currentCount, totalCount);


                    foreach (var vm in importJobs)
                    {
                        FileImportTask genTask = new FileImportTask(1, vm as TranscodeFileJobVM);
                        lock (_runningImportTasksSyncObject)
                        {
                            if (_currentlyRunningImportTasks == null)
                                _currentlyRunningImportTasks = new List<FileImportTask>();
                            _currentlyRunningImportTasks.Add(genTask);
                        }

                        genTask.PropertyChanged += OnImporterPropertyChange;
                        // The tasks of one call run one after another, all while the semaphore
                        // slot is held.
                        genTask.StartBlocking();
                    }

                }
                finally
                {
                    _importSemaphore.Release();
                }
			}
			else
			{
				// With nothing to import, only the finished state is reported.
				lock (_importProgressVisibleSyncObject)
				{
					ImportStateChange(this, new EventArgsProgressState { State = ProgressState.Finished });
				}
			}


		}

		private void OnImporterPropertyChange(Object sender, PropertyChangedEventArgs e)
		{
			FileImportTask task = sender as FileImportTask;
			lock (_runningImportTasksSyncObject)
			{
				// CancelImport clears the running list, so events from aborted tasks arrive here
				// unknown. They are unsubscribed and otherwise ignored.
				if (!_currentlyRunningImportTasks.Contains(task))
				{
					task.PropertyChanged -= OnImporterPropertyChange;
					return;
				}
			}

			if (task != null)
			{
				if (e.PropertyName == "TaskState")
				{
					switch (task.TaskState)
					{
							//Check if the task is finished, cancelled or failed, so that the view can be refreshed
						case TaskState.Done:
						case TaskState.Failed:
						case TaskState.Aborted:
							Dispatcher.BeginInvoke(new Action(() =>
																{
																	_finishedTasksCounter++;
																	int totalCount = _countOfTasks > 0 ? _countOfTasks : 1;
																	int currentCount = _finishedTasksCounter < _countOfTasks ? _finishedTasksCounter + 1 : _countOfTasks;
																	ImportFilesText = string.Format(StringLoader.LoadString("idsImportingProgress"), currentCount, totalCount);

																	// Finished tasks are collected up to the expected
																	// count. Reaching the count is what marks the whole
																	// batch as complete below.
																	if (_listOfTasks != null && _listOfTasks.Count < _countOfTasks)
																	{
																		_listOfTasks.Add(task);
																	}

																	task.PropertyChanged -= OnImporterPropertyChange;
																	lock (_runningImportTasksSyncObject)
																	{
																		if (_currentlyRunningImportTasks.Contains(task))
																			_currentlyRunningImportTasks.Remove(task);
																	}

																	// Failed and aborted tasks remove their job and add
																	// their path to the failure list, which is shown
																	// once the batch completes.
																	if (task.TaskState != TaskState.Done)
																	{
																		// Remove the file
																		task.JobViewModel.RemoveJobCommand.Execute(null);
																		_failedTasks += "\n" + task.JobViewModel.Job.MediaSourcePath;
																		if (task.JobViewModel != null && string.IsNullOrEmpty(task.JobViewModel.Job.UniqueMediaID))
																		{
																			JobStack.DeleteStackItem(task.JobViewModel, false, true);
																		}
																	}

																	// The failure message is shown only once, when the
																	// last task of the batch has been collected.
																	if (_listOfTasks != null && _listOfTasks.Count == _countOfTasks && !String.IsNullOrEmpty(_failedTasks))
																	{
																		string sFailedFilesMessage = string.Format(StringLoader.LoadString("idsDlgFileImportFailedContent"), _failedTasks);
																		MessageBox.Show(sFailedFilesMessage, StringLoader.LoadString("idsDlgCaptionFilesNotImported"));
																	}

																	// When the batch is complete, all import state is
																	// reset so that the next ImportItems starts a new
																	// batch.
																	if ((_listOfTasks != null && _listOfTasks.Count == _countOfTasks) || (_listOfTasks == null && _countOfTasks == 0))
																	{
																		IsImporting = false;
																		_finishedTasksCounter = 0;
																		_newMediaImported = false;
																		_individualTaskProgressDictionary = null;
																		_listOfTasks = null;
																		ImportStateChange(this, new EventArgsProgressState { State = ProgressState.Aborted });
																	}
																	ReportPropertyChanged("TotalEstimatedOutputSize");
																	ReportPropertyChanged("TotalDuration");
																	ReportPropertyChanged("TotalDescription");
																}));
							break;
					}
				}

				if (e.PropertyName == "TaskProgress")
				{
					Dispatcher.BeginInvoke(new Action(() =>
														{
															if (_individualTaskProgressDictionary == null)
															{
																_individualTaskProgressDictionary = new Dictionary<string, double>();
															}

															int totalCount = _countOfTasks > 0 ? _countOfTasks : 1;

															if (!_individualTaskProgressDictionary.ContainsKey(task.TaskID))
															{
																// Each task's share is scaled down by the total
																// count, so the sum of all entries reaches 1 when
																// every task is complete. For example, with 4 tasks
																// each at 0.5, each entry is 0.125 and the sum is
																// 0.5.
																_individualTaskProgressDictionary.Add(task.TaskID, task.TaskProgress / totalCount);
															}
															else
															{
																_individualTaskProgressDictionary[task.TaskID] = task.TaskProgress / totalCount;
															}

															double progress = 0.0;
															foreach (KeyValuePair<string, double> tp in _individualTaskProgressDictionary)
															{
																progress += tp.Value;
															}

															// Entries are never removed while importing, and
															// _countOfTasks can grow while a batch runs, so the
															// sum can go past 1. It is capped here.
															if (progress > 1.0)
															{
																progress = 1.0;
															}
															ImportProgress = progress;

															ImportProgressChange(this, new EventArgsProgress { Value = progress });
														}));
				}
			}
		}

		public override void CancelImport()
		{
			lock (_runningImportTasksSyncObject)
			{
				_cancelImport = true;
				if (_currentlyRunningImportTasks != null)
				{
					foreach (FileImportTask task in _currentlyRunningImportTasks)
					{
						task.Abort();
					}
					_currentlyRunningImportTasks.Clear();
				}
			}
		}

		/// <summary>
		/// Updates the title of the containing window
		/// <remarks>Should always be overridden by file based recoding types</remarks>
		/// </summary>

		public virtual void UpdateTitle()
		{
		}
		#region IImportProgressChange Members

		public event EventHandlerProgress ImportProgressChange = delegate { };
		#endregion

		public bool IsMergingFiles
		{
			get { return _isMergingFiles; }
			set
			{
				if (_isMergingFiles != value)
				{
					_isMergingFiles = value;
					ReportPropertyChanged("IsMergingFiles");
					ReportPropertyChanged("TotalEstimatedOutputSize");
				}
			}
		}

		public DataTemplate JobTemplate
		{
			get { return (DataTemplate)GetValue(JobTemplateProperty); }
			set { SetValue(JobTemplateProperty, value); }
		}

		public static readonly DependencyProperty JobTemplateProperty =
				DependencyProperty.Register("JobTemplate", typeof(DataTemplate), typeof(TranscodeFileJobListVM));

		/// <summary>
		/// Gets the currently active jobs list
		/// </summary>
		public ObservableCollection<JobVMBase> ActiveJobsList
		{
			get { return JobStack.ActiveJobs.Items; }
		}

		/// <summary>
		/// Gets the total size of the active job list
		/// </summary>
		public long TotalSize
		{
			get
			{
				IEnumerable<PttFileMediaSource> sourceFiles =
					this.ActiveJobsList.Where(a => (a is MediaContentJobVM) && ((a as MediaContentJobVM).MediaSource is PttFileMediaSource)).
					Select(a => ((a as MediaContentJobVM).MediaSource as PttFileMediaSource));
				return sourceFiles.Sum(a => a.Size);
			}
		}

		/// <summary>
		/// Gets the estimated size of the output file(s)
		/// </summary>
		public long TotalEstimatedOutputSize
		{
			get
			{
				IEnumerable<PttFileMediaSource> sourceFiles =
					this.ActiveJobsList.Where(a => (a is MediaContentJobVM) && ((a as MediaContentJobVM).MediaSource is PttFileMediaSource)).
					Select(a => ((a as MediaContentJobVM).MediaSource as PttFileMediaSource));
				
				if (IsMergingFiles)
				{
					// We cannot conclude the compression level of a single source file by it's
					// filesize. However, when we consider all the media to be of the same
					// bitrate and multiply that by their duration the result is the total size
					// of the compressed file(s) again.

					PttFileMediaSource firstFile = sourceFiles.FirstOrDefault();
					if (firstFile != null && firstFile.Duration != 0)
					{
						// Get the bitrate across all files
						long bitsPerSecond = firstFile.CompressedSize/firstFile.Duration;
						return bitsPerSecond*sourceFiles.Sum(a => a.Duration);
					}
					// Without a usable first file, this falls back to the plain sum, which is 0
					// for an empty list.
					return sourceFiles.Sum(a => a.CompressedSize);
				}
				return sourceFiles.Sum(a => a.CompressedSize);
			}
		}

		/// <summary>
		/// Gets the description of the files being selected for encoding
		/// </summary>
		public string TotalDescription
		{
			get
			{
				return string.Format(StringLoader.LoadString("idsTotalDescription"), ActiveJobsList.Count, new DurationToStringConverter().Convert(TotalDuration, typeof(string), null, CultureInfo.CurrentCulture), new FileSizeToStringConverter().Convert(TotalSize, typeof(string), null, CultureInfo.CurrentCulture));
			}
		}

		/// <summary>
		/// Gets the total duration of all jobs
		/// </summary>
		public TimeSpan TotalDuration
		{
			get
			{
				IEnumerable<PttFileItem> files =
					ActiveJobsList.Where(a => ((a is MediaContentJobVM) && (a as MediaContentJobVM).MediaSource != null)).
						Select(a => ((a as MediaContentJobVM).MediaSource as PttFileItem));
				long totalDuration = files.Sum(a => a.Duration);
				// Duration is taken as milliseconds, since a TimeSpan tick is 100 ns and there are
				// 10000 ticks per millisecond. For example, a Duration of 1500 gives 15,000,000
				// ticks, which is 1.5 s.
				return new TimeSpan(10000 * totalDuration);
			}
		}

		/// <summary>
		/// Update the size and file count description of all active jobs
		/// </summary>
		public void UpdateTotalSizes()
		{
			this.ReportPropertyChanged("TotalSize");
			this.ReportPropertyChanged("TotalEstimatedOutputSize");
			this.ReportPropertyChanged("TotalDescription");
			this.ReportPropertyChanged("AreMultipleJobsAdvertised");
		}
		
		/// <summary>
		/// Initializes the view model given with the values stored in the job file.
		/// </summary>
		/// <param name="jobViewModel">The job view model</param>
		/// <param name="isNewJob">Whether an existing job is re-read.</param>
		protected override void Initialize(MediaContentJobVM jobViewModel, bool isNewJob)
		{
			base.Initialize(jobViewModel, isNewJob);

			// Detect whether the actual job is a merging job by the amount of
			// embedded jobs it has
			JobVMBase firstJob = (from a in ActiveJobsList
								  select a).FirstOrDefault();
			// A job with an EmbeddedJobs list is a merge parent, so such a first job puts this
			// list into merge mode.
			IsMergingFiles = firstJob != null && firstJob.EmbeddedJobs != null;
			UpdateTotalSizes();
		}
		#region Properties

		/// <summary>
		/// Gets or sets the current import progress.
		/// </summary>
		/// <unit>Percentage as double in Range 0 to 1.</unit>
		public double ImportProgress
		{
			get { return _importProgress; }
			set
			{
				// The setter takes a fraction from 0 to 1 but stores it scaled by 100, so the
				// getter returns a percentage. For example, setting 0.25 makes the getter return
				// 25.
				_importProgress = value * 100;
				ReportPropertyChanged("ImportProgress");
			}
		}

		/// <summary>
		/// Gets or sets the text describing the import progress.
		/// </summary>
		public string ImportFilesText
		{
			get { return this._importFilesText; }
			set
			{
				_importFilesText = value;
				ReportPropertyChanged("ImportFilesText");
			}
		}

		public RecodeJobType JobType
		{
			get;
			private set;
		}
		#endregion

		public abstract ICommand AddFilesCommand { get; }

		/// <summary>
		/// Imports dropped paths; like the home screen, file imports use up the TranscodeAudio
		/// limitation.
		/// </summary>
		public override void StartImport(string[] paths, int insertIndex)
		{
			ImportMedia(paths, LicenseLimitationId.TranscodeAudio, MediaType, insertIndex);
		}

		public event EventHandlerProgressState ImportStateChange = delegate { };
		internal void JobsViewInitialized(bool isInit)
		{
			if (isInit)
			{
				_viewIsAlreadyInitialized = true;
				// Releases the worker threads that are waiting for the view in ImportItems and
				// ImportViewModel.
				_waitForViewInitialization.Set();
			}
			else
			{
				IsImporting = false;
				_viewIsAlreadyInitialized = false;
				_waitForViewInitialization.Reset();
				// A new event replaces the old one, so later imports wait for the next
				// initialization.
				_waitForViewInitialization = new ManualResetEvent(false);
			}
		}

		internal void CheckForRunningImport()
		{
			lock (_runningImportTasksSyncObject)
			{
				if (_currentlyRunningImportTasks != null)
				{

					if (_currentlyRunningImportTasks.Count > 0 && !IsImporting)
					{
						ImportStateChange(this, new EventArgsProgressState { State = ProgressState.Started });
					}
				}
			}
		}

		private double _importProgress;
		private string _importFilesText;

		private List<FileImportTask> _listOfTasks;
		private string _failedTasks;

		private int _finishedTasksCounter;
		private int _countOfTasks;

		private Dictionary<string, double> _individualTaskProgressDictionary;
		private List<FileImportTask> _currentlyRunningImportTasks;
		private bool _viewIsAlreadyInitialized;
		private bool _newMediaImported;

		private ManualResetEvent _waitForViewInitialization;
		private ManualResetEvent _waitForProgressAnimation;

		private bool _isMergingFiles;
		private volatile bool _cancelImport;

		internal void ImportProgressAnimationCompleted()
		{
			IsImporting = true;
			// Lets the import worker that is waiting in ImportItems continue.
			_waitForProgressAnimation.Set();
		}

		#region IDisposable Members

		private bool _disposed;

		protected override void Dispose(bool releaseManagedResources)
		{
			if (!_disposed)
			{
				if (releaseManagedResources)
				{
					_waitForViewInitialization.Dispose();
					_waitForProgressAnimation.Dispose();
				}
			}
			// The flag is set and the base dispose is called on every call, including repeated
			// ones.
			_disposed = true;
			base.Dispose(releaseManagedResources);
		}
		#endregion


		/// <summary>
		/// Creates the edit profile dialog for the current profile.
		/// </summary>
		protected override EditProfileDlg CreateEditProfileDialog()
		{
			IEncoder encoder = EncoderFactory.CreateEncoder(CurrentBaseProfileInfo, 1);
			if (encoder != null)
			{
				// Initialize a new encoder for the dialog to be not yet
				// having any values available
				EncoderFactory.SetEncoderProperties(encoder, CurrentBaseProfileInfo, null);
				return new EditProfileDlg(
					CurrentBaseProfileInfo,
					CurrentDevice,
					encoder,
					MediaType,
					null,
					null,
					true);
			}
			return null;
		}

		#region Command Handlers

		/// <summary>
		/// Close the overlay when all jobs are confirmed.
		/// </summary>
		public override void CloseOverlay()
		{
			if (ConfirmSelection(base.JobViewModel))
			{
				OverlayIsActive = false;
			}
		}

		public override bool Cancel()
		{
			if (base.Cancel())
			{
				Uninitialize();
				OverlayIsActive = false;
				ImportStateChange(this, new EventArgsProgressState { State = ProgressState.Aborted });

				CancelImport();

				ImportProgress = 0;
				IsImporting = false;
				_finishedTasksCounter = 0;

				_newMediaImported = false;

				_individualTaskProgressDictionary = null;
				_countOfTasks = 0;

				if (_listOfTasks != null)
				{
					_listOfTasks.Clear();
				}

				_listOfTasks = null;
				_failedTasks = null;

				Locator.Instance.MasterVM.TrySelectView("MainViewMode.Home");
				return true;
			}
			return false;
		}

		/// <summary>
		/// Validates the active jobs and adds them to the job stack.
		/// </summary>
		/// <returns>Whether the job should proceed or not</returns>
		public override bool StartJob()
		{
			JobVMBase prevJob = null;
			int insertIndex = 0;

			// Capture the currently active job, when canceling the edit
			// with the overlay (pun intended)
			if (!base.StartJob())
			{
				return false;
			}
			
			// Check wether the license does support multiple media
			if (!RespectMultipleJobsLimitation(
				(LicenseLimitationId)EllemexApiS.LicenseLimitationId.LICENSELIMITATIONID_RECODE_MULTIPLE_MEDIA))
			{
				return false;
			}

			foreach (MediaContentJobVM job in ActiveJobsList)
			{
				// Check wether the license does support the codecs
				if (job.JobType.Equals(JobType))
				{
					if (!job.CodecsAcceptedByLicense(true))
					{
						return false;
					}

					var canStart = job.CanStart();
					if( canStart == RecodeCanStart.No)
					{
						RecodeMessageBox.ShowLocalized( "idsDlgMessageNotAllFieldsSet", "idsDlgCaptionError", null );
						return false;
					}
					else if (canStart == RecodeCanStart.Cancel)
					{
						return false;
					}
				}
			}
			
			// Stop processing of a single file here, because the job does not have a job context
			if (IsMergingFiles && ActiveJobsList.Count < 2)
			{
				IsMergingFiles = false;
			}

			foreach (JobVMBase job in ActiveJobsList)
			{
				// Write the actual info about the encoding operation to the log
				Locator.Instance.SimpleLogger.WriteLine("Finish editing a job: " + EncodingJobsLog.GetJobInfo(job.Job), true);
				// Jobs wait for encoding only while the stack is running. Otherwise they stay
				// idle.
				job.State = JobStack.CurrentMode == JobStackMode.Running ? RecodeJobState.InQueue : RecodeJobState.New;
				(job as MediaContentJobVM).SaveMediaSourceSelectionToJob();
				job.ParentJob = null;

				// Check wether the actual job is the first job in line
				// only merging jobs will be detected as the prevJob will 
				// return false
				if (prevJob == null)
				{
					// The first job holds the merge: when merging, the jobs that follow are moved
					// out of the stack into its EmbeddedJobs.
					job.EmbeddedJobs = IsMergingFiles ? new List<JobVMBase>() : null;
					if (!JobStack.Items.Contains(job))
					{
						JobStack.Items.Add(job);
					}
					prevJob = job;
				}
				else
				{
					job.EmbeddedJobs = null;
					if (IsMergingFiles)
					{
						//The jobs must either have no parent, or the parent is the new job. 
						JobStack.Items.Remove(job);
						prevJob.EmbeddedJobs.Add(job);
						job.ParentJob = prevJob;
					}
					else if (!JobStack.Items.Contains(job))
					{
						// New jobs are placed right after the previous job, so the batch stays
						// together in the stack.
						JobStack.Items.Insert(insertIndex, job);
					}
				}
				// The next job is inserted after the one just placed. For a merged child, IndexOf
				// gives -1, so the index becomes 0.
				insertIndex = (JobStack.Items.IndexOf(job) + 1);
			}

			if (!IsMergingFiles && ActiveJobsList.Count > 1)
			{
				IEnumerator<JobVMBase> sortedJobs = ActiveJobsList.GetEnumerator();
				if (sortedJobs != null)
				{
					// The stack positions held by active jobs are refilled in ActiveJobsList
					// order, so the stack follows the order of the list.
					for (int i = 0; i < JobStack.Items.Count; i++)
					{
						if (ActiveJobsList.Contains(JobStack.Items[i]) && sortedJobs.MoveNext())
						{
							JobStack.Items[i] = sortedJobs.Current;
						}
					}
				}
			}
			Uninitialize();
			Locator.Instance.MasterVM.TrySelectView("MainViewMode.Home");
			return true;
		}
		#endregion

	}
}
