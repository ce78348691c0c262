/*
 * Drives the cloud storage panel through three sign-in stages held in a static LogOnStep field
 * that every instance shares. Assigning CurrentStep reruns ChangeUIByCurrentStep, which sets the
 * visibility flags and account line; each of these raises a property-changed notification for the
 * bound view. Signing in goes through a modal SetupDialog, and a successful result stores the user
 * name in a static field and moves the stage to AmongLogOn. Other code advances the stage through
 * RefreshUI, and AfterLogOn shows the stored name. Signing out cancels PC and cloud tasks and then
 * runs ExecuteLogOff; application shutdown runs ExecuteLogOff once per instance if the stage is
 * past BeforeLogOn.
 */
using System;
using System.Windows.Input;
using System.Windows;

using System.ComponentModel.Composition;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;

using Ellemex.DeviceManagerLibrary;
using Ellemex.Framework.MediaLibrary;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using Ellemex.License;

using Elnolin.Plugins.Sync.Dialogs;
using Elnolin.Plugins.Sync.Properties;
using Elnolin.Plugins.Sync.Resources;
using Elnolin.Plugins.Sync.Service;
using Elnolin.Plugins.Sync.Plugin;

using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.Dialogs;

using Elnolin.DeviceOperations;

namespace Elnolin.Plugins.Sync.ViewModels
{
    /// <summary>
    /// NonShared gives each import its own instance, but currentStep and logOnMail are static, so
    /// every instance still sees the same sign-in stage and user name.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportViewModel("SyncPlugin.CloudDeviceBrowsingViewModel")]
    [ExportViewModel("Sync.PCDeviceBrowsingViewModel")]
    [ExportViewModel("Sync.CloudDeviceBrowsingViewModel")]
    [Export]
    [ExportViewModel("SyncPlugin.PCDeviceBrowsingViewModel")]
    public class CloudDeviceViewModel : MainViewModelBase
    {
        private const string ncSchema = "nc://";
        private const string cloudDeviceId = "mynerocloudstorage";       
        /// <summary>
        /// The service comes from a singleton when the instance is created, so all instances call
        /// the same object.
        /// </summary>
        private IMyEllemexService myEllemexService = MyEllemexService.Instance;
        private bool isProgressBarVisible;
        /// <summary>
        /// This is static, so it lasts for the process. A newly created instance starts at whatever
        /// stage an earlier one reached.
        /// </summary>
        private static LogOnStep currentStep = LogOnStep.BeforeLogOn;
        private bool isShowUserAccount = false;
        private bool isShowLogOnButton = false;
        private object logoutLock = new object();
        /// <summary>
        /// Set to false the first time OnAppShutdown logs off, so a second shutdown notification to
        /// this instance does nothing.
        /// </summary>
        private bool isExistApp = true;
        private const int UpgradeLinkId = 111000564;

        /// <summary>
        /// This is static so the name stored by a dialog in one instance can be shown by any
        /// instance when the stage reaches AfterLogOn.
        /// </summary>
        private static string logOnMail = string.Empty;

        private string currentUserAccountMail = string.Empty;
        /// <summary>
        /// These starting values match the state that IsProgressBarVisible sets when the bar is
        /// hidden: value 5 and minimum 100.
        /// </summary>
        private int progressBarValue = 5;      
        private int progressBarMinValue = 100;

        public CloudDeviceViewModel()
        {
            // Each constructed instance subscribes to the static shutdown event, so each one gets
            // its own shutdown callback.
            EntryPoint.AppShutdown += new EventHandler<EventArgs>(OnAppShutdown);
        }

