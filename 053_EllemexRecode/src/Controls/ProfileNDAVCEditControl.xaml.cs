/*
 * Code-behind that only loads the control's XAML-defined content in its constructor and adds no
 * logic of its own.
 */
namespace Ellemex.Recode.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ProfileNDAVCEditControl.xaml
    /// </summary>
    public partial class ProfileNDAVCEditControl : UserControl
    {
        public ProfileNDAVCEditControl()
        {
            this.InitializeComponent();
        }
    }
}
