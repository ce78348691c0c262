/*
 * Code-behind for the job audio tooltip. It only loads its XAML content and adds no logic of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.Resources;
using System.Diagnostics.CodeAnalysis;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for JobAudioTooltip.xaml
    /// </summary>
    public partial class JobAudioTooltip : UserControl
    {
        public JobAudioTooltip()
        {
            InitializeComponent();
        }
    }
}
