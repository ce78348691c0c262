using System;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel.Actions
{
	/// <summary>
	/// Opens the tray of the target drive. The eject returns when the engine has moved the tray,
	/// so the action ends within Start.
	/// </summary>
	sealed internal class EjectAction : ActionCommon, IAction, IDisposable
	{
		public EjectAction(BurnContext context)
			: base(context)
		{
			CanAbort = false;
		}

		protected override bool CheckPrecondition(bool silent)
		{
			bool possible = base.CheckPrecondition(silent);
			if (possible && !(cachedTargetDevice is BurnAPIDevice))
			{
				if (!silent)
				{
					Logger.Warn("EjectAction.CheckPrecondition", "The selected recorder has no tray.");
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
				DoEject();
			}
			catch (Exception)
			{
				burnContext.ActionFailed(this);
				throw;
			}
			burnContext.ActionSucceeded(this);
		}

		/// <summary>
		/// Ejects the disc of the context's target drive without running as an action.
		/// </summary>
		internal void DoEject()
		{
			BurnAPIDevice device = burnContext.TargetDevice as BurnAPIDevice;
			if (device == null)
			{
				throw new InvalidOperationException("The target device can't be ejected.");
			}
			device.AssosiatedBurnEngineDeviceHandle.Eject();
		}

		public override void StartMultiBurning(uint count)
		{
			throw new NotSupportedException("An eject can't be started for several copies.");
		}

		public override void Abort()
		{
			throw new InvalidOperationException("An eject can't be aborted.");
		}

		public ActionType ActionType
		{
			get { return ActionType.Eject; }
		}

		public void Prepare()
		{
		}

		public void Done()
		{
			burnContext.CurrentAction = null;
		}
	}
}
