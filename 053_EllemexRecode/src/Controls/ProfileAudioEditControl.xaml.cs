using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for ProfileAudioEditControl.xaml
    /// </summary>
    public partial class ProfileAudioEditControl : UserControl
    {
        /// <summary>
        /// The combo boxes have no data or bindings in this control's markup.
        /// </summary>
        public ProfileAudioEditControl()
        {
            InitializeComponent();
        }
    }
}
