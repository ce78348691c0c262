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
    /// Interaction logic for MultiMatchView.xaml
    /// </summary>
    public partial class MultiMatchView : ToolWindow, IWindow
    {
        /// <summary>
        /// IsOpen becomes false once the window has closed, so the flag reports whether this
        /// instance is still showing.
        /// </summary>
        public MultiMatchView()
        {
            this.InitializeComponent();

            this.Title = Strings.IDS_MULTIMATCH_TITLE;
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
            // Notifies the view model once and then detaches it; a DataContext that is not an
            // IViewModel is detached without any notification.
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
