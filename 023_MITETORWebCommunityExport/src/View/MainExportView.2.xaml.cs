/*
 * A fixed-size tool window titled from string resources. It reports its open state, exposes its
 * owner through IWindow, and passes its load and close to the data context when that is an
 * IViewModel.
 */
using MITETOR.StringResources;
using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using Ellemex.Framework.UXLibrary.Controls;
using System;
using System.Windows;

namespace MITETOR.WebCommunity.Export.View
{
    public partial class MainExportView : ToolWindow, IWindow
    {
        public MainExportView()
        {
            // Set before InitializeComponent, so a ResizeMode given in the XAML would override
            // this value.
            ResizeMode = ResizeMode.NoResize;
            InitializeComponent();

            Title = Strings.IDS_EXPORT_TITLE;

            IsOpen = true;

            Closed += (sender, e) => { IsOpen = false; };
        }

        #region IWindow

        /// <summary>
        /// Both directions cast with as: a non-Window value sets a null owner, and an owner that is
        /// not an IWindow reads as null.
        /// </summary>
        public new IWindow Owner
        {
            get
            {
                return base.Owner as IWindow;
            }
            set
            {
                base.Owner = value as Window;
            }
        }

        public bool IsOpen { get; private set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Does nothing when the DataContext is null or not an IViewModel. Otherwise it tells the
        /// view model that the view has loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext == null) return;
            if (DataContext is IViewModel)
            {
                var viewModel = DataContext as IViewModel;
                viewModel.ViewDidLoad();
            }
        }

        /// <summary>
        /// Same guard as Window_Loaded, but it reports closing through ViewDidClose.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {

            if (DataContext == null) return;
            if (DataContext is IViewModel)
            {
                var viewModel = DataContext as IViewModel;
                viewModel.ViewDidClose();
            }
        }
        #endregion
    }
}
