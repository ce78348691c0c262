// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// DiscCopyOperation: the state of a disc copy on the burn model (BurnApi.Model). It keeps the
// drives a copy may read from (every drive added) and write to (the recorders among them) as two
// collection views, whose current items are the chosen source and target; the target becomes the
// BurnContext's TargetDevice. StartCommand copies the source's disc to the target: it creates the
// burn model's copy compilation on the source drive (copying within one drive goes over a
// temporary image file) and starts the context's burn; LastResult is the result of the copy that
// ended last, as the burn engine gave it. While an action of that context runs,
// IsActive is true and CurrentProgress follows the context's burn progress; CancelCommand aborts
// the running action when it can be aborted. The stand-in has no abort warning of its own, so
// every cancel is carried out as with "SkipWarningOnCancel".

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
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
        private BurnError? lastResult;

        /// <summary>
        /// Creates the operation for the view model that shows it.
        /// </summary>
        public DiscCopyOperation(MainViewModelBase owner)
        {
            BurnContext = new BurnContext(BurnApi.Model);
            BurnContext.ActionStarted += BurnContext_ActionStarted;
            BurnContext.ActionFinished += BurnContext_ActionFinished;
            BurnContext.UserInteractionEvent += BurnContext_UserInteractionEvent;
            burnProgressDescriptor.AddValueChanged(BurnContext, BurnContext_BurnProgressChanged);

            SourceDevicesView = new ListCollectionView(sourceDevices);
            TargetDevicesView = new ListCollectionView(targetDevices);
            TargetDevicesView.CurrentChanged += TargetDevicesView_CurrentChanged;

            CancelCommand = new GenericCommand
            {
                CanExecuteCallback = parameter => IsActive && BurnContext.CurrentAction != null && BurnContext.CurrentAction.CanAbort,
                ExecuteCallback = parameter => BurnContext.CurrentAction.Abort(),
            };

            StartCommand = new GenericCommand
            {
                CanExecuteCallback = parameter => !IsActive && SourceDevicesView.CurrentItem != null && BurnContext.TargetDevice != null,
                ExecuteCallback = parameter => StartCopy(),
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public BurnContext BurnContext { get; private set; }

        public ICollectionView SourceDevicesView { get; private set; }

        public ICollectionView TargetDevicesView { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand StartCommand { get; private set; }

        /// <summary>
        /// The result of the copy that ended last; null while none has ended.
        /// </summary>
        public BurnError? LastResult
        {
            get { return lastResult; }
            private set
            {
                lastResult = value;
                ReportPropertyChanged("LastResult");
            }
        }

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

        private void StartCopy()
        {
            LastResult = null;
            var sourceDrive = (OpticalDevice)SourceDevicesView.CurrentItem;
            var compilation = (ICopyCompilation)BurnApi.Model.CompilationFactory.CreateCopyCompilation();
            compilation.SourceDrive = sourceDrive;
            if (sourceDrive == BurnContext.TargetDevice)
            {
                compilation.CopyOverImageFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".iso");
            }

            BurnContext.Compilation = compilation;
            BurnContext.Actions.Burn.StartMultiBurning(1);
        }

        /// <summary>
        /// Every copy ends with the end-of-burning notice; the burn action sets its final result
        /// after it, so the result is read once the action has returned.
        /// </summary>
        private void BurnContext_UserInteractionEvent(object sender, BurnContext.UserInteractionEventArgs e)
        {
            if (e.InteractionInput == UserInteractionInputType.EndOfBurning)
            {
                BurnContext.Dispatcher.BeginInvoke(new Action(() =>
                {
                    BurnContext.Actions.Burn.Done();
                    LastResult = BurnContext.LastError.FinalResult;
                }));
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
            BurnContext.UserInteractionEvent -= BurnContext_UserInteractionEvent;
            BurnContext.Shutdown();
        }
    }
}
