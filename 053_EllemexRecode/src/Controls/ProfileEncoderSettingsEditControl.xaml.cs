/*
 * Code-behind that only loads the control's XAML-defined content in its constructor and adds no
 * behavior of its own.
 */
namespace Ellemex.Recode.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ProfileEncoderSettingsEditControl.xaml
    /// </summary>
    public partial class ProfileEncoderSettingsEditControl : UserControl
    {
        public ProfileEncoderSettingsEditControl()
        {
            this.InitializeComponent();
        }
    }
}
