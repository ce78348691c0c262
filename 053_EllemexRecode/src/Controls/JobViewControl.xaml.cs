/*
 * Code-behind that filters text typed into the control's text boxes.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for JobViewControl.xaml
    /// </summary>
    public partial class JobViewControl : UserControl
    {
        public JobViewControl()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = sender as TextBox;
            // Typed text is rejected when PreCheckPathValid fails for it or the box's current text
            // already exceeds MaxPathLength.
            e.Handled = !DefaultPaths.PreCheckPathValid(e.Text)
                        || (textBox != null && textBox.Text.Length > DefaultPaths.MaxPathLength);
        }
    }
}
