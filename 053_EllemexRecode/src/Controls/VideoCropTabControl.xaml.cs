/*
 * This code-behind hosts crop editing and commits a margin text box's value when Return is
 * pressed.
 */
namespace Ellemex.Recode.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for VideoCropTabControl.xaml
    /// </summary>
    public partial class VideoCropTabControl : UserControl
    {
        public VideoCropTabControl()
        {
            this.InitializeComponent();
        }

        private void MarginEdit_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                TextBox txtBox = sender as TextBox;
                if (txtBox != null)
                {
                    System.Windows.Data.BindingExpression besChanged = txtBox.GetBindingExpression(TextBox.TextProperty);
                    if (besChanged != null)
                    {
                        // With the TextBox default trigger of LostFocus, a typed value would
                        // otherwise reach the source only when focus leaves. Without a Text
                        // binding, nothing happens.
                        besChanged.UpdateSource();
                    }
                }
            }
        }

    }
}
