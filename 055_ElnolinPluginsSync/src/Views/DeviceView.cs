/*
 * Two MEF-exported views, each created anew per import, registered under both "Sync." and
 * "SyncPlugin." view-model keys for PC and cloud device browsing. Each calls InitCouldViewModel on
 * its data context once loaded, and both expect a CloudDeviceViewModel there.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Elnolin.Sdk.Attributes;
using Elnolin.Plugins.Sync.ViewModels;


namespace Elnolin.Plugins.Sync.Views
{
    /// <summary>
    /// PCDeviceView.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    [ExportView("Sync.PCDeviceBrowsingViewModel")]
    [ExportView("SyncPlugin.PCDeviceBrowsingViewModel")]
    public partial class PCDeviceView : UserControl
    {
        public PCDeviceView()
        {
            this.InitializeComponent();
            // Initialisation is deferred to Loaded instead of running here, where the DataContext
            // may not yet be assigned. WPF can raise Loaded again if the control is re-added to
            // the tree.
            this.Loaded += new RoutedEventHandler(this.CloudDeviceView_Loaded);
        }

        private void CloudDeviceView_Loaded(object sender,RoutedEventArgs e)
        {
            ViewModel.InitCouldViewModel();
        }

        public CloudDeviceViewModel ViewModel
        {
            // Null when the DataContext is of any other type.
            get { return DataContext as CloudDeviceViewModel; }
        }
    }

    /// <summary>
    /// CloudDeviceView.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    [ExportView("Sync.CloudDeviceBrowsingViewModel")]
    [ExportView("SyncPlugin.CloudDeviceBrowsingViewModel")]
    public partial class CloudDeviceView : UserControl
    {
        public CloudDeviceView()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(this.CloudDeviceView_Loaded);
        }

        private void CloudDeviceView_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.InitCouldViewModel();
        }

        public CloudDeviceViewModel ViewModel
        {
            get { return DataContext as CloudDeviceViewModel; }
        }
    }
}
