/*
 * Code-behind for the main window footer. It only loads the XAML content and adds no logic of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for MainWindowFooterControl.xaml
    /// </summary>
    public partial class MainWindowFooterControl : UserControl
    {
        public MainWindowFooterControl()
        {
            InitializeComponent();
        }
    }
}