        private LogOnStep CurrentStep
        {
            get { return currentStep; }

            // The setter reapplies the UI state on every assignment, even when the stage does not
            // change.
            set { currentStep = value; ChangeUIByCurrentStep(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [IsShowUserAccount ].
        /// </summary>
        /// <value><c>true</c> if [IsShowUserAccount]; otherwise, <c>false</c>.</value>
        public bool IsShowUserAccount
        {
            get { return isShowUserAccount; }
            set
            {
                isShowUserAccount = value;
                ReportPropertyChanged("IsShowUserAccount");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [IsShow LogOnButton or not].
        /// </summary>
        /// <value><c>true</c> if [IsShowLogOnButton]; otherwise, <c>false</c>.</value>
        public bool IsShowLogOnButton
        {
            get { return isShowLogOnButton; }

            set
            {
                isShowLogOnButton = value;

                ReportPropertyChanged("IsShowLogOnButton");
            }
        }

        public string CurrentUserAccountMail
        {
            get 
            {
                // Reading the property returns the raw mail inserted into a localized format
                // string, not the stored value. Assigning what was read back would therefore nest
                // the format text.
                return string.Format(CultureInfo.CurrentCulture, Strings.IDS_SYNCPLUGIN_PCSHARE_CURRENTACCOUNT, currentUserAccountMail);
            }
            set { currentUserAccountMail = value; ReportPropertyChanged("CurrentUserAccountMail"); }
        }

        /// <summary>
        /// Gets or sets Progress value.
        /// </summary>
        /// <value>The progress value.</value>
        public int ProgressBarValue
        {
            get { return progressBarValue; }
            set { progressBarValue = value; ReportPropertyChanged("ProgressBarValue"); }
        }

        /// <summary>
        /// Gets or sets ProgressBarMinValue value.
        /// </summary>
        /// <value>Value in int</value>
        public int ProgressBarMinValue
        {
            get { return progressBarMinValue; }
            set { progressBarMinValue = value; ReportPropertyChanged("ProgressBarMinValue"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [Is progress bar visible].
        /// </summary>
        /// <value><c>true</c> if [is progress bar visible]; otherwise, <c>false</c>.</value>
        public bool IsProgressBarVisible
        {
            get { return isProgressBarVisible; }
            set
            {
                isProgressBarVisible = value;

                // The incoming value is overwritten here, so the property always ends up false.
                // Only the else branch runs, which always resets the value to 5 and the minimum to
                // 100.
                isProgressBarVisible = false;//for fix bug#81117, the progress bar is disabled by requirement

                if (isProgressBarVisible)
                {
                    ProgressBarValue = 100;
                    ProgressBarMinValue = 5;
                }
                else
                {
                    ProgressBarValue = 5;
                    ProgressBarMinValue = 100;
                }
                ReportPropertyChanged("IsProgressBarVisible");
            }
        }

        public static string LogOnButtonText
        {
            get
            {
                return Strings.IDS_SYNCPLUGIN_DASHBOARD_SIGN_IN;
            }
        }

        public static string LogOffButtonText
        {
            get { return Strings.IDS_SYNCPLUGIN_DASHBOARD_SIGN_OUT; }
        }

        public static string UpgradeButtonText
        {
            get { return Strings.IDS_SYNCPLUGIN_CLOUD_UPGRADE; }
        }

        /// <summary>
        /// Gets the command that log on Cloud
        /// </summary>
        public ICommand LogOnCommand
        {
            get
            {
                // Each read builds a new command. It can run only while the shared stage is
                // BeforeLogOn.
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => CurrentStep == LogOnStep.BeforeLogOn,
                    ExecuteCallback = (obj) => ExecuteLogOn()
                };
            }
        }


        public ICommand ShowSetupDialogCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => CurrentStep == LogOnStep.BeforeLogOn,
                    ExecuteCallback = (obj) => ShowSetupDialog()
                };
            }
        }
        /// <summary>
        /// This follows the same flow as ExecuteLogOn, but it passes false to the dialog
        /// constructor.
        /// </summary>
        private void ShowSetupDialog()
        {
            SetupDialog dialog = new SetupDialog(false);      
            dialog.Owner = Application.Current.FindActiveWindow();
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            // The result is read from the dialog's DataContext after the modal dialog closes. If
            // the context is not a SetupDialogViewModel, the cast gives null and nothing changes.
            SetupDialogViewModel viewModel = dialog.DataContext as SetupDialogViewModel;
            if (viewModel != null && viewModel.IsLogOnSuccessfully)
            {
                // As in ExecuteLogOn, the user name is stored for the account line.
                logOnMail = viewModel.LogOnUserName;
                CurrentStep = LogOnStep.AmongLogOn;
            }
            //failed to login,do nothing.
        }

        /// <summary>
        /// Gets the command that log off cloud
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public ICommand LogOffCommand
        {
            get
            {
                return new GenericCommand()
                {
                    ExecuteCallback = (obj) =>
                        {
                            // Running PC and cloud device tasks are cancelled first; the log-off
                            // runs after that.
                            CancelPCAndCloudTask();
                            ExecuteLogOff();
                        }
                };
            }
        }

        public static ICommand UpgradeCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // The using block disposes the link once its page has been opened.
                        using (IWebLink link = WebLinkHelper.CreateWebLink(UpgradeLinkId))
                        {
                            link.OpenPage();
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Lets other code set the shared stage, for example to AfterLogOn, which refreshes the
        /// visibility flags and account line.
        /// </summary>
        public void RefreshUI(LogOnStep step)
        {
            CurrentStep = step;
        }

        /// <summary>
        /// Cancel the all task of pc or Cloud
        /// </summary>
        private static void CancelPCAndCloudTask()
        {
            var tasklist = DeviceTaskManager.Instance.AllDeviceTasks;
            foreach (var item in tasklist)
            {
                // Only tasks on PC storage or cloud storage devices are cancelled; tasks on other
                // device types keep running.
                if (item.DeviceItemType == Ellemex.DeviceManagerLibrary.DeviceType.PCStorage || item.DeviceItemType == Ellemex.DeviceManagerLibrary.DeviceType.CloudStorage)
                {
                    item.Cancel();
                }
            }
        }

        private void ChangeUIByCurrentStep()
        {
            // This switches on the static field, so it reflects the stage set by any instance. A
            // value not listed leaves the UI unchanged. AmongLogOn asks for the progress bar, but
            // that property forces it hidden.
            switch (currentStep)
            {
                case LogOnStep.BeforeLogOn:
                    IsProgressBarVisible = false;
                    IsShowLogOnButton = true;
                    IsShowUserAccount = false;
                    break;
                case LogOnStep.AmongLogOn:
                    IsProgressBarVisible = true;
                    IsShowLogOnButton = true;
                    IsShowUserAccount = false;
                    break;
                case LogOnStep.AfterLogOn:
                    IsProgressBarVisible = false;
                    IsShowLogOnButton = false;
                    IsShowUserAccount = true;
                    CurrentUserAccountMail = logOnMail;
                    break;
                default:
                    break;

            }
        }

        private void OnAppShutdown(object sender, EventArgs args)
        {
            // The lock and the isExistApp flag together ensure that concurrent or repeated
            // shutdown notifications log off only once. Nothing happens if the user never got past
            // BeforeLogOn.
            lock (logoutLock)
            {
                if (CurrentStep != LogOnStep.BeforeLogOn)
                {
                    if (isExistApp == true)
                    {
                        isExistApp = false;//avoid being logoff twice
                        ExecuteLogOff();
                        Trace.TraceInformation("################################ OnAppShutdown: Log out the cloud");
                    }
                }
            }
        }

        private void ExecuteLogOn()
        {
            SetupDialog setupdialog = new SetupDialog(true);
            setupdialog.Owner = Application.Current.FindActiveWindow();
            setupdialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            setupdialog.ShowDialog();
            SetupDialogViewModel viewModel = setupdialog.DataContext as SetupDialogViewModel;
            if (viewModel != null && viewModel.IsLogOnSuccessfully)
            {
                logOnMail = viewModel.LogOnUserName;
                CurrentStep = LogOnStep.AmongLogOn;
            }
        }
        private void ExecuteLogOff()
        {
            // The saved log-on flag is cleared before the service log-off. The device manager
            // logout runs on a pool thread and reads CurrentAccount.Email when the work item runs,
            // not when it is queued.
            Settings.Default.IsLogOn = false;
            myEllemexService.LogOff();
            CustomThreadPool.QueueUserWorkItem(() => 
            {
                DeviceManager.Instance.LogOut(Settings.Default.CurrentAccount.Email);
            });
        }
        /// <summary>
        /// Reapplies the UI for the current shared stage without changing it. This matters because
        /// a new instance may start at a stage an earlier one reached.
        /// </summary>
        public void InitCouldViewModel()
        {
            ChangeUIByCurrentStep();
        }

        public static string Name
        {
            get { return Strings.IDS_SYNCPLUGIN_CLOUD_MYCLOUD; }
        }

        protected override LibraryAdapter LibraryAdapter
        {
            get { return null; }
        }

        public override string Title
        {
            get { return Strings.IDS_SYNCPLUGIN_CLOUD_MYCLOUD; }
        }

        public override bool HasTaskbarCenterButtonCutout
        {
            get { return false; }
        }
    
        public override bool IsBackNavigationSupported
        {
            get { return false; }
        }

        public override bool IsSidebarVisible
        {
            get { return true; }
        }

        public override bool IsBrowsingView
        {
            get { return true; }
        }
    }

}
