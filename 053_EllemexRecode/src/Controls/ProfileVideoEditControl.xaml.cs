/*
 * Code-behind that only loads the XAML-defined content in its constructor, adding no properties,
 * handlers or state of its own to the user control.
 */
namespace Ellemex.Recode.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    using Ellemex.Recode.CommonContracts.Encoding;
    using Ellemex.Recode.Encoding;

    /// <summary>
    /// Interaction logic for ProfileVideoEditControl.xaml
    /// </summary>
    public partial class ProfileVideoEditControl : UserControl
    {
        public ProfileVideoEditControl()
        {
            this.InitializeComponent();
        }
    }
}
