using System.Windows;
using System.Windows.Controls;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.Wpf;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;
using MiniHub.ViewModels;

namespace MiniHub.OptionTabs
{
    /// <summary>
    /// Interaction logic for LibraryOptionTab.xaml
    /// </summary>
    [ExportOptionTab(1000)]
    public partial class LibraryOptionTab : OptionTab
    {
        public LibraryOptionTab()
        {
            InitializeComponent();
            DataContext = CompositionHelper.Default.Container.GetExportedValue<ViewModelBase>(LibraryOptionsViewModel.ContractName);
        }

        /// <summary>
        /// Returns true if this option tab is selected when the option dialog opens.
        /// </summary>
        public override bool IsDefaultSelected
        {
            get
            {
                // Unconditional, so this tab claims the initial selection every time the option
                // dialog opens.
                return true;
            }
        }
    }
}
