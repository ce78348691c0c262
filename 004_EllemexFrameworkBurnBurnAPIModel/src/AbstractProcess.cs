/*
 * Runs a burn engine progress object's work on a BackgroundWorker, then turns the outcome into the
 * shared context's error state and the owning action's finish callback. Subclasses supply Polling,
 * which runs on the worker thread, and UpdateProgress, which handles the worker's progress
 * reports. BurnEngineProgress must be set before StartThread or Abort, or both throw. StartThread
 * records in the context whether the job can be aborted and then launches the worker.
 * ProcessCompleted maps a cancellation, an exception or the engine's final error into LastError
 * and calls ProcessFinished.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using BurnAPILib;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.Toolkit;


namespace Ellemex.Framework.Burn.BurnAPIModel
{
	internal abstract class AbstractProcess<T> : IDisposable
	{
		protected BackgroundWorker workerThread;
		protected BurnContext parentContext;
		protected IActionInternal parentAction;
		/// <summary>
		/// A value that is not ISimpleProgress is treated as IBurnProgress, and every cast goes
		/// through object because T has no constraint.
		/// </summary>
		internal T BurnEngineProgress { get; set; }

		protected AbstractProcess(BurnContext parent, IActionInternal action)
		{
			parentContext = parent;
			parentAction = action;
			BurnEngineProgress = default(T);
			workerThread = new BackgroundWorker();
			// BackgroundWorker throws InvalidOperationException on CancelAsync or ReportProgress
			// unless these flags are set.
			workerThread.WorkerSupportsCancellation = true;
			workerThread.WorkerReportsProgress = true;
			workerThread.DoWork += Polling;
			workerThread.ProgressChanged += UpdateProgress;
			workerThread.RunWorkerCompleted += ProcessCompleted;
		}

		protected abstract void Polling(object sender, DoWorkEventArgs e);

		protected abstract void UpdateProgress(object sender, ProgressChangedEventArgs e);

		internal void Abort()
		{
			if (BurnEngineProgress == null)
			{
				throw new InvalidOperationException("No BurnEngineProgress given.");
			}

			// When the worker is idle nothing is aborted, so an abort outside a run is silently
			// ignored.
			if (workerThread.IsBusy)
			{
				if (BurnEngineProgress is ISimpleProgress)
				{
					// Only an ISimpleProgress can refuse an abort; the engine is stopped first,
					// and CancelAsync only sets CancellationPending for Polling to act on.
					if (((ISimpleProgress)(object)BurnEngineProgress).CanAbort())
					{
						((ISimpleProgress)(object)BurnEngineProgress).Abort();
						workerThread.CancelAsync();
					}
					else
					{
						Logger.Warn("EraseProcess.Abort", "Erasing is not abortable");
					}
				}
				else
				{
					((IBurnProgress)(object)BurnEngineProgress).Abort();
					workerThread.CancelAsync();
				}
			}
		}

		internal void StartThread()
		{
			if (BurnEngineProgress == null)
			{
				throw new InvalidOperationException("No BurnEngineProgress given.");
			}

			//get if thread can be aborted
			if (BurnEngineProgress is ISimpleProgress)
			{
				// IsAbortable is written before the busy check, so it is updated even when the
				// start is then rejected.
				parentContext.IsAbortable = (((ISimpleProgress)(object)BurnEngineProgress).CanAbort());
			}
			else
			{
				parentContext.IsAbortable = true;
			}

			if (workerThread.IsBusy)
			{
				Logger.Debug("Process.StartThread", "Process already running.");
				throw new InvalidOperationException("Process already running.");
			}
			workerThread.RunWorkerAsync();
		}

		protected void ProcessCompleted(object sender,
			RunWorkerCompletedEventArgs e)
		{
			// On cancel, the result is always InternalError, whatever the engine reports.
			if (e.Cancelled)
			{
				if (BurnEngineProgress is IBurnProgress)
				{
					parentContext.LastError.FinalErrorReport = ((IBurnProgress)(object)BurnEngineProgress).GetFinalErrorReport();
				}

				parentContext.LastError.FinalResult = BurnError.InternalError;
				parentAction.ProcessFinished(false);
				Logger.Warn("Process.ProcessCompleted", "Process was canceled!");
				return;
			}
			
			// An exception from Polling maps to UndefinableError, and no error report is
			// fetched.
			if (e.Error != null)
			{
				parentContext.LastError.FinalResult = BurnError.UndefinableError;
				parentAction.ProcessFinished(false);
				Logger.Error("Process.ProcessCompleted", "Process Error:" + e.Error.Message);
				return;
			}

			//no errors occured, set progress to final values
			if (BurnEngineProgress != null)
			{
				// The cast to BurnError keeps the numeric value, so the engine's error codes map
				// one to one onto BurnError members.
				BurnAPILib_BurnError currentError;
				if (BurnEngineProgress is IBurnProgress)
				{
					parentContext.LastError.FinalErrorReport = ((IBurnProgress)(object)BurnEngineProgress).GetFinalErrorReport();
					currentError = ((IBurnProgress)(object)BurnEngineProgress).GetFinalError();
				}
				else
				{
					currentError = ((ISimpleProgress)(object)BurnEngineProgress).GetFinalError();
				}
				parentContext.LastError.FinalResult = (BurnError)currentError;
				// Success only when the engine reports NoError.
				parentAction.ProcessFinished(parentContext.LastError.FinalResult == BurnError.NoError);
			}
			// This line is also logged when BurnEngineProgress is null, in which case
			// ProcessFinished is never called.
			Logger.Debug("BurnProcess.BurnProcessCompleted", "BurnProcess completed!");
		}

		private static void ReleaseUnmanagedResources()
		{
		}

		private void ReleaseManagedResources()
		{
			Abort();
			if (workerThread != null)
			{
				workerThread.Dispose();
			}
			if (BurnEngineProgress != null)
			{
				// FinalReleaseComObject frees the runtime callable wrapper at once; a managed
				// implementation is just dropped.
				if (Marshal.IsComObject(BurnEngineProgress))
					Marshal.FinalReleaseComObject(BurnEngineProgress);
				BurnEngineProgress = default(T);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The _disposed flag makes a second Dispose call a no-op.
			if (!_disposed)
			{
				if (disposing)
				{
					ReleaseManagedResources();
				}
				ReleaseUnmanagedResources();
				_disposed = true;
			}
		}

		protected bool _disposed = false;
	}
}
