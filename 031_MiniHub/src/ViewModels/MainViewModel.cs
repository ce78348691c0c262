/*
 * Tracks which browsing view is active and exposes the main window's command surface. Setting
 * ViewMode (through TrySelectView) runs ViewMode_Changed, which looks up a view model by that name
 * in Locator.Instance.ViewModels, deactivates the old one, activates the new one and raises
 * ViewModeChanged. The constructor's binding then derives CurrentContentViewModel from the new
 * CurrentViewModel's ContentViewModel. AddCommand and AddSelection pass the selected library
 * items' file paths and keys to Communicator.Instance. Many other members are inert: they return
 * NullCommand.Default, fixed false or zero values, or throw NotSupportedException.
 */
#region Using Directives


using Ellemex.Framework.Wpf;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using EvdaZa;
using EvdaZa.Extensions;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.Extensions;
using MiniHub.Helper;
using MiniHub.Properties;
using Ellemex.MediaLibrary;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;
using Elnolin.Helper;


#endregion


namespace MiniHub.ViewModels
{
    /// <summary>
    /// The contract name here matches ContractName. The class is also exported as itself, which
    /// lets MusicStackView resolve it with GetExportedValue&lt;MainViewModel&gt;.
    /// </summary>
    [ExportViewModel("MiniHub.MainViewModel")]
    [Export, Export(typeof(IMainViewModel))]
    public class MainViewModel : ViewModelBase, IMainViewModel
    {
        #region Constants and Variables
        public const string ContractName = "MiniHub.MainViewModel";

        public static readonly DependencyProperty IsZoomingProperty =
            DependencyProperty.Register("IsZooming", typeof(Boolean), typeof(MainViewModel), new UIPropertyMetadata(false));

        /// <summary>
        /// No default value is given, so ViewMode starts as null. ViewMode_Changed runs only when
        /// the value actually changes, so setting the current mode again does not re-run
        /// activation.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty =
            DependencyProperty.Register("ViewMode", typeof (string), typeof (MainViewModel),
                                        new UIPropertyMetadata(ViewMode_Changed));

        public static readonly DependencyProperty SearchModeProperty =
            DependencyProperty.Register("SearchMode", typeof(string), typeof(MainViewModel));

        public static readonly DependencyProperty CurrentViewModelProperty =
            DependencyProperty.Register("CurrentViewModel", typeof(MainViewModelBase), typeof(MainViewModel));

        /// <summary>
        /// Filled by the binding set in the constructor rather than by direct assignment.
        /// </summary>
        public static readonly DependencyProperty CurrentContentViewModelProperty =
            DependencyProperty.Register("CurrentContentViewModel", typeof(MainViewModelBase), typeof(MainViewModel));

        public static readonly DependencyProperty CurrentSearchViewModelProperty =
            DependencyProperty.Register("CurrentSearchViewModel", typeof(MainViewModelBase), typeof(MainViewModel));

        public event EventHandler ViewModeChanged;
        public event EventHandler<EventArgs> AutoThumbnailSizeChanged;
        /// <summary>
        /// Starts at Size128. Only the private setter changes it, and it raises
        /// AutoThumbnailSizeChanged.
        /// </summary>
        private ThumbnailSize autoThumbnailSize = ThumbnailSize.Size128;

        #endregion
        #region Constructor
        public MainViewModel()
        {
            
            // Set binding here
            BindingOperations.SetBinding(
                 this, CurrentContentViewModelProperty, new Binding("CurrentViewModel.ContentViewModel") { Source = this });

            FolderDeletionHelper.SetApplicationName(EllemexApplication.Current.Name);
        }
        #endregion
        #region ICommands

