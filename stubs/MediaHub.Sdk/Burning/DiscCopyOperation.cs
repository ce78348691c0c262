// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// DiscCopyOperation: the state of a disc copy on the burn model (BurnApi.Model). It keeps the
// drives a copy may read from (every drive added) and write to (the recorders among them) as two
// collection views, whose current items are the chosen source and target; the target becomes the
// BurnContext's TargetDevice. While an action of that context runs, IsActive is true and
// CurrentProgress follows the context's burn progress; CancelCommand aborts the running action
// when it can be aborted. The stand-in has no abort warning of its own, so every cancel is
// carried out as with "SkipWarningOnCancel".

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using Ellemex.Framework.Burn.ViewModel;
using Elnolin.Sdk.ViewModels;
using EvdaZa;

namespace Elnolin.Sdk.Burning
{
    public class DiscCopyOperation : INotifyPropertyChanged, IDisposable
    {
        private readonly ObservableCollection<OpticalDevice> sourceDevices = new ObservableCollection<OpticalDevice>();
        private readonly ObservableCollection<OpticalDevice> targetDevices = new ObservableCollection<OpticalDevice>();
        private readonly DependencyPropertyDescriptor burnProgressDescriptor =
            DependencyPropertyDescriptor.FromProperty(BurnContext.BurnProgressProperty, typeof(BurnContext));
        private double currentProgress;
        private bool isActive;

        /// <summary>
        /// Creates the operation for the view model that shows it.
        /// </summary>
        public DiscCopyOperation(MainViewModelBase owner)
        {
            BurnContext = new BurnContext(BurnApi.Model);
            BurnContext.ActionStarted += BurnContext_ActionStarted;
            BurnContext.ActionFinished += BurnContext_ActionFinished;
            burnProgressDescriptor.AddValueChanged(BurnContext, BurnContext_BurnProgressChanged);

            SourceDevicesView = new ListCollectionView(sourceDevices);
            TargetDevicesView = new ListCollectionView(targetDevices);
            TargetDevicesView.CurrentChanged += TargetDevicesView_CurrentChanged;

            CancelCommand = new GenericCommand
            {
                CanExecuteCallback = parameter => IsActive && BurnContext.CurrentAction != null && BurnContext.CurrentAction.CanAbort,
                ExecuteCallback = parameter => BurnContext.CurrentAction.Abort(),
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public BurnContext BurnContext { get; private set; }

        public ICollectionView SourceDevicesView { get; private set; }

        public ICollectionView TargetDevicesView { get; private set; }

        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// True while an action of the copy (reading the source, burning the target) runs.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            private set
            {
                if (isActive != value)
                {
                    isActive = value;
                    ReportPropertyChanged("IsActive");
                }
            }
        }

        /// <summary>
        /// Progress of the running action in percent.
        /// </summary>
        public double CurrentProgress
        {
            get { return currentProgress; }
            private set
            {
                currentProgress = value;
                ReportPropertyChanged("CurrentProgress");
            }
        }

        /// <summary>
        /// Adds the drives: each one may be a source, the recorders may also be targets.
        /// </summary>
        public void AddDevices(IEnumerable<OpticalDevice> devices)
        {
            foreach (OpticalDevice device in devices)
            {
                sourceDevices.Add(device);
                if (device.IsRecorder)
                {
                    targetDevices.Add(device);
                }
            }
        }

        /// <summary>
        /// Called when the view is shown: a list without a chosen drive chooses its first one.
        /// </summary>
        public void OnActivated()
        {
            if (SourceDevicesView.CurrentItem == null)
            {
                SourceDevicesView.MoveCurrentToFirst();
            }

            if (TargetDevicesView.CurrentItem == null)
            {
                TargetDevicesView.MoveCurrentToFirst();
            }
        }

        private void TargetDevicesView_CurrentChanged(object sender, EventArgs e)
        {
            BurnContext.TargetDevice = TargetDevicesView.CurrentItem as OpticalDevice;
        }

        private void BurnContext_ActionStarted(object sender, BurnContext.ActionStartedArgs args)
        {
            CurrentProgress = 0;
            IsActive = true;
        }

        private void BurnContext_ActionFinished(object sender, BurnContext.ActionFinishedArgs args)
        {
            IsActive = false;
        }

        private void BurnContext_BurnProgressChanged(object sender, EventArgs e)
        {
            CurrentProgress = BurnContext.BurnProgress;
        }

        private void ReportPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
            TargetDevicesView.CurrentChanged -= TargetDevicesView_CurrentChanged;
            burnProgressDescriptor.RemoveValueChanged(BurnContext, BurnContext_BurnProgressChanged);
            BurnContext.ActionStarted -= BurnContext_ActionStarted;
            BurnContext.ActionFinished -= BurnContext_ActionFinished;
            BurnContext.Shutdown();
        }
    }
}
