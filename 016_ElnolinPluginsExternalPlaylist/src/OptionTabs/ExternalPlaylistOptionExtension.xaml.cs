/*
 * Hosts the plugin's visibility option for external playlists in the library options tab, kept in
 * a nullable dependency property. The value is read from CommonSettings on construction and on
 * Revert, and written back and saved on Apply. Every change is pushed to
 * LibraryOptionsViewModelBase. While the control is loaded it also follows that class's static
 * change event, so both places keep the same value.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Properties;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.ExternalPlaylist.OptionTabs
{
    /// <summary>
    /// Interaction logic for ExternalPlaylistOptionExtension.xaml
    /// </summary>
    [ExportOptionTabExtension("LibraryOptionTab", 5000)]
    public partial class ExternalPlaylistOptionExtension : IOptionsDialog
    {
        /// <summary>
        /// The default is null, so the constructor's first assignment of a bool always counts as a
        /// change and runs the callback.
        /// </summary>
        public static readonly DependencyProperty AreExternalPlaylistsVisibleProperty = DependencyProperty.Register(
            "AreExternalPlaylistsVisible",
            typeof(bool?),
            typeof(ExternalPlaylistOptionExtension),
            new PropertyMetadata(null, AreExternalPlaylistsVisible_Changed));

        public ExternalPlaylistOptionExtension()
        {
            this.InitializeComponent();

            this.AreExternalPlaylistsVisible = CommonSettings.Instance.AreExternalPlaylistsVisible;
            // The static event is joined on Loaded and left on Unloaded. A static event keeps a
            // reference to its handler's target, so leaving it lets an unloaded control be
            // collected.
            this.Loaded += this.ExternalPlaylistOptionExtension_Loaded;
            this.Unloaded += this.ExternalPlaylistOptionExtension_Unloaded;
        }

        public bool? AreExternalPlaylistsVisible
        {
            get { return (bool?)this.GetValue(AreExternalPlaylistsVisibleProperty); }
            set { this.SetValue(AreExternalPlaylistsVisibleProperty, value); }
        }

        private void ExternalPlaylistOptionExtension_Loaded(object obj, RoutedEventArgs e)
        {
            LibraryOptionsViewModelBase.AreExternalPlaylistsVisibleChanged += this.LibraryOptionsViewModelBase_AreExternalPlaylistsVisibleChanged;
        }

        private void ExternalPlaylistOptionExtension_Unloaded(object sender, RoutedEventArgs e)
        {
            LibraryOptionsViewModelBase.AreExternalPlaylistsVisibleChanged -= this.LibraryOptionsViewModelBase_AreExternalPlaylistsVisibleChanged;
        }

        private void LibraryOptionsViewModelBase_AreExternalPlaylistsVisibleChanged(object sender, ExternalPlaylistsVisibleChangedEventArgs e)
        {
            // WPF runs the change callback only when the value really differs, so echoing back the
            // same value does not notify the view model again.
            this.AreExternalPlaylistsVisible = e.Value;
        }

        private static void AreExternalPlaylistsVisible_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // A null value is sent as false.
            LibraryOptionsViewModelBase.ExternalPlaylistVisibleInExternalTabChanged(e.NewValue is bool ? (bool)e.NewValue : false);
        }

        #region IOptionsDialog Members

        public void Apply()
        {
            // A null value is stored as false.
            CommonSettings.Instance.AreExternalPlaylistsVisible = this.AreExternalPlaylistsVisible.HasValue ? this.AreExternalPlaylistsVisible.Value : false;

            CommonSettings.Instance.Save();
            Elnolin.Plugins.ExternalPlaylist.Properties.Settings.Default.Save();
        }

        public void Revert()
        {
            this.AreExternalPlaylistsVisible = CommonSettings.Instance.AreExternalPlaylistsVisible;
        }

        #endregion
    }
}
