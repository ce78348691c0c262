/*
 * Code-behind for a start-page task tile. It activates the DataContext's view model while the tile
 * is loaded and deactivates it on unload. A double click on the thumbnail, or the command,
 * navigates to face browsing inside the image and video library. The view models for this are
 * fetched from the composition container on each use.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;
using EvdaZa;
using Elnolin.Plugins.FaceRecognition.ViewModels;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.FaceRecognition.Controls
{
    /// <summary>
    /// Interaction logic for FacesStartPageTaskControl.xaml
    /// </summary>
    public partial class FacesStartPageTaskControl
    {
        public MainViewModelBase ViewModel { get { return DataContext as MainViewModelBase; } }
        public FacesStartPageTaskControl()
        {
            this.InitializeComponent();
            Loaded += self_Loaded;
            Unloaded += self_Unloaded;
        }

        /// <summary>
        /// The thumbnail handler is attached here and detached on unload, so repeated load and
        /// unload cycles never stack subscriptions.
        /// </summary>
        void self_Loaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.Activate(string.Empty);

            }
            thumbnail.PreviewMouseLeftButtonDown += thumbnail_PreviewMouseLeftButtonDown;
        }

        void self_Unloaded(object sender, RoutedEventArgs e)
        {
            thumbnail.PreviewMouseLeftButtonDown -= thumbnail_PreviewMouseLeftButtonDown;

            if (ViewModel != null)
            {
                ViewModel.Deactivate();
            }
        }

        /// <summary>
        /// GetDoubleClickTime returns the system double-click interval in milliseconds; it is read
        /// once, when the type is initialized.
        /// </summary>
        private static readonly TimeSpan doubleClickTime = TimeSpan.FromMilliseconds(GetDoubleClickTime());

        [DllImport("user32.dll")]
        internal static extern Int32 GetDoubleClickTime();
        /// <summary>
        /// MinValue means the very first click can never count as the second half of a double
        /// click.
        /// </summary>
        private DateTime lastClickTime = DateTime.MinValue;


        void thumbnail_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DateTime now = DateTime.Now;
            FacesStartPageTaskViewModel vm = CompositionHelper.Default.Container.GetExportedValue<FacesStartPageTaskViewModel>();
            // A click is a double click when it lands within the system interval after the
            // previous click; with 500 ms, clicks at 0 and 400 ms navigate, but clicks at 0 and
            // 600 ms do not. lastClickTime is updated on every click, so a third quick click also
            // qualifies.
            if (lastClickTime + doubleClickTime >= now && vm != null && vm.CurrentPerson != null)
            {
                FacesBrowsingViewModel browsingModel = CompositionHelper.Default.Container.GetExportedValue<FacesBrowsingViewModel>();

                if (browsingModel != null)
                {
                    // A person with a null or empty name is passed as the bitwise complement of
                    // its key; a named person's key is passed unchanged.
                    if( string.IsNullOrEmpty( vm.CurrentPerson.PersonName))
                    {
                        browsingModel.FaceThumbnailPersonKey = ~vm.CurrentPerson.PersonKey;
                    }
                    else
                    {
                        browsingModel.FaceThumbnailPersonKey = vm.CurrentPerson.PersonKey;
                    }

                    IMainViewModel mainViewModel = CompositionHelper.Default.Container.GetExportedValue<IMainViewModel>();

                    // The content mode and item context are set only when switching to the library
                    // overview succeeds.
                    if (mainViewModel.TrySelectOverview("MainViewMode.ImageVideoLibrary"))
                    {
                        mainViewModel.CurrentViewModel.ContentViewMode = "MainViewMode.FaceBrowsing";
                        mainViewModel.CurrentContentViewModel.ItemContext = FaceItemViewMode.FaceMainBrowsing;
                    }
                }
            }

            lastClickTime = now;
        }

        public ICommand SwitchToFacesViewCommand
        {
            get
            {
                // A new command is built on every get; it does the same navigation as a thumbnail
                // double click but leaves FaceThumbnailPersonKey untouched.
                return new GenericCommand { ExecuteCallback = e =>
                {
                    IMainViewModel mainViewModel = CompositionHelper.Default.Container.GetExportedValue<IMainViewModel>();

                    if (mainViewModel.TrySelectOverview("MainViewMode.ImageVideoLibrary"))
                    {
                        mainViewModel.CurrentViewModel.ContentViewMode = "MainViewMode.FaceBrowsing";
                        mainViewModel.CurrentContentViewModel.ItemContext = FaceItemViewMode.FaceMainBrowsing;
                    }
                }};
            }
        }

    }
}
