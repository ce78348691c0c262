/*
 * Code-behind for the job button splitter control. The constructor only loads the XAML content,
 * and the class adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.Resources;
using System.Diagnostics.CodeAnalysis;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for JobButtonSplitterControl.xaml
    /// </summary>
    public partial class JobButtonSplitterControl : UserControl
    {
        public JobButtonSplitterControl()
        {
            InitializeComponent();
        }
    }

}
