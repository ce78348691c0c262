/*
 * Code-behind for the context menu that DataBurningTaskbar opens above its menu button; it only
 * loads the XAML-defined content.
 */
namespace Elnolin.Plugins.DataBurning.Views
{
    /// <summary>
    /// Interaction logic for DataBurningTaskbarContextMenu.xaml
    /// </summary>
    public partial class DataBurningTaskbarContextMenu : System.Windows.Controls.ContextMenu
    {
        public DataBurningTaskbarContextMenu()
        {
            InitializeComponent();
        }
    }
}
