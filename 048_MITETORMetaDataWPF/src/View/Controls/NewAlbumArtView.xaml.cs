/*
 * Album art control code-behind whose IsEditable property reads and writes the flag on its
 * DataContext, viewed as IRevocablePropertyViewModel; the mouse-enter handler uses that flag to
 * show or hide the change and revoke buttons.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MITETOR.MetaDataWPF.ViewModel;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;

namespace MITETOR.MetaDataWPF.View.Controls
{
    /// <summary>
    /// New implementation of the album art view.
    /// </summary>
    public partial class NewAlbumArtView
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="NewAlbumArtView">NewAlbumArtView</see>.
        /// </summary>
        public NewAlbumArtView()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Properties
        #endregion

        #region Public Properties

        /// <summary>
        /// Holds no state of its own, so its value follows whatever DataContext is current.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                // With no DataContext, the control reads as not editable, which keeps the buttons
                // hidden.
                if (this.DataContext == null) return false;
                var vm = this.DataContext as IRevocablePropertyViewModel;
                return vm.IsEditable;
            }
            set
            {
                // A write with no DataContext is dropped.
                if (this.DataContext == null) return;
                var vm = this.DataContext as IRevocablePropertyViewModel;
                vm.IsEditable = value;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Visibility is recomputed on each pointer entry, so an IsEditable change shows on the
        /// next entry.
        /// </summary>
        private void MouseEnteredControl(object sender, MouseEventArgs e)
        {
            if (IsEditable)
            {
                btnChange.Visibility = Visibility.Visible;
                btnRevoke.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden, unlike Collapsed, keeps the buttons' layout space reserved.
                btnChange.Visibility = Visibility.Hidden;
                btnRevoke.Visibility = Visibility.Hidden;
            }
        }

        #endregion
    }
}
