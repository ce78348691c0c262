/*
 * Code-behind for a loading indicator. It registers IsVisible, ShowInstantly and Text as
 * dependency properties and loads the XAML, leaving any use of these properties to whatever binds
 * to them.
 */
using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.Resources;
using System.Diagnostics.CodeAnalysis;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for LoadingIndicator.xaml
    /// </summary>
    public partial class LoadingIndicator : UserControl
    {
        /// <summary>
        /// Defaults to false. This is a separate property from the inherited UIElement.IsVisible,
        /// and this wrapper hides it when the control is accessed as a LoadingIndicator.
        /// </summary>
        private static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(LoadingIndicator), new UIPropertyMetadata(false, IsVisible_Changed));
        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        private static void IsVisible_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty ShowInstantlyProperty = DependencyProperty.Register("ShowInstantly", typeof(bool), typeof(LoadingIndicator), new UIPropertyMetadata(false));
        public bool ShowInstantly
        {
            get { return (bool)GetValue(ShowInstantlyProperty); }
            set { SetValue(ShowInstantlyProperty, value); }
        }

        /// <summary>
        /// StringLoader is called once, when the property is registered during type initialization.
        /// That text then stays the default for every instance that does not set Text.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(LoadingIndicator), new UIPropertyMetadata(StringLoader.LoadString("idsLoading")));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public LoadingIndicator()
        {
            InitializeComponent();
        }
    }
}
