using System;
using System.IO;

using System.Threading;

using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Encoding.PTT.Helpers;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Properties;

using NMTTranscoderLib;
using AppFormatCOM.Interop;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Windows;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.Toolkit;
using Ellemex.License;

namespace Ellemex.Recode.Helper.JobProcessing
{
    /// <summary>
    /// Job step that locates the DVD source, checks that it is the expected disc, runs or loads the
    /// analysis and hands the media source to the job view model.
    /// </summary>
    class DVDImportTask : RecodeTask, INMTCallbackPreview, INMTCallbackThumbnail
    {
        /// <summary>
        /// Only the first 4 MB of VIDEO_TS.IFO are hashed to build the media id.
        /// </summary>
        const long MAX_TS_HASH_SIZE = 4194304; // 4MB

        public double AnalysisProgressRange {get; set;}

        private string _sourcePath;
        
        private bool _isAnalysisRunning;
        public bool IsAnalysisRunning
        {
            get
            {
                return _isAnalysisRunning;
            }
            internal set
            {
                _isAnalysisRunning = value;
                OnPropertyChanged("IsAnalysisRunning");
            }
        }

        /// <summary>
        /// Starts true so that Resume restarts the whole task until ImportCore has passed the
        /// source search.
        /// </summary>
        private bool _startImportFailed = true;

        const String _videoTsIfo = "video_ts.ifo";

        private BurnHelper _burnHelper;
        private SourceNotFoundDlg _dlgSourceNotFound;
        private bool _sourceHasBeenInserted;

        private DvdAnalysis _analysis;
        private PttDvdMediaSource _mediaSource;

        public DVDImportTask(double progressRange, RipDvdJobVM stackItem)
        {
            JobViewModel = stackItem;
            _sourcePath = stackItem.Job.MediaSourcePath;
            ProgressRange = progressRange;
            AnalysisProgressRange = 1.0;
            ExpectedMediaId = stackItem.Job.UniqueMediaID;
            this.Description = StringLoader.LoadString("idsImportingTask");
        }

        /// <summary>
        /// Progress events are filtered by job GUID because other jobs may report through the same
        /// handler.
        /// </summary>
        private void OnAnalysisProgress(object sender, EventArgsProgress args)
        {
            if (args.JobId == JobViewModel.Job.GUID)
            {
                TaskProgress = args.Value;
                SourceName = args.Name;
            }
        }

        private void OnAnalysisProgressState(object sender, EventArgsProgressState args)
        {
            if (args.JobId == JobViewModel.Job.GUID)
            {
                switch (args.State)
                {
                    case ProgressState.Started:
                        // When analysis starts, the progress range switches to
                        // AnalysisProgressRange, which the constructor sets to 1.0.
                        ProgressRange = AnalysisProgressRange;
                        IsAnalysisRunning = true;
                        break;
                    case ProgressState.Finished:
                        IsAnalysisRunning = false;
                        break;
                    case ProgressState.Aborted:
                        IsAnalysisRunning = false;
                        TaskState = TaskState.Aborted;
                        break;
                    case ProgressState.Unknown:
                    // State None is treated the same as Failed.
                    case ProgressState.Failed:
                        IsAnalysisRunning = false;
                        TaskState = TaskState.Failed;
                        break;
                }
            }
        }

        private string _mediaId;
        public string MediaId
        {
            get
            {
                return _mediaId;
            }

            private set
            {
                _mediaId = value;
                OnPropertyChanged("MediaId");
            }
        }

        public string ExpectedMediaId
        {
            get;
            private set;
        }

