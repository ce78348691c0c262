using Elnolin.Sdk.Attributes;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls.Primitives;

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

        /// <summary>
        /// The menu button opens the taskbar's context menu over itself, on the same view model.
        /// </summary>
        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            new DataBurningTaskbarContextMenu
            {
                DataContext = DataContext,
                PlacementTarget = (UIElement)sender,
                Placement = PlacementMode.Top,
                IsOpen = true
            };
        }
    }
}