        public ICommand GoToAppStoreCommand
        {
            get
            {
                // A new command is built on every read. CanExecute always returns false, so a
                // bound control stays disabled. Trace.Fail only fires if something invokes Execute
                // directly.
                return new GenericCommand
                {
                    CanExecuteCallback = parameter => false,
                    ExecuteCallback = parameter => Trace.Fail("AppStore not supported in MiniHub.")
                };
            }
        }
        #endregion
        #region Thumbnail Size
        public ThumbnailSize AutoThumbnailSize
        {
            get
            {
                return autoThumbnailSize;
            }

            private set
            {
                // Comparing first means listeners hear only real changes. Assigning the same size
                // twice raises the event once at most.
                if (autoThumbnailSize != value)
                {
                    autoThumbnailSize = value;
                    if (this.AutoThumbnailSizeChanged != null)
                    {
                        this.AutoThumbnailSizeChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
        public bool IsZooming
        {
            get { return (Boolean)GetValue(IsZoomingProperty); }
            set { SetValue(IsZoomingProperty, value); }
        }


        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Used in binding")]
        public int MinThumbnailSize { get { return 75; } }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Used in binding")]
        public int MaxThumbnailSize { get { return 225; } }
        #endregion

        public bool IsVideoBrowsingAndPlaybackSupported
        {
            get
            {
                return false;
            }
        }

        public string ViewMode
        {
            get { return (string)GetValue(ViewModeProperty); }
            private set { SetValue(ViewModeProperty, value); }
        }

        /// <summary>
        /// Handles ViewMode changes. Setting ViewMode to "X" looks up
        /// Locator.Instance.ViewModels["X"] and calls Deactivate on the previous CurrentViewModel.
        /// It then stores the new view model, calls Activate("X") on it and raises ViewModeChanged.
        /// A null mode only clears CurrentViewModel: the previous view model is not deactivated and
        /// no event is raised.
        /// </summary>
        private static void ViewMode_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var model = d as MainViewModel;
            if (e.NewValue == null)
            {
                model.CurrentViewModel = null;
                return;
            }

            var viewMode = e.NewValue.ToString();
            var previousViewModel = model.CurrentViewModel;
            // The same mode string serves both as the locator key and as the argument passed to
            // Activate.
            var viewModel = (MainViewModelBase)Locator.Instance.ViewModels[viewMode];
            if (previousViewModel != null)
                previousViewModel.Deactivate();
            
            model.CurrentViewModel = viewModel;
            if (viewModel != null)
                viewModel.Activate(viewMode);

            if (model.ViewModeChanged != null)
                model.ViewModeChanged(model, EventArgs.Empty);
        }

        public string SearchMode
        {
            get { return (string)GetValue(SearchModeProperty); }
            private set { SetValue(SearchModeProperty, value); }
        }

        public static ArgumentProcessor SupportedViews
        {
            get { return ArgumentProcessor.Instance;  }
        }

        /// <summary>
        /// Always reports success and does no validation. Activation happens synchronously inside
        /// the ViewMode setter through the property callback.
        /// </summary>
        public bool TrySelectView(string viewMode)
        {
            ViewMode = viewMode;
            return true;    // return false to prevent change
        }
        
        public bool TrySelectOverview(string viewMode)
        {
            if (TrySelectView(viewMode))
            {
                // This reads the content view model that the constructor's binding derived from
                // the newly selected CurrentViewModel. When it implements IStackDetailView, the
                // stack is sent back from its detail page to the overview.
                var detailView = CurrentContentViewModel as IStackDetailView;
                if (detailView != null)
                {
                    detailView.GoToOverview();
                }

                return true;
            }

            return false;
        }

        public bool TrySelectView(string viewMode, object itemContext)
        {
            // The mode is set first so that ItemContext lands on the newly activated view model.
            // PhotoVideoAlbumView watches ItemContext changes to pick its thumbnail-size setting.
            ViewMode = viewMode;
            if (CurrentViewModel != null)
                CurrentViewModel.ItemContext = itemContext;
            return true;
        }
        

        #region ICommands

        public ICommand OpenOptionsDialogCommand
        {
            get { return NullCommand.Default; }
        }

        /// <summary>
        /// Calling any of these option and folder entry points throws NotSupportedException.
        /// </summary>
        public void OpenOptionDialog()
        {
            throw new NotSupportedException();
        }

        public void OpenAddFolderToLibrary()
        {
            throw new NotSupportedException();
        }

        public void OpenOptionDialog(Type tab)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region Views
        public MainViewModelBase CurrentViewModel
        {
            get
            {
                return (MainViewModelBase)GetValue(CurrentViewModelProperty);
            }
            set
            {
                SetValue(CurrentViewModelProperty, value);
            }
        }

        public MainViewModelBase CurrentContentViewModel
        {
            get
            {
                return (MainViewModelBase)GetValue(CurrentContentViewModelProperty);
            }
            // A direct SetValue replaces the one-way binding created in the constructor. After
            // that, the property no longer follows CurrentViewModel.
            set
            {
                SetValue(CurrentContentViewModelProperty, value);
            }
        }

        public MainViewModelBase CurrentSearchViewModel
        {
            get
            {
                return (MainViewModelBase)GetValue(CurrentSearchViewModelProperty);
            }
            set
            {
                SetValue(CurrentSearchViewModelProperty, value);
            }
        }

        #endregion

        #region ICommands

        public bool IsInFullScreenPlayback
        {
            get { return false; }
        }

        public ICommand CreateSlideshowCommand
        {
            get { return NullCommand.Default; }
        }

        public ICommand PublishCommand
        {
            get { return NullCommand.Default; }
        }

        public ICommand UploadCommand
        {
            get { return NullCommand.Default; }
        }

        public ICommand CreateVirtualAlbumCommand
        {
            get { return NullCommand.Default; }
        }

        public ICommand EditImageCommand
        {
            get { return NullCommand.Default; }
        }

        public ICommand ChangeDateAndTimeCommand
        {
            get { return NullCommand.Default; }
        }

        public ICommand OpenFileDialogCommand
        {
            get { return NullCommand.Default; }
        }

        public ICommand AddCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = a =>
                    {
                        var provider = CurrentViewModel as ISelectedItemsProvider;
                        if (provider != null && Communicator.Instance.OutputWriter != null)
                        {
                            if (ArgumentProcessor.Instance.SingleSelection && !provider.CanSingleSelect)
                            {
                                return false;
                            }

                            var items = provider.SelectedItems.OfType<IMediaItem>();
                            return !items.IsNullOrEmpty();
                        }

                        return false;
                    },
                    ExecuteCallback = a => this.AddSelection()
                };
            }
        }

