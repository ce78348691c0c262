using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for FormatNotSupportedView.xaml
	/// </summary>
	public partial class FormatNotSupportedView : UserControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FormatNotSupportedView"/> class.
		/// </summary>
		public FormatNotSupportedView()
		{
			// Loads the XAML; named elements and bindings exist only after this call.
			InitializeComponent();
		}

		#endregion
	}
}
