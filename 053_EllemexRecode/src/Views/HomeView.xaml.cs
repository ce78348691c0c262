using System.Windows.Controls;

namespace Ellemex.Recode.Views
{
    /// <summary>
    /// The home screen: the task groups of HomeVM (recode video discs, convert media files).
    /// </summary>
    public partial class HomeView : UserControl
    {
        public HomeView()
        {
            InitializeComponent();
        }
    }
}
