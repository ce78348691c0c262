/*
 * A tool window titled from string resources that tracks its open state and exposes its owner
 * through IWindow. It forwards its load and close to an IViewModel data context.
 */
using MITETOR.StringResources;
using MITETOR.Utils.Client.Interface;
using Ellemex.Framework.UXLibrary.Controls;
using System;
using System.Windows;

namespace MITETOR.WebCommunity.Export.View
{
    public partial class UploadWindowView : ToolWindow, IWindow
    {
        public UploadWindowView()
        {
            InitializeComponent();

            Title = Strings.IDS_EXPORT_TITLE;

            // True from construction, before the window is shown; the Closed handler below clears
            // it.
            IsOpen = true;

            Closed += (sender, e) => { IsOpen = false; };
        }

#region IWindow

        /// <summary>
        /// Casts with as both ways: a non-Window value clears the owner, and a non-IWindow owner
        /// reads as null.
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
        /// Calls ViewDidClose only when the DataContext is an IViewModel, so a null or other
        /// context is ignored.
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
