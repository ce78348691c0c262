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
        /// The combo boxes offer and set the audio settings of the stream row (an
        /// AudioProfileEditVM) that is the DataContext.
        /// </summary>
        public ProfileAudioEditControl()
        {
            InitializeComponent();
        }
    }
}
