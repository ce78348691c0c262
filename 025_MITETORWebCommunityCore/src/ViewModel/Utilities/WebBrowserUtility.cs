using System;
using System.Windows;
using System.Windows.Controls;

namespace MITETOR.WebCommunity.Core.ViewModel.Utilities
{
    /// <summary>
    /// Attached property to bind the source of a WebBrowser.
    /// </summary>
    public static class WebBrowserUtility
    {
        /// <summary>
        /// BindableSource Dependency Property
        /// </summary>
        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(string), typeof(WebBrowserUtility), new UIPropertyMetadata(null, BindableSourcePropertyChanged));

        /// <summary>
        /// Gets the BindableSource property.
        /// </summary>
        public static string GetBindableSource(DependencyObject obj)
        {
            return (string)obj.GetValue(BindableSourceProperty);
        }

        /// <summary>
        /// Sets the BindableSource property.
        /// </summary>
        public static void SetBindableSource(DependencyObject obj, string value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        /// <summary>
        /// Handles changes to the BindableSource property.
        /// </summary>
        public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The property can be attached to any element; on anything but a WebBrowser it is
            // stored and ignored.
            WebBrowser webBrowser = o as WebBrowser;

            if (webBrowser != null)
            {
                string uri = e.NewValue as string;

                // new Uri(string) needs an absolute address. A relative string throws
                // UriFormatException, while null or empty is passed on to Source as null.
                webBrowser.Source = !string.IsNullOrEmpty(uri) ? new Uri(uri) : null;
            }
        }
    }
}
