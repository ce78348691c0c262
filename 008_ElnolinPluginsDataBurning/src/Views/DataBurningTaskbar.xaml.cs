using Elnolin.Sdk.Attributes;
using System.ComponentModel.Composition;

namespace Elnolin.Plugins.DataBurning.Views
{
    /// <summary>
    /// Interaction logic for DataBurningTaskbar.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportTaskbarAttribute("DataBurning.Default")]
    public partial class DataBurningTaskbar : System.Windows.Controls.UserControl
    {
        public DataBurningTaskbar()
        {
            this.InitializeComponent();
        }
    }
}
