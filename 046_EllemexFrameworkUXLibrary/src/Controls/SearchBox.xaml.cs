/*
 * A user control that exposes a Text dependency property and an attached DefaultText property for
 * binding, and empties its inner SearchTextBox when Escape is pressed or when ClearSearchText is
 * raised as a routed-event handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ellemex.Framework.UXLibrary.Controls
{
    /// <summary>
    /// Interaction logic for SearchBox.xaml
    /// </summary>
    public partial class SearchBox : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is null, no change callback runs, and
        /// bindings to Text are one-way unless a mode is given.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(SearchBox));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Attached and typed object, so any content can be set on any DependencyObject, not only
        /// on a SearchBox, and it defaults to null.
        /// </summary>
        public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.RegisterAttached(
            "DefaultText",
            typeof(object),
            typeof(SearchBox));
        public static object GetDefaultText(DependencyObject obj)
        {
            return obj.GetValue(DefaultTextProperty);
        }
        public static void SetDefaultText(DependencyObject obj, object value)
        {
            obj.SetValue(DefaultTextProperty, value);
        }

        public SearchBox()
        {
            InitializeComponent();
        }

        private void SearchBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Other keys do nothing, and the event is not marked handled, so it keeps routing.
            if (e.Key == Key.Escape)
                ClearSearchText(sender, e);
        }

        private void ClearSearchText(object sender, RoutedEventArgs e)
        {
            // Sets the inner box to an empty string, not null.
            SearchTextBox.Text = String.Empty;
        }
    }
}
