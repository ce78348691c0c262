using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Elnolin.Plugins.DataBurning.ViewModels;
using Elnolin.Sdk.Attributes;

namespace Elnolin.Plugins.DataBurning.Views
{
    /// <summary>
    /// Interaction logic for DataBurningView.xaml
    /// </summary>
    [ExportView(ViewModes.Default)]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DataBurningView : UserControl
    {
        public DataBurningView()
        {
            InitializeComponent();
            DataContextChanged += DataBurningView_DataContextChanged;
        }

        /// <summary>
        /// The compilation list works on the view model's data compilation, and keeps it when the
        /// host hands the leaving view the next view model.
        /// </summary>
        private void DataBurningView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = e.NewValue as DataBurningViewModel;
            if (viewModel != null)
            {
                compilationList.DataContext = viewModel.DataCompilation;
            }
        }
    }
}