        public string SourceName
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns an empty string whenever the file is missing or unreadable, because every
        /// exception is swallowed; callers treat empty as "not found".
        /// </summary>
        private String MakeUniqueMediaId(string path)
        {
            String mediaId = String.Empty;
            try
            {
                using (FileStream stream = new FileStream(Path.Combine(path, _videoTsIfo), FileMode.Open, FileAccess.Read))
                {
                    if (stream != null)
                    {
                        // The buffer is the smaller of the file length and 4 MB, e.g. a 12 KB IFO
                        // gives a 12 KB buffer.
                        byte[] data = new byte[Math.Min(stream.Length, MAX_TS_HASH_SIZE)];
                        stream.Read(data, 0, data.Length);
                        mediaId = Hash.MD5(data).ToString();
                    }
                }
            }
            catch (Exception)
            {               
            }

            return mediaId;
        }

        public RipDvdJobVM JobViewModel
        {
            get;
            private set;
        }

        #region INMTCallbackPreview, INMTCallbackThumbnail members

        public event PreviewDelegate PreviewChange = delegate { };

        #endregion

        /// <summary>
        /// The license checks run on the UI thread and return before any disc access, leaving the
        /// state Failed.
        /// </summary>
        public override void Start()
        {
            bool dvdImportLicensed = true;
            // Dispatcher invocation here to be sure that the license alerts
            // are triggered from main/UI thread.
            JobViewModel.Dispatcher.InvokeAccessAction(
                delegate
                {
                    // The license limitation is consumed first and its return value is checked;
                    // in case of a trigger the TaskState has to be set to "Failed".
                    if (!LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId.LicenseLim_DVDImport))
                    {
                        Logger.Debug("Importing DVD is NOT allowed --> Cancel DVD Import");
                        TaskState = TaskState.Failed;
                        dvdImportLicensed = false;
                    }
                    if (EncoderLicenseHandling.CheckLimitationID(LicenseLimitationId.LicenseLim_MPEG2VideoDecoding, true) != RecodeLimitationState.LimOK)
                    {
                        Logger.Debug("LicenseLim_MPEG2VideoDecoding is NOT allowed --> Cancel DVD Import");
                        TaskState = TaskState.Failed;
                        dvdImportLicensed = false;
                    }
                }
            );
            if (!dvdImportLicensed)
            {
                return;
            }

            // Check if disks are protected
            AppFormatDetectorClass appFormatDetector = new AppFormatDetectorClass();
            AppFormat appFormat = appFormatDetector.Detect(this._sourcePath);

            // Any protection bit aborts the task with a message instead of failing it.
            if (appFormat.ProtectionTypesMask != ProtectionTypes.ReCode_NoProtection)
            {
                RecodeMessageBox.ShowLocalized("idsMediaCopyProtected", "idsFailedToImport");
                TaskState = TaskState.Aborted;
                return;
            }

            // The import runs on a new thread; a result of false keeps Aborted if Stop set it, and
            // otherwise reports Failed.
            _startImportFailed = true;
            TaskState = TaskState.Running;
            new Thread(new ThreadStart(() =>
                                            {
                                                TaskState = ImportCore()
                                                                ? TaskState.Done
                                                                : (TaskState == TaskState.Aborted ? TaskState.Aborted : TaskState.Failed);
                                            })).Start();
        }

        private bool LookForMediaSource()
        {
            MediaId = MakeUniqueMediaId(_sourcePath);

            // The check fails when no id could be read, or when an expected id exists and differs;
            // an empty expected id accepts any readable disc.
            if (String.IsNullOrEmpty(MediaId) || !String.IsNullOrEmpty(ExpectedMediaId) && MediaId != ExpectedMediaId)
            {
                Logger.Debug("The expected media has not been found under the remembered path during an DVDImport task!");
                return QuickSearchForExpectedDVDContent();
            }
            return true;
        }

