using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Input;
using BurnAPILib;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.Toolkit;
using EvdaZa.Extensions;

namespace Ellemex.Framework.Burn.BurnAPIModel.Actions
{
	/// <summary>
	/// Base for actions. Start and abort commands follow CanStart and CanAbort, and the instance
	/// subscribes to context state changes.
	/// </summary>
	internal abstract class ActionCommon : INotifyPropertyChanged, IDisposable
	{
		#region Attributes
		protected BurnContext burnContext;
		#endregion Attributes

		#region Initialization
		protected ActionCommon(BurnContext context)
		{
			if (context == null) throw new ArgumentNullException("context");
			burnContext = context;
			// The context holds a reference to this action through the event until Dispose
			// unsubscribes.
			burnContext.ActionStateChangedEvent += OnActionStateChanged;
		}
		#endregion Initialization

		#region Relay commands
		#region StartCommand
		public ICommand StartCommand
		{
			get
			{
				// Created once on first access. OnActionStateChanged casts it back to
				// RelayCommand.
				return startCommand ?? (startCommand = new RelayCommand(param => Start(), param => CanStart));
			}
		}

		/// <summary>
		/// Start action will be triggered begin this action.
		/// </summary>
		/// <remarks>Note:		Inherited class must implement this method!</remarks>
		public abstract void Start();

		/// <summary>
		/// Start action with multi burning function
		/// </summary>
		/// <param name="count">The number of copies</param>
		public abstract void StartMultiBurning(uint count);

		#endregion StartCommand

		#region AbortCommand

		public ICommand AbortCommand
		{
			get
			{
				return abortCommand ?? (abortCommand = new RelayCommand(param => Abort(), param => CanAbort));
			}
		}

		/// <summary>
		/// Abort action will be triggered to abort this action.
		/// </summary>
		/// <remarks>Note:		Inherited class must implement this method!</remarks>
		public abstract void Abort();

		#endregion AbortCommand
		#endregion Relay commands

		protected void OnActionStateChanged(object sender, EventArgs e)
		{
			// Silent, so refreshes triggered by state changes do not log warnings.
			CheckPrecondition(true);
			((RelayCommand) StartCommand).RaiseCanExecuteChanged();
			((RelayCommand) AbortCommand).RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Applies a precondition result to CanStart
		/// </summary>
		/// <param name="value">new value</param>
		protected virtual void ReactOnPreconditionResult(bool value)
		{
			CanStart = value;
		}

		/// <summary>
		/// Validate basic settings to start any action
		/// </summary>
		/// <param name="silent">Don't log failed checks as warnings</param>
		/// <returns>True - if successfull</returns>
		protected virtual bool CheckPrecondition(bool silent)
		{
			// Cached even when the check fails, so it may be null afterwards.
			cachedTargetDevice = burnContext.TargetDevice;
			if(cachedTargetDevice == null)
			{
				if (!silent)
				{
					Logger.Warn("ActionCommon.CheckPrecondition", "No recorder selected.");
				}
				return false;
			}

			// Only one action may run at a time on a shared context.
			if (burnContext.ActionIsRunning)
			{
				if (!silent)
				{
					Logger.Warn("ActionCommon.CheckPrecondition", "Another action is already running.");
				}
				return false;
			}

			Logger.Test("ActionCommon.CheckPrecondition", "CheckingPrecondition returned TRUE");
			return true;
		}

		protected void CheckPossibilityToStart()
		{
			// Not silent, so the failing reason is logged before throwing.
			if (!CheckPrecondition(false))
			{
				throw new InvalidOperationException("Precondition failed, see log for details");
			}
		}

		protected bool IsRunning { get; set; }

		protected OpticalDevice cachedTargetDevice;

		#region Public interface
		public event PropertyChangedEventHandler PropertyChanged;

		private bool canStart;
		/// <summary>
		/// Can this action be started
		/// </summary>
		public bool CanStart
		{
			get
			{
				return canStart;
			}
			private set
			{
				// PropertyChanged is raised only on an actual change.
				if(canStart != value)
				{
					canStart = value;
					OnPropertyChanged("CanStart");
				}
			}
		}

		private bool canAbort;
		/// <summary>
		/// Can this action be aborted
		/// </summary>
		public virtual bool CanAbort
		{
			get
			{
				return canAbort;
			}
			protected set
			{
				if(canAbort != value)
				{
					canAbort = value;
					OnPropertyChanged("CanAbort");
				}
			}
		}
		#endregion

		#region Relay commands implementation
		RelayCommand startCommand;
		RelayCommand abortCommand;
		#endregion Relay commands implementation

		#region IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// In the finalizer path the context is not touched; the undisposed object is reported
			// instead.
			if (disposing)
			{
				burnContext.ActionStateChangedEvent -= OnActionStateChanged;
			}
			else
			{
				this.ObjectNotDisposedError();
			}
		}

		/// <summary>
		/// Flags instances that were never disposed. Dispose suppresses this.
		/// </summary>
		~ActionCommon()
		{
			Dispose(false);
		}
		#endregion IDisposable

		#region INotifyPropertyChanged
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copied locally so an unsubscribe between the check and the call cannot leave a null
			// handler.
			PropertyChangedEventHandler handler = PropertyChanged;
			if(handler != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}
		#endregion INotifyPropertyChanged
	}
}
