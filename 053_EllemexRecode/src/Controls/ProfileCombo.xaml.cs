namespace Ellemex.Recode.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ProfileCombo.xaml
    /// </summary>
    public partial class ProfileCombo : UserControl
    {

        /// <summary>
        /// Contains only the profile ComboBox.
        /// </summary>
        public ProfileCombo()
        {
            this.InitializeComponent();
        }
    }
}
