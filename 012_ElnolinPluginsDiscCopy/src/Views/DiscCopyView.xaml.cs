using System.Windows.Controls;
using Elnolin.Plugins.DiscCopy.ViewModels;
using Elnolin.Sdk.Attributes;

namespace Elnolin.Plugins.DiscCopy.Views
{
    using System.ComponentModel.Composition;

    /// <summary>
    /// Interaction logic for DiscCopyView.xaml
    /// </summary>
    [ExportView(ViewModes.Default)]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DiscCopyView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiscCopyView"/> class.
        /// </summary>
        public DiscCopyView()
        {
            // Loads the XAML layout; MEF creates a new view each time one is requested
            // (NonShared).
            this.InitializeComponent();
        }
    }
}
