using System.Windows.Controls;


namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for LoginView.xaml
	/// </summary>
	public partial class LoginView : UserControl
	{
		public LoginView()
		{
			// Loads the XAML; the control's elements exist only after this call.
			InitializeComponent();
		}
	}
}
