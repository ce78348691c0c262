/*
 * Code-behind for a WPF user control; its constructor only builds the layout declared in the
 * matching XAML through InitializeComponent.
 */
namespace Ellemex.Recode.Controls
{
    using Ellemex.Recode;
    using Ellemex.Recode.CommonContracts;
    using Ellemex.Recode.Converters;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ProfileEncoderToolsEditControl : UserControl
    {
        public ProfileEncoderToolsEditControl()
        {
            this.InitializeComponent();
        }
    }
}
