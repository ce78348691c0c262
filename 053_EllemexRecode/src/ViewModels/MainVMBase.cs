namespace Ellemex.Recode.ViewModels
{
  using System;
  using System.Linq;
  using System.Windows;
  using System.Windows.Threading;

  using Ellemex.Recode.CommonContracts;
  using Ellemex.Recode.Helper;
  using System.Collections.Generic;
  using Ellemex.Recode.Resources;
  using Ellemex.Recode.Properties;
  using System.Threading;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// Provides the base class for the main view model of the application.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  public class MainVMBase : ViewModelBase, IDisposable
  {
    /// <summary>
    /// A variable that holds whether the object was disposed.
    /// </summary>
    private bool _disposed;

    #region dependency properties
    /// <summary>
    /// Dependency Property used to hold whether the main window is active.
    /// </summary>
    public static readonly DependencyProperty IsActiveProperty =
      DependencyProperty.Register("IsActive",
      typeof(bool),
      typeof(MainVMBase));

        /// <summary>
        /// Dependency Property used to hold whether the taskbar in Windows 7 has the center button cut out.
        /// </summary>
        public static readonly DependencyProperty HasTaskbarCenterButtonCutoutProperty =
          DependencyProperty.Register("HasTaskbarCenterButtonCutout",
          typeof(bool),
          typeof(MainVMBase),
          new UIPropertyMetadata(false));

    /// <summary>
    /// Dependency Property used to hold whether the trial overlay is currently active/visible.
    /// </summary>
    public static readonly DependencyProperty OverlayIsActiveProperty =
      DependencyProperty.Register("OverlayIsActive",
      typeof(bool),
      typeof(MainVMBase),
      new UIPropertyMetadata(false));

    /// <summary>
    /// Dependency Property used to hold the overlay type that is currently active.
    /// </summary>
    public static readonly DependencyProperty OverlayTypeProperty =
        DependencyProperty.Register("OverlayType",
        typeof(string),
        typeof(MainVMBase));

    #endregion

    /// <summary>
    /// Event handler that is used to communicate behind-GUI events to the GUI. This prevents WPF error 
    /// from thrown by WPF when a BackOffice thread attempts to change a GUI control.
    /// </summary>
    public event CommonContracts.MoveFocusToDefaultButton MoveFocusToDefaultButtonEvent = new CommonContracts.MoveFocusToDefaultButton(delegate { return; });

    /// <summary>
    /// Fires the event that asks the main window to move focus to the default button.
    /// </summary>
    public void FireMoveFocusToDefaultButtonEvent(object sender, EventArgs args)
    {
      // The sender is passed through but the incoming args are dropped; handlers always receive
      // EventArgs.Empty.
      MoveFocusToDefaultButtonEvent(sender, EventArgs.Empty);
    }

    /// <summary>
    /// Variable that holds the title information.
    /// </summary>
    private string _title;

    /// <summary>
    /// The main view model used for the UI. It holds all properties that are needed for the view 
    /// as well as the event-handlers for the data.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    protected MainVMBase()
    {
      // Subscribing to Application.Exit ties disposal to shutdown; Dispose removes this handler,
      // so the application keeps this instance alive until then.
      System.Windows.Application.Current.Exit += OnExit;

      // Run this AFTER the construction of this ViewModel is done!
      this.Dispatcher.BeginInvoke((Action)(OnLoaded));
    }

    #region properties
    /// <summary>
    /// Property used to hold the title.
    /// </summary>
    public virtual string Title
    {
      get { return _title; }
      set
      {
        _title = value;
        ReportPropertyChanged("Title");
      }
    }

    /// <summary>
    /// Property used to hold whether the main window is active.
    /// </summary>
    public bool IsActive
    {
      get { return (bool)GetValue(IsActiveProperty); }
      set { SetValue(IsActiveProperty, value); }
    }

        /// <summary>
        /// Property used to hold whether the taskbar in Windows 7 has the center button cut out.
        /// </summary>
        public bool HasTaskbarCenterButtonCutout
        {
          get { return (bool)GetValue(HasTaskbarCenterButtonCutoutProperty); }
          set { SetValue(HasTaskbarCenterButtonCutoutProperty, value); }
        }
        #endregion

        #region public virtual methods/properties

        /// <summary>
        /// Sends a Cancel command to the current implementation.
        /// </summary>
        /// <returns>Returns true when the cancel command can be executed, false otherwise.</returns>
        public virtual bool Cancel()
    {
      return ConfirmCancel();
    }

    /// <summary>
    /// Event handler for the property change event.
    /// </summary>
    /// <param name="e">Raised event arguments.</param>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);

      // Evaluates if the property change event is related to the dependency
      // property IsActiveProperty.
      if (e.Property == IsActiveProperty)
      {
        // Calls either the OnActivated method or the OnDactivated method.
        if (true.Equals(e.NewValue))
        {
          this.OnActivated();
        }
        else
        {
          this.OnDeactivated();
        }
      }
    }

    /// <summary>
    /// Will be called when the view model is activated.
    /// </summary>
    protected virtual void OnActivated()
    {
    }

    /// <summary>
    /// Will be called when the view model is deactivated.
    /// </summary>
    protected virtual void OnDeactivated()
    {
    }

    /// <summary>
    /// Will be called when the application is being closed.
    /// </summary>
    public virtual void OnAppClosing()
    {
    }


    #endregion
    /// <summary>
    /// Property used to hold whether the trial overlay is currently active/visible.
    /// </summary>
    public bool OverlayIsActive
    {
      get { return (bool)GetValue(MainVMBase.OverlayIsActiveProperty); }
      set
      {
        SetValue(MainVMBase.OverlayIsActiveProperty, value);
               

        // The Home button state is recomputed after the value is stored, so the master view model
        // sees the new overlay state when it evaluates it.
        MasterVM masterVM = Locator.Instance.MasterVM;

        // Anything done with the trial watermark overlay should also disable or enable
        // the Home button (we don't want users to go back to the home screen when the
        // overlay is visible).
        masterVM.EnableOrDisableHomeButton();
      }
    }

    /// <summary>
    /// Property used to hold the overlay type that is currently active.
    /// </summary>
    public string OverlayType
    {
      get { return (string)GetValue(MainVMBase.OverlayTypeProperty); }
      set { SetValue(MainVMBase.OverlayTypeProperty, value); }
    }

    #region protected virtual methods/properties
    /// <summary>
    /// Will be called when the main view is loaded and the dispatcher is beginning to process requests.
    /// </summary>
    protected virtual void OnLoaded()
    {
    }

    /// <summary>
    /// This function is called before the application is closed. Each viewmodel can respond to this query, but should not change
    /// any GUI elements, as it will be called from a non-GUI thread. Server calls from the ViewModels are OK. To ensure this call 
    /// won't be called while any other detached thread is still running, we asume: IsBusy = CanClose().
    /// </summary>
    public virtual bool CanClose()
    {
      return true;
    }

    /// <summary>
    /// This function is called before switching from Edit to Preview. This function does not check on
    /// trial license, project needs to be saved or similar things. It will only check for the jobs and
    /// whether upgrade in progress.
    /// </summary>
    /// <returns>true, whenever preview can be opened</returns>
    public virtual bool CanLeave()
    {
      return true;
    }

    /// <summary>
    /// Confirms that if production jobs have not yet been done and terminates all
    /// production jobs that are currently in the job stack and not being transcoded.
    /// </summary>
    protected bool ConfirmCancel()
    {
      // Store all jobs that are currently not transcoding but are still going to be produced.
      // See JobVMBase.State for descriptions of the job states.
      List<JobVMBase> jobQueue =
        JobStack.ActiveJobs.Items.Where(a => a.State == RecodeJobState.New).ToList();

      // If all new jobs get discarded ask the user first.
      if (jobQueue.Count > 0)
      {
        // Passing the quiet-discard setting by reference lets the message box update it, so the
        // user's choice to suppress this warning is stored in the settings.
        if (RecodeMessageBox.ShowYesNo(
          StringLoader.LoadString("idsDiscardingNewJobsMessage"),
          StringLoader.LoadString("idsDiscardingNewJobsTitle"),
          ref Settings.Default.Options.Warnings.QuietDiscardJob))
        {
          // Send cancel command for all pending jobs in the job stack.
          // Starts a thread because deleteStackItem could take a little time to complete.
          new Thread(() =>
                       {
                         // Lock the objects so that no other operation can manipulate
                         // the job stack when this code is executed!
                         lock (JobStack)
                         {
                           // Terminate all active jobs
                           foreach (JobVMBase job in jobQueue)
                           {
                             JobStack.DeleteStackItem(job, false, true);
                           }
                         }
                       }) { IsBackground = true }.Start();

          // Return to the main screen.
          if (Locator.Instance.MasterVM.CurrentPlaybackViewModel != null)
          {
            Locator.Instance.MasterVM.TrySelectView(MainViewMode.Home);
          }

          // Done canceling.
          return true;
        }

        // Could not discard user's input, go back to settings page.
        return false;
      }

      // No jobs at all, nothing to do.
      return true;
    }
    #endregion

    private void OnExit(object sender, ExitEventArgs e)
    {
      Dispose();
    }

    /// <summary>
    /// Disposes the current instance.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the current instance.
    /// <param name="releaseManagedResources">A value indicating whether the managed resources should be released, too.</param>
    /// </summary>
    protected virtual void Dispose(bool releaseManagedResources)
    {
      // Guards against double disposal, which can happen when Dispose is called explicitly and
      // again on Application.Exit.
      if (!_disposed)
      {
        if (releaseManagedResources)
        {
          System.Windows.Application.Current.Exit -= OnExit;
        }

        _disposed = true;
      }
    }
  }
}
