using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Elnolin.Plugins.Sync.Views;
using Elnolin.Sdk.Attributes;
using Elnolin.Plugins.Sync.ViewModels;


namespace Elnolin.Plugins.Sync.Views
{
    /// <summary>
    /// Interaction logic for SyncView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportView("SyncPlugin.SyncView")]
    [ExportView("Sync.DefaultView")]
    [ExportView("Moveit.DeviceBrowsingSync")]
    public partial class SyncView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyncView"/> class.
        /// </summary>
        public SyncView()
        {
            // Each import gets its own instance because of NonShared; the three export names all
            // resolve to this same view.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>The view model.</value>
        private SyncViewModel ViewModel
        {
            // The DataContext must be a SyncViewModel before Loaded or Unloaded fires, or the cast
            // throws.
            get { return (SyncViewModel)this.DataContext; }
        }

        #region Methods

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Load runs every time the control enters the visual tree, and Save runs every time it
            // leaves.
            this.ViewModel.Load();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Save();
        }

        #endregion
    }
}
