/*
 * Runs an ImportPathScanner on a background thread, turns its hits into one accepted media type
 * and path set, and raises OnFinish on that thread. Scan starts a one-second ProgressTimer; if the
 * scan is still running at the first tick, a modal wait dialog opens on the UI dispatcher. The
 * status only moves forward under a lock. Reaching Finished or Aborted stops the timer and closes
 * the dialog, and Aborted also aborts the thread. Choices between several media types or discs go
 * to the user through dialogs invoked synchronously on the dispatcher.
 */
using System;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Resources;

using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace Ellemex.Recode.Helper
{
    public class ThreadedPathScanner : NotifyPropertyBase
    {
        public delegate void OnFinishHandler(object sender, PathScanFinishedArgs e);
        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event OnFinishHandler OnFinish = delegate { };

        public enum ImportScanerStatus
        {
            Idle,
            Started,
            ProgressUndefined,
            Aborted,
            Finished,
        }

        private ImportPathScanner _importScanner;
		/// <summary>
		/// Static, so status changes of every instance serialize on this one lock.
		/// </summary>
		private readonly static object StatusMutex = new object();
		public ImportPathScanner ImportPathsScanner { get { return _importScanner; } }

        public bool Success { get; private set; }

		private Dispatcher _dispatcher;
		private MediaSourceType _acceptedMediaType;
        private ProgressTimer _timer;
        private Thread _scan;
        private PathScanWaitDlg _scanProgressDlg;
        private RelayCommand _abortScannerCommand;
        private ImportScanerStatus _importScanStatus;
        public ICommand AbortScannerCommand
        {
            get
            {
                if (_abortScannerCommand == null)
                {
                    _abortScannerCommand = new RelayCommand(param => { Abort(); });
                }
                return _abortScannerCommand;
            }
        }

        public ImportScanerStatus ImportScanStatus
        {
            get { return _importScanStatus; }
        }

        /// <summary>
        /// Ignores any status not greater than the current one in enum order, so Aborted and
        /// Finished are final and exclude each other. For example, after RunThread sets Finished, a
        /// later Abort is ignored.
        /// </summary>
        private void SetStatus(ImportScanerStatus newScanStatus)
        {
            lock (StatusMutex)
            {
                if (newScanStatus <= _importScanStatus)
                    return;
                _importScanStatus = newScanStatus;
                switch (_importScanStatus)
                {
                    case ImportScanerStatus.ProgressUndefined:
                        // Queued rather than invoked, so the timer thread is not blocked.
                        // ShowDialog then runs on the UI thread until SetStatus closes the dialog,
                        // or the user closes it, which calls Abort.
                        _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                            _scanProgressDlg = new PathScanWaitDlg { DataContext = this, Owner = App.Current.MainWindow };
							_scanProgressDlg.ShowDialog();
                        })); 
                        break;
                    case ImportScanerStatus.Aborted:
                    case ImportScanerStatus.Finished:
                        // Thread.Abort raises ThreadAbortException in the scan thread, and the
                        // handler in Scan turns it into a Failure result.
                        if (_importScanStatus == ImportScanerStatus.Aborted)
                            _scan.Abort();
                        _timer.Stop();
                        // BeginInvoke queues the close behind any pending dialog creation, so the
                        // dialog is closed once shown and StatusMutex is never held across a UI call.
                        _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                            if (_scanProgressDlg != null)
                            {
                                _scanProgressDlg.Close();
                                _scanProgressDlg = null;
                            }
                        }));
                        break;
                }
            }
        }

        private void OnTimer(object source, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread; once the scan has ended, the timer just stops.
            if (_importScanStatus >= ImportScanerStatus.Aborted)
            {
                _timer.Stop();
                return;
            }
            // On the first tick, 1000 ms after Scan, ticks drop to every 300 ms and the wait
            // dialog is requested. Later ticks do nothing until the scan ends, so scans shorter
            // than a second show no dialog.
            if (_timer.ProgressMode == false)
            {
                _timer.SwithToProgressMode(300);
                SetStatus(ImportScanerStatus.ProgressUndefined);
            }
        }

		private FileScanResult RunThread()
		{
			_importScanner.StartScan();
			// Finished is set right after the file walk, which closes the wait dialog before any
			// user prompt below.
			SetStatus(ImportScanerStatus.Finished);

			_acceptedMediaType = MediaSourceType.Unknown;

			var foundTypes = MediaSourceType.Unknown;
			var accTypeCount = 0;
			// A type counts only if it has hits, is not AudioCD, and lies in the requested mask;
			// comparisons with Unknown treat it as the empty flag set. For example, requesting
			// VideoFile|AudioFile with hits of both gives a count of 2 and a user choice.
			foreach (var KeyValuePair in _importScanner.FoundTypes)
			{
				if (KeyValuePair.Value > 0 
					&& KeyValuePair.Key != MediaSourceType.AudioCD // we don't want to import audio cds
					&& (_importScanner.RequestedSouceTypes & KeyValuePair.Key) != MediaSourceType.Unknown)
				{
					accTypeCount++;
					foundTypes |= KeyValuePair.Key;
				}
			}
			// The message names the requested type only when exactly one type was requested;
			// combined masks get the generic text. _acceptedMediaType stays Unknown, so
			// RemoveAllButThis below empties the list and Failure is returned.
			if (accTypeCount == 0)
			{
				var message = string.Empty;
				if (_importScanner.RequestedSouceTypes == MediaSourceType.BD)
				{
					message = "idsDlgMessageNoBDFound";
				}
				else if (_importScanner.RequestedSouceTypes == MediaSourceType.DVD)
				{
					message = "idsDlgMessageNoDVDFound";
				}
				else if (_importScanner.RequestedSouceTypes == MediaSourceType.VideoFile)
				{
					message = "idsDlgMessageNoVideoFound";
				}
				else if (_importScanner.RequestedSouceTypes == MediaSourceType.AudioFile)
				{
					message = "idsDlgMessageNoAudioFound";
				}
				else // fallback
				{
					message = "idsDlgMessageNoMediaFilesFound";
				}

				ShowLocalizedMessage(message, "idsDlgCaptionImportFailed");
            }
			else if (accTypeCount == 1)
			{
				// ok, nothing to decide for user, take what we got
				_acceptedMediaType = foundTypes;
			}
			else
			{
				// Invoke blocks this thread until the user closes the dialog, so
				// _acceptedMediaType is set before it is read.
				_dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
				{
					var dlg = new SelectMediaSourceDlg(foundTypes);
					dlg.ShowDialog();
					_acceptedMediaType = dlg.Result;
				}));
				if (_acceptedMediaType == MediaSourceType.Unknown)
				{
					return FileScanResult.UserAbort;
				}
			}
			if (_acceptedMediaType == MediaSourceType.AudioCD)
			{
				ShowLocalizedMessage("idsDlgMessageUnsupportedMedia", "idsDlgCaptionImportFailed");
                return FileScanResult.Failure;
            }

			_importScanner.RemoveAllButThis(_acceptedMediaType);

			if ((_acceptedMediaType & MediaSourceType.BD) != MediaSourceType.Unknown
				|| (_acceptedMediaType & MediaSourceType.AVCHD) != MediaSourceType.Unknown
				|| _acceptedMediaType == MediaSourceType.DVD
				|| _acceptedMediaType == MediaSourceType.AudioCD)
			{
				// The count comes from the scan, and removing other types above does not change
				// it. For example, finding two DVD folders makes the user pick one, and a null
				// Result means cancel.
				if (_importScanner.FoundTypes[_acceptedMediaType] > 1)
				{
					var shallQuit = false;
					_dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
					{
						var dlg = new SelectOpticalDiscSourceDlg(this._importScanner, _acceptedMediaType);
						dlg.ShowDialog();
						shallQuit = dlg.Result == null;
						if (shallQuit == false)
						{
							_importScanner.RemoveAllButThis(dlg.Result);
						}
					}));
					if (shallQuit)
					{
						return FileScanResult.UserAbort;
					}
				}
			}
            if(_importScanner.Count <= 0)
                return FileScanResult.Failure;
            return FileScanResult.Success;
		}

		private void ShowLocalizedMessage(string message, string caption)
		{
			_dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
			{
                RecodeMessageBox.ShowLocalized(message, caption);
			}));
		}

        /// <summary>
        /// OnFinish is raised on the new thread, so handlers that touch UI must marshal to the
        /// dispatcher themselves.
        /// </summary>
        public void Scan(MediaSourceType sourceTypes, string[] sourcePaths, Dispatcher dispatcher, AddingStrategy addingStrategy = AddingStrategy.Replace, bool deleteSourceWhenNotNeeded = false)
        {
            _dispatcher = dispatcher;

            Success = false;
            SetStatus(ImportScanerStatus.Started);

            _timer = new ProgressTimer(1000, OnTimer);
            _importScanner = new ImportPathScanner(sourceTypes, sourcePaths);
            _timer.Start();

            _scan = new Thread(() =>
            {
                try
                {
                    var ret = RunThread();
                    Success = ret == FileScanResult.Success;
                    OnFinish(this, new PathScanFinishedArgs()
                    {
                        FoundPaths = ret == FileScanResult.Success ? _importScanner.ToStringArray() : new string[0],
                        MediaType = _acceptedMediaType,
                        ScanResult = ret,
                        AddingStrategy = addingStrategy,
                        DeleteSourceWhenNotNeeded = deleteSourceWhenNotNeeded,
                    });
                }
                catch (ThreadAbortException)
                {
                    OnFinish(this, new PathScanFinishedArgs()
                    {
                        FoundPaths = new string[0],
                        MediaType = _acceptedMediaType,
                        ScanResult = FileScanResult.Failure,
                        AddingStrategy = addingStrategy,
                        DeleteSourceWhenNotNeeded = deleteSourceWhenNotNeeded,
                    });
                }
                _timer.Dispose();
            });
            _scan.Start();
        }

        public void Abort()
        {
            SetStatus(ImportScanerStatus.Aborted);
        }
    }
}
