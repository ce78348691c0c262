/*
 * Code-behind for a user control that loads its XAML content and exposes one bindable string,
 * Caption, registered as a dependency property so markup can set or bind it; no change callback or
 * default value is supplied.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for ProfilePropertyPresenterCheckbox.xaml
    /// </summary>
    public partial class ProfilePropertyPresenterCheckbox : UserControl
    {
        public ProfilePropertyPresenterCheckbox()
        {
            InitializeComponent();
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(ProfilePropertyPresenterCheckbox), new UIPropertyMetadata());
    }
}
