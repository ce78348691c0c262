using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for FormatNotSupportedView.xaml.
	/// </summary>
	public partial class FormatNotSupportedView : UserControl
	{
		/// <summary>
		/// No code-behind logic. ViewFactory supplies the DataContext.
		/// </summary>
		public FormatNotSupportedView()
		{
			InitializeComponent();
		}
	}
}
