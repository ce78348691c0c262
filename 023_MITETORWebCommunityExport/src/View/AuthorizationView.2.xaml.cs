using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for AuthorizationView.xaml
	/// </summary>
	public partial class AuthorizationView : UserControl
	{
		/// <summary>
		/// No code-behind logic. ViewFactory supplies the DataContext.
		/// </summary>
		public AuthorizationView()
		{
			InitializeComponent();
		}
	}
}