        private bool ImportCore()
        {
            // Repeats until the source matches; the loop only leaves early when the dialog closes
            // with no browse path and no inserted disc.
            while (!LookForMediaSource())
            {
                String browsePath = string.Empty;

                JobViewModel.Dispatcher.Invoke(new Action(delegate
                                            {
                                                _sourceHasBeenInserted = false;
                                                _burnHelper = BurnHelper.getNewInstance();

                                                // The media change handler is registered only while
                                                // the dialog is open, so a disc inserted meanwhile
                                                // can close it.
                                                BurnHelper.OpticalMediaChanged += OpticalMediaChangedHandler;

                                                // The user will be asked to insert the correct source or select a differnet one.
                                                _dlgSourceNotFound = new SourceNotFoundDlg(JobViewModel.Job);
                                                _dlgSourceNotFound.Owner = Application.Current.MainWindow;
                                                _dlgSourceNotFound.ShowDialog();

                                                // It's time to unregister the event from burn helper
                                                BurnHelper.OpticalMediaChanged -= OpticalMediaChangedHandler;
                                                _burnHelper.Dispose();
                                                _burnHelper = null;

                                                // this means the source has not been found
                                                if (!_sourceHasBeenInserted && _dlgSourceNotFound.Result == InteractionResult.Browse)
                                                {
                                                    Logger.Debug("User wants to browse for source");
                                                    browsePath = RecodePickerDialog.SelectFolder(Settings.Default.Options.DiscRipping.LastImportFolder);
                                                }
                                            }));

                if (!String.IsNullOrEmpty(browsePath))
                {
                    // The result of ScanPath is ignored; the next loop pass checks the new path
                    // again.
                    ScanPath(browsePath);
                }
                else
                {
                    if (!_sourceHasBeenInserted)
                    {
                        // nothing else to do
                        return false;
                    }
                }
            }

            // This flag is set with ES_CONTINUOUS and is not cleared anywhere in this task.
            if (Settings.Default.Options.GeneralOptions.PreventSleepMode)
            {
                NativeMethods.SetThreadExecutionState(NativeMethods.EXECUTION_STATE.ES_SYSTEM_REQUIRED |
                                                      NativeMethods.EXECUTION_STATE.ES_CONTINUOUS);
            }

            // The creation of a new MediaSource object for Ellemex Recode must not be interrupted!
            PttCompressableItem.LockUpdates();
            try
            {
                // From here on, Resume no longer restarts the task from scratch.
                _startImportFailed = false;
                _mediaSource = PttDvdMediaSourceFactory.Create(_sourcePath, PttDvdMediaSourceType.DvdToDvd);
                if (_mediaSource != null)
                {
                    _analysis = new DvdAnalysis(_mediaSource);
                    // A cached thumbnail together with a saved analysis skips the analysis run; if
                    // either is missing, the analysis runs again.
                    if (!LoadThumbnail() || !_analysis.Load())
                    {
                        try
                        {
                            ProgressRange = AnalysisProgressRange;
                            IsAnalysisRunning = true;

                            // A failed run or save discards the media source, so the import is
                            // reported as failed.
                            if (!_analysis.Run(this) || !_analysis.Save())
                            {
                                _mediaSource.Dispose();
                                _mediaSource = null;
                            }
                        }
                        finally
                        {
                            IsAnalysisRunning = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (_mediaSource != null)
                {
                    _mediaSource.Dispose();
                    _mediaSource = null;
                }
            }
            finally
            {
                _analysis = null;
            }
            // This line is skipped if the finally block or UnlockUpdates itself throws, since it
            // is not inside the finally.
            PttCompressableItem.UnlockUpdates();

            if (_mediaSource != null)
            {
                try
                {
                    JobViewModel.OnImportDone(_mediaSource, MediaId);
                    return true;
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// Looks on every drive for the same relative path as the remembered source and accepts the
        /// first one whose id matches the expected id.
        /// </summary>
        private bool QuickSearchForExpectedDVDContent()
        {
            bool contentFound = false;
            string pathWithoutDriveLetter = "";

            if (String.IsNullOrEmpty(ExpectedMediaId))
            {
                return contentFound;
            }

            string fullPathOfExpectedDVDContent;

            // The following code is used to create a drive independent source path
            // For this, we're using string functionality only and valid various scenarios,
            // allowing us to store just drive independent path strings.
            try
            {
                fullPathOfExpectedDVDContent = System.IO.Path.GetFullPath(_sourcePath);
                // Removes the root, e.g. "D:\Movie\VIDEO_TS" becomes "Movie\VIDEO_TS".
                pathWithoutDriveLetter = fullPathOfExpectedDVDContent.Replace(System.IO.Path.GetPathRoot(fullPathOfExpectedDVDContent), "");
            }
            catch (ArgumentException)
            {
                Logger.Warn("An error occurred when trying to create a drive independent source path!");
                Logger.Warn("The path parameter contains invalid characters, is empty, or contains only white spaces.");
                return contentFound;
            }
            catch (System.IO.PathTooLongException)
            {
                Logger.Warn("An error occurred when trying to create a drive independent source path!");
                Logger.Warn("The path parameter is longer than the system-defined maximum length.");
                return contentFound;
            }
            catch (NullReferenceException)
            {
                Logger.Warn("An error occurred when trying to create a drive independent source path!");
                return contentFound;
            }

            System.IO.DriveInfo[] allDrives;
            try
            {
                allDrives = System.IO.DriveInfo.GetDrives(); // may throw an exception, which we want to catch and handle
            }
            catch (System.IO.IOException)
            {
                Logger.Warn("An error occurred when trying to create a drive independent source path!");
                Logger.Warn("An I/O error occurred (for example, a disk error or a drive was not ready).");
                return contentFound;
            }
            catch (UnauthorizedAccessException)
            {
                Logger.Warn("An error occurred when trying to create a drive independent source path!");
                Logger.Warn("The caller does not have the required permission.");
                return contentFound;
            }

            // search all available drives for the expected DVD content
            foreach (System.IO.DriveInfo d in allDrives)
            {
                System.IO.DirectoryInfo dirInfo = d.RootDirectory;

                // replace the drive letter with the current iteration of available drives
                var currentSearchPath = dirInfo.Name + pathWithoutDriveLetter;
                var videoTsIfoPath = currentSearchPath + "\\video_ts.ifo";

                // Quick-check that we found at least one DVD video track
                if (System.IO.File.Exists(videoTsIfoPath))
                {
                    // Overwrites MediaId even on a mismatch, so a failed search leaves the last
                    // hashed id in place.
                    MediaId = MakeUniqueMediaId(currentSearchPath);
                    if (!String.IsNullOrEmpty(MediaId) && MediaId == ExpectedMediaId)
                    {
                        contentFound = true;
                        _sourcePath = currentSearchPath;
                        JobViewModel.Job.MediaSourcePath = currentSearchPath;
                        break;
                    }
                }
            }

            return contentFound;
        }

        public override void Stop()
        {
            if (_analysis != null && _analysis.IsRunning)
            {
                if (this.TaskState != TaskState.Failed)
                {
                    this.TaskState = TaskState.Aborted;
                }
                _analysis.Stop();
            }
        }

        public override void Pause()
        {
            if (_analysis != null && _analysis.IsRunning)
            {
                _analysis.Pause();
            }
        }

        public override void Resume()
        {
            // Restarts the whole task when no analysis exists or the import never got past the
            // source search.
            if (_analysis == null || _startImportFailed)
            {
                Start();
                return;
            }

            if (_analysis != null && _analysis.IsPaused)
            {
                _analysis.Resume();
            }
        }

        /// <summary>
        /// Blocks the calling thread until the scanner reports that it has finished; only the first
        /// found path is used.
        /// </summary>
        private bool ScanPath(string path)
        {
            bool success = false;
            // save as default path
            Settings.Default.Options.DiscRipping.LastImportFolder = path;

            object waitObj = new object();
            var scanner = new ThreadedPathScanner();
            scanner.OnFinish += delegate(object sender, PathScanFinishedArgs e)
            {
                if (e.FoundPaths.Length > 0)
                {
                    _sourcePath = JobViewModel.Job.MediaSourcePath = e.FoundPaths[0];
                    success = true;
                }

                lock (waitObj)
                {
                    Monitor.Pulse(waitObj);
                }
            };

            scanner.Scan(MediaSourceType.DVD, new String[] { path }, JobViewModel.Dispatcher, AddingStrategy.Replace, false);

            lock (waitObj)
            {
                // The wait has no timeout, so a scanner that pulses before this wait is reached or
                // never finishes leaves the thread blocked.
                Monitor.Wait(waitObj);
            }

            return success;
        }

        private string ThumbnailPath
        {
            get
            {
                // The thumbnail is the analysis file path with its extension replaced by ".png",
                // e.g. "x\disc.ana" becomes "x\disc.png"; it is empty when there is no analysis.
                var stPath = String.Empty;

                if (_analysis != null)
                {
                    // manually craft thumbnail path
                    stPath = _analysis.AnalysisPath;
                    // remove suffix
                    stPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(stPath), System.IO.Path.GetFileNameWithoutExtension(stPath)) + ".png";
                }

                return stPath;
            }
        }

        private void SaveThumbnail(System.Drawing.Bitmap bitmap)
        {
            if (bitmap != null)
            {
                try
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(ThumbnailPath));
                    bitmap.Save(ThumbnailPath, System.Drawing.Imaging.ImageFormat.Png);
                    // Save errors are swallowed, and the source thumbnail is only set if saving to
                    // disk succeeded.
                    _mediaSource.Thumbnail = bitmap;
                }
                catch (Exception)
                {
                }
            }
        }

        private bool LoadThumbnail()
        {
            System.Drawing.Bitmap bitmap = null;
            try
            {
                bitmap = new System.Drawing.Bitmap(ThumbnailPath);
                if (bitmap != null)
                {
                    _mediaSource.Thumbnail = bitmap;
                }
            }
            catch (Exception)
            {
            }
            return (bitmap != null);
        }

        private static DateTime _lastPreviewTime = new DateTime();
        #region INMTCallbackPreview, INMTCallbackThumbnail

        public void OnPreview(int lWidth, int lHeight, byte[] pImageData)
        {
            var now = DateTime.Now;
            // Previews are throttled to at most one every 100 ms; the timestamp is static, so it
            // is shared by all import tasks.
            if ((now - _lastPreviewTime).TotalMilliseconds > 100.0)
            {
                PreviewChange(this, new PreviewArgs() { JobId = _mediaId, Frame = Ellemex.Recode.Utilities.BitmapUtils.BitmapFromByteArray(lWidth, lHeight, pImageData) });
                _lastPreviewTime = DateTime.Now;
            }
        }

        public void OnThumbnail(int lWidth, int lHeight, byte[] pImageData)
        {
            if (_mediaSource != null)
            {
                System.Drawing.Bitmap bitmap = Ellemex.Recode.Utilities.BitmapUtils.BitmapFromByteArray(lWidth, lHeight, pImageData);
                if (bitmap != null)
                {
                    SaveThumbnail(bitmap);
                }
            }
        }
        #endregion

        /// <summary>
        /// Closes the source dialog when a recognized disc in any drive carries the expected
        /// content.
        /// </summary>
        private void OpticalMediaChangedHandler(object sender,
                                                BurnHelper.OpticalMediaChangedArgs args)
        {
            if (args == null || args.Device == null)
                return;

            // if device has recognized a disc
            if (args.Device.DiscRecognitionStatus == DiscRecognitionStatus.DiscInDrive
                && args.Device.CurrentDiscInDrive != null
                    && QuickSearchForExpectedDVDContent())
            {
                if (_dlgSourceNotFound != null)
                {
                    _sourceHasBeenInserted = true;
                    _dlgSourceNotFound.Close();
                }
            }
        }
    }
}
