using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for FacebookPropertiesView.xaml
	/// </summary>
	public partial class FacebookPropertiesView : UserControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FacebookPropertiesView"/> class.
		/// </summary>
		public FacebookPropertiesView() 
		{
			// Loads the XAML; named elements and bindings exist only after this call.
			InitializeComponent();
		}

		#endregion
	}
}
