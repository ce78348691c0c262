using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Views
{
    /// <summary>
    /// The home screen: the task groups of HomeVM (recode video discs, convert media files) and the
    /// job stack, which the buttons start, pause and restart.
    /// </summary>
    public partial class HomeView : UserControl
    {
        public HomeView()
        {
            InitializeComponent();
        }

        private void StartItem_Click(object sender, RoutedEventArgs e)
        {
            ((HomeVM)DataContext).JobStack.StartStackItem(JobOf(sender));
        }

        private void RestartItem_Click(object sender, RoutedEventArgs e)
        {
            ((HomeVM)DataContext).JobStack.RestartStackItem(JobOf(sender));
        }

        private static JobVMBase JobOf(object sender)
        {
            return ((FrameworkElement)sender).DataContext as JobVMBase;
        }
    }
}
