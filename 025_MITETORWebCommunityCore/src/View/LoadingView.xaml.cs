using System.Windows.Controls;

namespace MITETOR.WebCommunity.Core.View
{
    /// <summary>
    /// Interaction logic for LoadingView.xaml
    /// </summary>
    public partial class LoadingView : UserControl
    {
        public LoadingView()
        {
            // Builds the Label named label1 from LoadingView.xaml before anything uses it.
            InitializeComponent();
        }
    }
}
