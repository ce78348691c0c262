using System.Windows;
using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for ProviderView.xaml
	/// </summary>
	public partial class ProviderView : UserControl
	{
		public ProviderView()
		{
			// Loads the XAML; the control's elements exist only after this call.
			InitializeComponent();
		}
	}
}
