using System.Windows;
using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for AuthorizationView.xaml
	/// </summary>
	public partial class AuthorizationView : UserControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthorizationView"/> class.
		/// </summary>
		public AuthorizationView() 
		{
			// Loads the XAML; named elements and bindings exist only after this call.
			InitializeComponent();
		}

		#endregion
	}
}
