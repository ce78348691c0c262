/*
 * Code-behind for the general options page; its constructor only loads the content that the page's
 * XAML markup declares.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Framework.UXLibrary.Helper;
using Ellemex.Recode;
namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for OptionsGeneralPage.xaml
    /// </summary>
    public partial class OptionsGeneralPage : UserControl
    {
        public OptionsGeneralPage()
        {
            InitializeComponent();
        }
    }
}
