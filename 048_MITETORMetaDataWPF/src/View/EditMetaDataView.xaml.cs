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
    /// Interaction logic for EditMetaDataView.xaml
    /// </summary>
    public partial class EditMetaDataView : ToolWindow, IWindow
    {
        /// <summary>
        /// IsOpen becomes false once the window has closed and never turns true again, so each
        /// instance is meant to be shown only once.
        /// </summary>
        public EditMetaDataView()
        {
            this.InitializeComponent();

            this.Title = Strings.IDS_EDITMETADATA_TITLE;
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
        /// Clears up the binding between the View and its ViewModel.
        /// </summary>
        private void ToolWindow_Closed(object sender, EventArgs e)
        {
            // Notifies the view model once and then detaches it, so bindings don't keep the closed
            // window and its view model alive together.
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
