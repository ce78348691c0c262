using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EvdaZa.Extensions;

namespace EvdaZa.Helper
{
    public static class ComboBoxAutoWidth
    {
        public static readonly DependencyProperty ComboBoxProperty =
               DependencyProperty.RegisterAttached(
               "ComboBox", typeof(ComboBox), typeof(ComboBoxAutoWidth),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnComboBoxChanged)));

        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.RegisterAttached(
            "Padding", typeof(Size), typeof(ComboBoxAutoWidth),
            new UIPropertyMetadata(new Size(6, 0)));

        #region Getters and Setters for dependency properties

        public static ComboBox GetComboBox(DependencyObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            return obj.GetValue(ComboBoxProperty) as ComboBox;
        }

        public static void SetComboBox(DependencyObject obj, ComboBox value)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            obj.SetValue(ComboBoxProperty, value);
        }

        public static Size GetPadding(DependencyObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            return (Size)obj.GetValue(PaddingProperty);
        }

        public static void SetPadding(DependencyObject obj, Size value)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            obj.SetValue(PaddingProperty, value);
        }

        #endregion

        /// <summary>
        /// Moving the attached ComboBox to another control unhooks the old one, so only the current
        /// target measures on load.
        /// </summary>
        private static void OnComboBoxChanged(
            DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            var oldComboBox = (ComboBox)args.OldValue;
            if (oldComboBox != null)
                oldComboBox.Loaded -= new RoutedEventHandler(ComboBox_Loaded);

            var newComboBox = (ComboBox)args.NewValue;
            if (newComboBox != null)
                newComboBox.Loaded += new RoutedEventHandler(ComboBox_Loaded);
        }

        /// <summary>
        /// This method forces all ComboBoxItem to perform a Measure pass in order to compute the max size of all items
        /// </summary>
        /// <param name="sender">Must be a ComboBox</param>
        /// <param name="e"></param>
        private static void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            // OriginalSource is used rather than sender, so a Loaded event bubbling from a nested
            // element is ignored.
            var comboBox = e.OriginalSource as ComboBox;

            // Abort when sender is not a ComboBox
            if (comboBox == null)
                return;

            // Search ItemsPresenter for target panel
            var itemsPresenter = comboBox.TryFindAncestor<Panel>();

            // Abort if panel is not found
            if (itemsPresenter == null)
                return;

            // Internally used to compute max item size
            var maxItemWidth = 0d;
            // Both maxima start at zero, so an empty list sets MinHeight and MinWidth to just the
            // padding.
            var maxItemHeight = 0d;

            // Use ItemContainerGenerator to get *all* items, not only visible ones
            IItemContainerGenerator containerGenerator = comboBox.ItemContainerGenerator;

            // We are about to iterate GeneratorPositions
            var firstItemContainerPosition = containerGenerator.GeneratorPositionFromIndex(0);

            // Start of the block where we can use ItemContainerGenerator property
            using (containerGenerator.StartAt(
                     firstItemContainerPosition, GeneratorDirection.Forward, true))
            {
                // Measuring with unbounded size gives each item its natural width without being
                // clipped by the combo box.
                var infinity = new Size(Double.MaxValue, Double.MaxValue);

                for (var i = 0; i < comboBox.Items.Count; i++)
                {
                    // GenerateNext() returns object, so this should be a ComboBoxItem
                    var container = containerGenerator.GenerateNext() as FrameworkElement;

                    if (container != null)
                    {
                        // The container is hidden and added only briefly to a live panel so it
                        // gets a template and style before measuring, without being seen.
                        container.Visibility = Visibility.Hidden;
                        itemsPresenter.Children.Add(container);
                        
                        // This will call ComboBoxItem.Measure()
                        // it makes sure ComboBoxItem.DesiredSize.Width is valid
                        containerGenerator.PrepareItemContainer(container);
                        container.Measure(infinity);

                        maxItemWidth = Math.Max(maxItemWidth, container.DesiredSize.Width);
                        maxItemHeight = Math.Max(maxItemHeight, container.DesiredSize.Height);
                        
                        // Removed again right after measuring so the panel is left as it was.
                        itemsPresenter.Children.Remove(container);
                    }
                }
            }

            // This tells containerGenerator that it's allowed to discard container memory
            containerGenerator.RemoveAll();

            // Update ComboBox geometry
            var padding = GetPadding(comboBox);

            comboBox.MinHeight = maxItemHeight + padding.Height;

            // The max item height is added to the width as room for the drop-down button, e.g.
            // items 120 wide and 20 high with padding 6 give MinWidth 146.
            comboBox.MinWidth = maxItemWidth + maxItemHeight + padding.Width;

            // Event is no longer required
            comboBox.Loaded -= new RoutedEventHandler(ComboBox_Loaded);
        }
    }
}
