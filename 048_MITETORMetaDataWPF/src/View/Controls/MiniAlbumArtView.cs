using System.Windows.Input;

namespace MITETOR.MetaDataWPF.View.Controls
{
    using MITETOR.MetaDataWPF.ViewModel.Interfaces;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MiniAlbumArtView.xaml
    /// </summary>
    public partial class MiniAlbumArtView : UserControl
    {
        /// <summary>
        /// Creates the control.
        /// </summary>
        public MiniAlbumArtView()
        {
            InitializeComponent();
            // In the constructor DataContext is normally still unset, so this assignment returns
            // early and the view model's own IsEditable stays as it was.
            IsEditable = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsEditable
        {
            get
            {
                // With no DataContext the control reports itself as not editable, which keeps the
                // change button hidden.
                if (null == this.DataContext)
                {
                    return false;
                }

                // A DataContext that is not an IRevocablePropertyViewModel makes the as cast yield
                // null, and the next line then throws.
                var viewModel = this.DataContext as IRevocablePropertyViewModel;
                return viewModel.IsEditable;
            }
            set
            {
                if (null == this.DataContext)
                {
                    return;
                }

                var viewModel = this.DataContext as IRevocablePropertyViewModel;
                viewModel.IsEditable = value;
            }
        }

        /// <summary>
        /// Handles the mouse enter event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void MouseEnteredControl(object sender, MouseEventArgs e)
        {
            // Visibility is decided on every mouse enter, so a change to the view model's
            // editability takes effect the next time the pointer enters.
            if (IsEditable)
            {
                this.btnChange.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Hidden rather than Collapsed keeps the button's layout space, so the thumbnail
                // does not shift.
                this.btnChange.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
