/*
 * Code-behind for the audio options page; the constructor only loads the content declared in the
 * page's XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Ellemex.Framework.UXLibrary.Helper;
namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for OptionsAudioPage.xaml
    /// </summary>
    public partial class OptionsAudioPage : UserControl
    {
        public OptionsAudioPage()
        {
            InitializeComponent();
        }
    }
}
