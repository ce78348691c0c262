/*
 * Runs a disc erase in a tool window that cancels every close until the erase reports it has
 * finished, and shows elapsed and estimated remaining time. startErasing starts a one-second
 * DispatcherTimer, subscribes to ActionFinished and starts the erase. ProcessFinishedHandler stops
 * the timer, unsubscribes and closes the window. Each tick estimates total time as the phase's
 * elapsed time divided by the progress fraction, recomputing it only at growing progress steps.
 * When progress falls back, the estimate restarts as a new phase.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.UXLibrary.Controls;

namespace Ellemex.Framework.Burn.UI
{
	/// <summary>
	/// Interaction logic for EraseProgressDialogWindow.xaml
	/// </summary>
	public partial class EraseProgressDialogWindow : ToolWindow
	{
		/// <summary>
		/// A progress fraction of 0.5%: below it no remaining time is shown. It is also the first
		/// estimate step and the step restored on a reset.
		/// </summary>
		private const double progressThreshold	= 0.005;
		
		private BurnContext		burnContextInt			= null;

		private DispatcherTimer dispatcherTimer			= null;
		private DateTime		startTime				= new DateTime();
		private DateTime		startTimeOld			= new DateTime();
		private DateTime		startTimeCurrentPhase	= new DateTime();
		private TimeSpan		totalTime				= new TimeSpan();
		/// <summary>
		/// The progress at which totalTime is next recomputed. The step is 0.005 once, then 0.01
		/// until past 0.1, then 0.02.
		/// </summary>
		private double			nextTotalTimeCalculation    = progressThreshold;
		private double			lastProgress			= 0.0;
		/// <summary>
		/// Set when the first estimate is made and never cleared, so remaining time keeps showing
		/// even if progress drops back under the threshold.
		/// </summary>
		private bool			alreadyExcessedProgressThreshold = false;
		/// <summary>
		/// Set only in ProcessFinishedHandler. OnClosing cancels every close attempt before then.
		/// </summary>
		private bool			allowedToClose			= false;
		
		public EraseProgressDialogWindow (BurnContext burnContext)
		{
			
			this.burnContextInt = burnContext;
			// Zeroes progress so the first tick starts from 0 rather than from a leftover value.
			this.burnContextInt.EraseProgress = 0.0;
			
			this.DataContext = new EraseProgressContext {burnContext = this.burnContextInt};

			this.dispatcherTimer = new DispatcherTimer();
			this.dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
			this.dispatcherTimer.Interval = new TimeSpan(0, 0, 1); // frequenz
			
			InitializeComponent();
		}

		/// <summary>
		/// All three times start equal, so the first phase is measured from the erase start.
		/// </summary>
		private void startTimer()
		{
			this.startTime             = DateTime.Now;
			this.startTimeOld          = this.startTime;
			this.startTimeCurrentPhase = this.startTime;
			this.dispatcherTimer.Start();
		}
		
		#region actions

		private void startErasing (object sender, RoutedEventArgs e)
		{
			startTimer();

			// If starting the erase throws either exception, the timer stops, the handler is
			// detached and the window closes, unless the failed start has already finished it.
			try
			{	
				this.burnContextInt.ActionFinished += new BurnContext.ActionFinishedHandler(ProcessFinishedHandler);
				this.burnContextInt.Actions.Erase.Start();
			}
			catch (System.InvalidOperationException)
			{
				if (!this.allowedToClose)
					ProcessFinishedHandler(this, null);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				if (!this.allowedToClose)
					ProcessFinishedHandler(this, null);
			}
		}
				
		/// <summary>
		/// Stops the timer and aborts only when the erase allows it. Closing is still left to
		/// ProcessFinishedHandler.
		/// </summary>
		private void abortErase_Click (object sender, RoutedEventArgs e)
		{
			if (this.burnContextInt.Actions.Erase.CanAbort)
			{
				this.dispatcherTimer.Stop();
				this.burnContextInt.Actions.Erase.Abort();
			}
		}

		/// <summary>
		/// Also called directly with null args when starting fails. args is never read.
		/// </summary>
		private void ProcessFinishedHandler(object sender, BurnContext.ActionFinishedArgs args)
		{
			this.dispatcherTimer.Stop();
			// Removing a newly created delegate works because delegate equality compares target
			// and method.
			this.burnContextInt.ActionFinished -= new BurnContext.ActionFinishedHandler(ProcessFinishedHandler);
			this.allowedToClose = true;
			Close();
		}
		#endregion
		
		void  dispatcherTimer_Tick (object sender, EventArgs e)
		{
			// elapsed
			TimeSpan elapsedTimeSpan = DateTime.Now - this.startTime;
			this.ElapsedTime.Text    = FormatHelper.GetTimeSpanAsFormatedString(elapsedTimeSpan);

			// remaining
			double currentProgress = this.burnContextInt.EraseProgress;
			if (currentProgress > 1.0)
			{
				currentProgress = 1.0;
			}
			

			if (this.lastProgress > currentProgress)
			{
				// A drop in progress is treated as a new phase: timing restarts from the previous
				// tick, and estimates resume at the first step.
				this.startTimeCurrentPhase = this.startTimeOld;
				this.nextTotalTimeCalculation = progressThreshold;
			}

			if (currentProgress > this.nextTotalTimeCalculation)
			{
				 // Total time is phase elapsed divided by progress, e.g. 30 s at 0.25 gives 120 s.
				 // Progress here is above 0.005, so the divisor is never zero.
				 this.totalTime = TimeSpan.FromSeconds((DateTime.Now - this.startTimeCurrentPhase).TotalSeconds / currentProgress);
				 
				 if (this.nextTotalTimeCalculation > 0.1)
				 {
					 this.nextTotalTimeCalculation += 0.02;
				 }
				 else if (this.nextTotalTimeCalculation > progressThreshold)
				 {
					 this.nextTotalTimeCalculation += 0.01;
				 }
				 else 
				 {
					 this.nextTotalTimeCalculation += 0.005;
					 this.alreadyExcessedProgressThreshold = true;
				 }
			}
			
			if (currentProgress > progressThreshold || this.alreadyExcessedProgressThreshold)
			{
				TimeSpan remainingTimeSpan = new TimeSpan();
				// Remaining time is clamped to zero once the estimate is overrun. Otherwise a
				// total of 120 s after 30 s shows 90 s.
				if (this.totalTime > (DateTime.Now - this.startTimeCurrentPhase))
				{
					remainingTimeSpan = this.totalTime - (DateTime.Now - this.startTimeCurrentPhase);
				}
				this.RemainingTime.Text = FormatHelper.GetTimeSpanAsFormatedString(remainingTimeSpan);
			}
			else 
			{
				this.RemainingTime.Text = "--:--";
			}

			this.lastProgress = currentProgress;
			// Stamped on every tick so that a later progress drop can start the new phase from
			// this moment.
			this.startTimeOld = DateTime.Now;
		}
					
		protected override void OnClosing(CancelEventArgs e)
		{
			if (!allowedToClose)
				e.Cancel = true;
		}
	}
	
	/// <summary>
	/// Wraps the BurnContext in a burnContext property, and this wrapper is set as the window's
	/// DataContext.
	/// </summary>
	internal class EraseProgressContext
	{
		public BurnContext burnContext { get; set; }
	}


}