        /// <summary>
        /// Sends the selection to Communicator as two parallel lists, first file paths and then
        /// file keys. Only LibraryItemViewModel items are included, which is narrower than the
        /// IMediaItem check in CanExecute. MusicStackView calls this directly on double-click,
        /// bypassing CanExecute and its OutputWriter and single-selection checks.
        /// </summary>
        internal void AddSelection()
        {
            var provider = CurrentViewModel as ISelectedItemsProvider;
            if (provider != null && !provider.SelectedItems.IsNullOrEmpty())
            {
                // This query is lazy, so each of the two calls below enumerates the selection
                // separately.
                var items = provider.SelectedItems.OfType<LibraryItemViewModel>();

                Communicator.Instance.AddFilesCommand(
                    items.Select(item => item.FilePath())
                    );

                Communicator.Instance.AddKeysCommand(
                    items.Select(item => item.FileKey.ToString(CultureInfo.InvariantCulture))
                    );
            }
        }

        public bool HasStartPage
        {
            get { return false; }
        }

        public bool TrySelectDefaultBrowsingMode()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning 0 and ignoring Drop means this view model accepts no drag-and-drop content.
        /// </summary>
        public int CanDrop(DragEventArgs e, int insertionIndex)
        {
            return 0;
        }

        public void Drop(DragEventArgs e, int insertionIndex, object targetItem)
        {}

        public void RegisterNonDropTargetViewMode(string viewMode)
        {
        }
        #endregion
    }

}
