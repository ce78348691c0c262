/*
 * Once loaded, binds this combo box's selected value, enabled state and item list to the
 * DataContext of the nearest enclosing RevocablePropertyControlView. It also adopts any implicit
 * ComboBox style found when it is constructed.
 */
namespace MITETOR.MetaDataWPF.View.Controls.PropertyControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Logic for the <see cref="ComboBoxPropertyControl"/> control.
    /// </summary>
    public class ComboBoxPropertyControl : ComboBox
    {
        /// <summary>
        /// Constructor which prepares the bindings.
        /// </summary>
        public ComboBoxPropertyControl()
        {
            // Each Loaded event calls SetBinding again, which replaces the earlier bindings rather
            // than stacking them.
            Loaded += PrepareBindings;

            // An implicit style keyed by ComboBox does not apply to a derived type by itself, so
            // it is looked up and assigned here; when none is found, the theme default stays.
            var style = TryFindResource(typeof(ComboBox));

            if (style != null && style is Style)
            {
                Style = style as Style;
            }
        }

        /// <summary>
        /// Prepares the bindings between the view and ViewModel.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        private void PrepareBindings(object sender, RoutedEventArgs e)
        {
            // Ancestor level 1 means the nearest RevocablePropertyControlView up the tree, not
            // this control's own DataContext.
            var valueBinding = new Binding("DataContext.Value");
            valueBinding.RelativeSource = new RelativeSource(
                RelativeSourceMode.FindAncestor,
                typeof(RevocablePropertyControlView),
                1);
            valueBinding.Mode = BindingMode.TwoWay;
            this.SetBinding(ComboBox.SelectedValueProperty, valueBinding);

            var editableBinding = new Binding("DataContext.IsEnabled");
            editableBinding.RelativeSource = new RelativeSource(
                RelativeSourceMode.FindAncestor,
                typeof(RevocablePropertyControlView),
                1);
            editableBinding.Mode = BindingMode.TwoWay;
            this.SetBinding(ComboBox.IsEnabledProperty, editableBinding);

            // PossibleValues holds the list the view model factory filled for the property's value
            // type, such as the sorted genre names.
            var itemsSourceBinding = new Binding("DataContext.PossibleValues");
            itemsSourceBinding.RelativeSource = new RelativeSource(
                RelativeSourceMode.FindAncestor,
                typeof(RevocablePropertyControlView),
                1);
            itemsSourceBinding.Mode = BindingMode.TwoWay;
            this.SetBinding(ComboBox.ItemsSourceProperty, itemsSourceBinding);
        }
    }
}
