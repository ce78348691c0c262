using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EvdaZa;
using EvdaZa.Diagnostics;
using Elnolin.Plugins.Sync.Models;
using Elnolin.Plugins.Sync.Views;
using Elnolin.Sdk;
using Elnolin.Sdk.Dialogs;
using Elnolin.Sdk.ViewModels;
using DeviceSync;
using SyncLibrary;
using Elnolin.DeviceOperations;
using Elnolin.Plugins.Sync.Resources;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace Elnolin.Plugins.Sync.ViewModels
{
    /// <summary>
    /// Process-wide singleton that reports overall sync progress and shows the result once a sync
    /// finishes.
    /// </summary>
    public class SyncProgressViewModel : ViewModelBase, IProgressInfo, IDisposable
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so this instance is
        /// built before Trace.SetMark runs.
        /// </summary>
        private static readonly SyncProgressViewModel instance = new SyncProgressViewModel();
        private readonly IProgressInfoViewModel progressInfoViewModel;
        private int totalProgress;
        private TimeSpan totalRemainTime;
        private bool isIndeterminate;

        /// <summary>
        /// Initializes the <see cref="SyncProgressViewModel"/> class.
        /// </summary>
        static SyncProgressViewModel()
        {
            Trace.SetMark(typeof(SyncProgressViewModel).FullName + " (.cctor)");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncProgressViewModel"/> class.
        /// </summary>
        private SyncProgressViewModel()
            : base()
        {
            this.totalRemainTime = TimeSpan.FromSeconds(0);

            // The container must export IProgressInfoViewModel by the time this type is first
            // touched. Otherwise GetExportedValue throws and type initialization fails.
            this.progressInfoViewModel = CompositionHelper.Default.Container.GetExportedValue<IProgressInfoViewModel>();

            // Progress stays indeterminate until the first item has been handled.
            IsIndeterminate = true;

            SyncFacade.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);

            var window = System.Windows.Application.Current.MainWindow;

            // The close prompt is hooked only if a main window already exists when the singleton
            // is created.
            if (window != null)
            {
                window.Closing += new CancelEventHandler(MainWindow_Closing);
            }
        }

        #region Events

        /// <summary>
        /// Handles the Closing event of the MainWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // A close that another handler has already cancelled is left alone and does not
            // prompt.
            if (!e.Cancel)
            {
                if (!SyncFacade.Instance.IsSyncFinished)
                {
                    var imageSrc = BitmapFrame.Create(new Uri("pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/icon_warning_24.png"), BitmapCreateOptions.None, BitmapCacheOption.Default);

                    // The prompt defaults to No. Answering No keeps the window open while the sync
                    // continues.
                    var result = UXMessageBox.Show(Strings.IDS_SYNCPLUGIN_CLOSEWINDOW_CONTENT, Strings.IDS_SYNCPLUGIN_CLOSEWINDOW_TITLE, MessageBoxButton.YesNo, imageSrc, MessageBoxResult.No);

                    if (result == MessageBoxResult.No)
                        e.Cancel = true;
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static SyncProgressViewModel Instance
        {
            get { return SyncProgressViewModel.instance; }
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public ICommand CancelCommand
        {
            get
            {
                // Each read returns a new command. Device tasks are cancelled before the facade
                // itself.
                return new GenericCommand()
                {
                    ExecuteCallback = (e) =>
                    {
                        DeviceTaskManager.Instance.CancelSyncTasks();
                        SyncFacade.Instance.Cancel();
                    }
                };
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return Strings.IDS_SYNCPLUGIN_SYNCVIEW_SYNC; }
        }

        /// <summary>
        /// Gets the progress details.
        /// </summary>
        /// <value>The progress details.</value>
        public string ProgressDetails
        {
            get
            {
                // Shows handled and total items, for example "3/8".
                return SyncFacade.Instance.HandledItemCount + "/" + SyncFacade.Instance.TotalSyncItemCount;
            }
        }

        /// <summary>
        /// Gets the total progress.
        /// </summary>
        /// <value>The total progress.</value>
        public int TotalProgress
        {
            get { return totalProgress; }
            private set
            {
                totalProgress = value;
                ReportPropertyChanged("TotalProgress");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has total remain time.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has total remain time; otherwise, <c>false</c>.
        /// </value>
        public bool HasTotalRemainTime
        {
            // These fixed values satisfy IProgressInfo: a remaining time is always shown, the
            // cancel button is always visible, and no bubble text is shown.
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the total remain time.
        /// </summary>
        /// <value>The total remain time.</value>
        public TimeSpan TotalRemainTime
        {
            get { return this.totalRemainTime; }
            set
            {
                this.totalRemainTime = value;
                ReportPropertyChanged("TotalRemainTime");
            }
        }

        /// <summary>
        /// Gets the go back command.
        /// </summary>
        /// <value>The go back command.</value>
        public ICommand GoBackCommand
        {
            get { return new GenericCommand() { ExecuteCallback = (e) => { } }; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is indeterminate.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is indeterminate; otherwise, <c>false</c>.
        /// </value>
        public bool IsIndeterminate
        {
            get
            {
                return isIndeterminate;
            }

            set
            {
                isIndeterminate = value;
                ReportPropertyChanged("IsIndeterminate");
            }
        }

        public string ProgressBubble
        {
            get { return string.Empty; }
        }

        public bool IsCancelButtonHidden
        {
            get { return false; }
        }

        public bool IsSuccessfullyDone
        {
            get { return false; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds to device sync info view.
        /// </summary>
        public void AddToProgressInfoView()
        {
            // The add runs asynchronously on the UI thread, so the caller's thread is free. Queued
            // adds and removes keep their order.
            Dispatcher.BeginInvoke(new Action(() => { this.progressInfoViewModel.Add(this); }));
        }

        /// <summary>
        /// Removes from device sync info view.
        /// </summary>
        protected void RemoveFromProgressInfoView()
        {
            Dispatcher.BeginInvoke(new Action(() => { this.progressInfoViewModel.Remove(this); }));
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Formats the result string.
        /// </summary>
        /// <param name="messages">The completed sync item messages.</param>
        /// <returns>The error items.</returns>
        private static List<ErrorItem> FormatResultString(IList<SyncLibrary.SyncItemRunCompletedEventArgs> messages)
        {
            List<ErrorItem> errorList = new List<ErrorItem>();

            foreach (SyncItemRunCompletedEventArgs message in messages)
            {
                ErrorItem listItem = new ErrorItem();
                string path = message.Message;
                // If the path is null, string.Format inserts an empty string for it.
                listItem.ErrorMessage = string.Format(CultureInfo.CurrentCulture, GetResultSample(message.SyncItemOperationResult), path);

                if (path == null)
                {
                    // The empty placeholder can leave leading spaces from the format text, and
                    // these are trimmed.
                    listItem.ErrorMessage = listItem.ErrorMessage.TrimStart(' ');
                }

                errorList.Add(listItem);
            }

            return errorList;
        }
        /// <summary>
        /// Gets the result sample.
        /// </summary>
        /// <param name="resultType">Type of the result.</param>
        /// <returns>The result message format.</returns>
        private static string GetResultSample(SyncItemOperationResult resultType)
        {
            switch (resultType)
            {
                // Maps each result to its format string. Error and any unlisted value share the
                // unknown-result text.
                case SyncItemOperationResult.AccessDenied:
                    return Strings.IDS_SYNCPLUGIN_SYNCRESULT_ACCESSDENIED;
                case SyncItemOperationResult.Cancelled:
                    return Strings.IDS_SYNCPLUGIN_SYNCRESULT_CANCELLED;
                case SyncItemOperationResult.ComputerSpaceFull:
                    return Strings.IDS_SYNCPLUGIN_SYNCRESULT_COMPUTERSPACEFULL;
                case SyncItemOperationResult.DeviceSpaceFull:
                    return Strings.IDS_SYNCPLUGIN_SYNCRESULT_DEVICESPACEFULL;
                case SyncItemOperationResult.Error:
                    return Strings.IDS_SYNCPLUGIN_SYNCRESULT_UNKNOWN;
                case SyncItemOperationResult.FileNotFound:
                    return Strings.IDS_SYNCPLUGIN_SYNCRESULT_FILENOTFOUND;
                case SyncItemOperationResult.SourceFileOffline:
                    return Strings.IDS_SYNCPLUGIN_SYNCRESULT_SOURCEFILEOFFLINE;
                case SyncItemOperationResult.TranscodingFailed:
                    return Strings.IDS_SYNCPLUGIN_SYNCRESULT_TRANSCODINGFAILED;
                case SyncItemOperationResult.Skip:
                    return Strings.IDS_SYNCPLUGIN_SYNCRESULT_SKIP;
                default:
                    return Strings.IDS_SYNCPLUGIN_SYNCRESULT_UNKNOWN;
            }
        }

        /// <summary>
        /// Instances the property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSyncFinished")
            {
                // The fields are set directly, so these two lines raise no TotalProgress or
                // TotalRemainTime change notification.
                this.totalProgress = 0;
                this.totalRemainTime = TimeSpan.FromSeconds(0);
                IsIndeterminate = false;
                RemoveFromProgressInfoView();

                // The result dialog appears only when at least one item failed.
                int failedCount = SyncFacade.Instance.FailItemsCount;

                if (failedCount == 0)
                {
                    return;
                }
                // The counts are read now, so the dialog text reflects them at the moment the sync
                // finished. Messages are read later, on the dispatcher.
                int successCount = SyncFacade.Instance.SuccessItemsCount;

                Dispatcher.BeginInvoke(new Action(() =>
                {
                    string dialogText = string.Format(CultureInfo.CurrentCulture, Strings.IDS_SYNCPLUGIN_SYNCPROGRESS_RESULTSTRING, successCount, failedCount);
                    // The last argument is true only when there are item messages to list.
                    GeneralErrorDialog.Show(FormatResultString(SyncFacade.Instance.Messages), Strings.IDS_SYNCPLUGIN_SYNCPROGRESS_DIALOGTITLE, dialogText, (SyncFacade.Instance.Messages.Count > 0));
                }));
            }
            else if (e.PropertyName == "TotalSyncItemCount" || e.PropertyName == "HandledItemCount")
            {
                if (SyncFacade.Instance.TotalSyncItemCount == 0)
                {
                    // Without items there is nothing to divide by, so progress is zeroed and no
                    // estimate is made.
                    this.totalProgress = 0;
                    return;
                }

                if (SyncFacade.Instance.HandledItemCount == 1)
                {
                    // The first handled item ends the indeterminate phase.
                    IsIndeterminate = false;
                }

                // The ratio is truncated to a whole percent: 3 of 8 handled gives 37.
                TotalProgress = (int)((double)SyncFacade.Instance.HandledItemCount / (double)SyncFacade.Instance.TotalSyncItemCount * 100);
                // The estimate allows a flat 10 seconds per remaining item: 8 - 3 = 5 items gives
                // 50 seconds.
                TotalRemainTime = TimeSpan.FromSeconds(10 * (SyncFacade.Instance.TotalSyncItemCount - SyncFacade.Instance.HandledItemCount));

                ReportPropertyChanged("ProgressDetails");
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate instance still removes the subscription, because delegates with
                // the same target and method compare equal.
                SyncFacade.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
            }
        }
        #endregion
    }
}
