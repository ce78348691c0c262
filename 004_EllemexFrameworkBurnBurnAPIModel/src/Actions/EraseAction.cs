/*
 * Erases the disc in the target drive: the engine's erase is started in Start and its progress is
 * handed to an EraseProcess thread. The context hears each phase in turn: ActionStarting before
 * anything, ActionRuns once the thread runs, and ActionSucceeded or ActionFailed through
 * ProcessFinished. Done resets the context and disposes the process, and it throws while the erase
 * still runs.
 */
using System;
using BurnAPILib;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel.Actions
{
	/// <summary>
	/// Erases the rewritable disc in the target drive (fully when BurnContext.FullErase is set);
	/// the engine's erase runs in an EraseProcess.
	/// </summary>
	sealed internal class EraseAction : ActionCommon, IAction, IDisposable, IActionInternal
	{
		private EraseProcess _eraseProcess;

		public EraseAction(BurnContext context)
			: base(context)
		{
			CanAbort = false;
		}

		/// <summary>
		/// Besides the common checks, the target must be a drive of the engine with an erasable
		/// disc in it.
		/// </summary>
		protected override bool CheckPrecondition(bool silent)
		{
			bool possible = base.CheckPrecondition(silent);
			// The null check on CurrentDiscInDrive comes before IsEraseable, so an empty drive
			// fails the check instead of throwing.
			if (possible && (!(cachedTargetDevice is BurnAPIDevice) || cachedTargetDevice.CurrentDiscInDrive == null || !cachedTargetDevice.CurrentDiscInDrive.IsEraseable))
			{
				if (!silent)
				{
					Logger.Warn("EraseAction.CheckPrecondition", "No erasable disc in the selected recorder.");
				}
				possible = false;
			}
			ReactOnPreconditionResult(possible);
			return possible;
		}

		public override void Start()
		{
			CheckPossibilityToStart();
			if (!burnContext.ActionStarting(this))
			{
				throw new InvalidOperationException("Cannot start new action");
			}
			try
			{
				IOpticalDevice device = ((BurnAPIDevice)cachedTargetDevice).AssosiatedBurnEngineDeviceHandle;
				// The estimate and the erase use the same FullErase flag, so the shown time
				// matches the erase that starts.
				burnContext.EstimatedEraseTime = device.GetEstimatedEraseTime(burnContext.FullErase);
				_eraseProcess = new EraseProcess(burnContext, this);
				_eraseProcess.BurnEngineProgress = device.Erase(burnContext.FullErase);
				_eraseProcess.StartThread();
				// Abortability is read from the context only after the thread has started; until
				// then CanAbort stays false.
				CanAbort = burnContext.IsAbortable;
				IsRunning = true;
				burnContext.ActionRuns(this);
			}
			catch (Exception)
			{
				// Any failure in the steps above disposes a partly built process and reports
				// ActionFailed through ProcessFinished before rethrowing.
				if (_eraseProcess != null)
				{
					_eraseProcess.Dispose();
				}
				_eraseProcess = null;
				ProcessFinished(false);
				throw;
			}
		}

		/// <summary>
		/// A disc is erased once; there are no copies of an erase.
		/// </summary>
		public override void StartMultiBurning(uint count)
		{
			throw new NotSupportedException("An erase can't be started for several copies.");
		}

		public override void Abort()
		{
			// Aborting is only possible while the erase runs with a live process.
			if (!IsRunning || _eraseProcess == null)
			{
				throw new InvalidOperationException("Action not started yet.");
			}
			_eraseProcess.Abort();
			CanAbort = false;
		}

		public ActionType ActionType
		{
			get { return ActionType.Erase; }
		}

		public void Prepare()
		{
			if (IsRunning)
			{
				throw new InvalidOperationException("It is not allowed to call Prepare on an already running action!");
			}
			burnContext.EraseProgress = 0;
		}

		public void Done()
		{
			if (IsRunning)
			{
				throw new InvalidOperationException("It is not allowed to mark a process as done, while it is still running!");
			}
			burnContext.EraseProgress = 0;
			burnContext.IsAbortable = false;
			burnContext.CurrentAction = null;
			if (_eraseProcess != null)
			{
				_eraseProcess.Dispose();
				_eraseProcess = null;
			}
		}

		/// <summary>
		/// Running and abort flags are cleared on both the action and the context before the
		/// outcome is reported, so Done can follow without throwing.
		/// </summary>
		public void ProcessFinished(bool successfully)
		{
			CanAbort = false;
			IsRunning = false;
			burnContext.IsAbortable = false;
			if (successfully)
			{
				burnContext.ActionSucceeded(this);
			}
			else
			{
				burnContext.ActionFailed(this);
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing && _eraseProcess != null)
			{
				_eraseProcess.Dispose();
				_eraseProcess = null;
			}
		}
	}
}
