using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;

namespace MITETOR.MetaDataWPF.View.Controls
{
    /// <summary>
    /// This view includes all the properties necessary for a revocable property.
    /// This is not to be used as an inherited class, but only as a control.
    /// </summary>
    public partial class RevocablePropertyControlView
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="RevocablePropertyControlView">RevocablePropertyControlView</see>.
        /// </summary>
        public RevocablePropertyControlView()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Properties

        #endregion

        #region Public Properties

        /// <summary>
        /// Plain property with no change notification, so bindings to it are not refreshed when it
        /// is set.
        /// </summary>
        public Control InnerControl { get; set; }
        
        /// <summary> 
        /// Property that can typecast to the DataContext or
        /// inform it if the element is editable or not.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                // A missing DataContext reads as not editable.
                if (this.DataContext == null ) return false;
                var vm = this.DataContext as IRevocablePropertyViewModel;
                return vm.IsEditable;
            }
            set
            {
                // Setting the flag before a DataContext exists does nothing.
                if (this.DataContext == null) return;
                var vm = this.DataContext as IRevocablePropertyViewModel;
                vm.IsEditable = value;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Pushes this control's rendered width to the view model as a whole number, dropping any fraction;
        /// 120.7 becomes 120.
        /// </summary>
        private void TheRevocablePropertyView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The width is not sent until a DataContext is present.
            if (this.DataContext == null) return;
            var vm = this.DataContext as IRevocablePropertyControlViewModel;
            vm.Width = (int)this.ActualWidth;
        }

        private void TheRevocablePropertyView_Loaded(object sender, RoutedEventArgs e)
        {
            // Sends the width once on load, since no size change may happen after that; the
            // handler ignores both of its arguments, so null is passed.
            TheRevocablePropertyView_SizeChanged(null, null);
        }

        #endregion
    }
}
