using System;
using System.Windows;
using System.Windows.Controls;

using Ellemex.Framework.UXLibrary.Controls;

using MITETOR.Utils.Client;
using MITETOR.Utils.Client.Interface;

using MITETOR.StringResources;

namespace MITETOR.MetaDataWPF.View
{
    /// <summary>
    /// Interaction logic for GetMetaDataView.xaml
    /// </summary>
    public partial class GetMetaDataView : ToolWindow, IWindow
    {
        /// <summary>
        /// IsOpen becomes false once the window has closed, so the flag reports whether this
        /// instance is still showing.
        /// </summary>
        public GetMetaDataView()
        {
            this.InitializeComponent();

            this.Title = Strings.IDS_GETMETADATA_TITLE;
            this.IsOpen = true;
            this.Closed += delegate { this.IsOpen = false; };
        }

        /// <summary>
        /// IEllemexWindow interface method for testing state.
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Necessary for EditManager Rip part.
        /// </summary>
        public new IWindow Owner
        {
            // Returns null when the owner window does not implement IWindow; setting an IWindow
            // that is not a Window clears the owner.
            get { return base.Owner as IWindow; }
            set { base.Owner = value as Window; }
        }

        /// <summary>
        /// Notifies the ViewModel that the View has been loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The DataContext has to be set before the window loads, or the view model never
            // receives ViewDidLoad.
            if (this.DataContext == null) return;

            if (this.DataContext is IViewModel)
            {
                IViewModel vm = this.DataContext as IViewModel;
                vm.ViewDidLoad();
            }
        }

        /// <summary>
        /// Clears up the binding between the View and its ViewModel.
        /// </summary>
        private void ToolWindow_Closed(object sender, EventArgs e)
        {
            // ViewDidClose is raised before the DataContext is cleared, so the view model can
            // still read its bound state while it handles the close.
            if (this.DataContext == null) return;

            if (this.DataContext is IViewModel)
            {
                IViewModel vm = this.DataContext as IViewModel;
                vm.ViewDidClose();
            }

            this.DataContext = null;
        }
    }
}
