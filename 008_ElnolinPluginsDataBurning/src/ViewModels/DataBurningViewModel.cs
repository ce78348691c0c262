using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.MediaLibrary;
using EvdaZa;
using Elnolin.Plugins.DataBurning.Plugin;
using Elnolin.Plugins.DataBurning.Resources;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Burning;
using Elnolin.Sdk.Dialogs;
using Elnolin.Sdk.ViewModels;
using Microsoft.Win32;

namespace Elnolin.Plugins.DataBurning.ViewModels
{
    /// <summary>
    /// The data burning view: a data compilation of the files the user adds, burned to the chosen
    /// recorder (or the image recorder, into an image file) through a burn context on
    /// <see cref="BurnApi.Model"/>. The result of the last burn is shown as text.
    /// </summary>
    [ExportViewModel(ViewModes.Default)]
    public class DataBurningViewModel : MainViewModelBase
    {
        private string resultText;
        private bool isAbortRequested;

        public DataBurningViewModel()
        {
            BurnContext = new BurnContext(BurnApi.Model);
            BurnContext.UserInteractionEvent += BurnContext_UserInteractionEvent;
            DataCompilation = new DataCompilationViewModel(BurnApi.Model.CompilationFactory.CreateDataCompilation());
            BurnContext.Compilation = DataCompilation.DataCompilation;
            // The recorders and the image recorder; the chosen one is the context's TargetDevice.
            Devices = BurnApi.Engine.OpticalDevicesViewFactory(BurnEngine.DevicesFilterMode.RecordersOnly, true);

            EntryPoint.MainWindowClosing += EntryPoint_MainWindowClosing;
        }

        public BurnContext BurnContext { get; private set; }

        public DataCompilationViewModel DataCompilation { get; private set; }

        public ICollectionView Devices { get; private set; }

        public override string Title
        {
            get { return Strings.IDS_DATABURNINGPLUGIN_TITLE; }
        }

        protected override LibraryAdapter LibraryAdapter
        {
            get { return null; }
        }

        /// <summary>
        /// The outcome of the last burn; null while none has ended.
        /// </summary>
        public string ResultText
        {
            get { return resultText; }
            private set
            {
                resultText = value;
                ReportPropertyChanged("ResultText");
            }
        }

        public ICommand AddContentCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = o => !BurnContext.ActionIsRunning,
                    ExecuteCallback = o => AddContent()
                };
            }
        }

        public ICommand BurnCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = o => !DataCompilation.IsEmpty() && BurnContext.Actions.Burn.CanStart,
                    ExecuteCallback = o => Burn()
                };
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = o => BurnContext.ActionIsRunning && BurnContext.Actions.Burn.CanAbort,
                    ExecuteCallback = o => CancelBurn()
                };
            }
        }

        /// <summary>
        /// Opens the tray of the chosen recorder; the image recorder has none.
        /// </summary>
        public ICommand EjectCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = o => BurnContext.TargetDevice != null && !BurnContext.TargetDevice.IsImageRecorder && !BurnContext.ActionIsRunning,
                    ExecuteCallback = o => BurnContext.TargetDevice.Eject()
                };
            }
        }

        /// <summary>
        /// Burns the compilation to the target device. A start that the burn library refuses ends
        /// at once with an error result, as every burn ends: with the end-of-burning notice.
        /// </summary>
        private void Burn()
        {
            ResultText = null;
            isAbortRequested = false;
            BurnContext.Actions.Burn.StartMultiBurning(1);
        }

        private void AddContent()
        {
            var dialog = new OpenFileDialog { Multiselect = true, Title = Strings.IDS_DATABURNINGPLUGIN_SELECT_FILES };
            if (dialog.ShowDialog() == true)
            {
                DataCompilation.AddFiles(dialog.FileNames);
            }
        }

        private void CancelBurn()
        {
            if (UXMessageBox.Show(Strings.IDS_DATABURNINGPLUGIN_ABORT_WARNING, Strings.IDS_DATABURNINGPLUGIN_CANCEL_BURN_CAPTION, MessageBoxButton.YesNo) == MessageBoxResult.Yes
                && BurnContext.Actions.Burn.CanAbort)
            {
                isAbortRequested = true;
                BurnContext.Actions.Burn.Abort();
            }
        }

        private void BurnContext_UserInteractionEvent(object sender, BurnContext.UserInteractionEventArgs e)
        {
            switch (e.InteractionInput)
            {
                case UserInteractionInputType.SelectImageFile:
                    string imageFile = SelectImageFile();
                    isAbortRequested = imageFile.Length == 0;
                    e.Data = imageFile;
                    break;
                case UserInteractionInputType.EndOfBurning:
                    // The burn action sets its final result after this notice: it is read once the
                    // action has returned.
                    BeginInvoke(EndBurning);
                    break;
            }
        }

        /// <summary>
        /// The image file a burn to the image recorder writes; empty when the user chooses none,
        /// which ends the burn as aborted.
        /// </summary>
        private static string SelectImageFile()
        {
            var dialog = new SaveFileDialog { Filter = "ISO image (*.iso)|*.iso", DefaultExt = ".iso" };
            return dialog.ShowDialog() == true ? dialog.FileName : string.Empty;
        }

        private void EndBurning()
        {
            BurnContext.Actions.Burn.Done();
            BurnError result = BurnContext.LastError.FinalResult;
            if (result == BurnError.NoError)
            {
                ResultText = Strings.IDS_DATABURNINGPLUGIN_BURN_SUCCESSFUL;
            }
            else if (isAbortRequested || result == BurnError.CDWriteRewriteUserAbort)
            {
                ResultText = Strings.IDS_DATABURNINGPLUGIN_BURN_USER_ABORT;
            }
            else if (result == BurnError.DiscNotEmpty || result == BurnError.Medium_Not_Writable)
            {
                ResultText = Strings.IDS_DATABURNINGPLUGIN_DISC_NOT_WRITABLE;
            }
            else
            {
                ResultText = Strings.IDS_DATABURNINGPLUGIN_BURN_NOT_SUCCESSFUL;
            }

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// While a burn runs, the main window stays open.
        /// </summary>
        private void EntryPoint_MainWindowClosing(object sender, CancelEventArgs e)
        {
            if (!e.Cancel && BurnContext.ActionIsRunning)
            {
                UXMessageBox.Show(Strings.IDS_DATABURNINGPLUGIN_LEAVE_MESSAGE, Strings.IDS_DATABURNINGPLUGIN_TITLE, MessageBoxButton.OK);
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EntryPoint.MainWindowClosing -= EntryPoint_MainWindowClosing;
                BurnContext.UserInteractionEvent -= BurnContext_UserInteractionEvent;
                BurnContext.Shutdown();
            }

            base.Dispose(disposing);
        }
    }
}
