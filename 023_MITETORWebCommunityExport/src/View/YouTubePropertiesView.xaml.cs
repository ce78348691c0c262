using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for YouTubePropertiesView.xaml.
	/// </summary>
	public partial class YouTubePropertiesView : UserControl
	{
		/// <summary>
		/// Only named tag, category and privacy inputs; no code-behind logic.
		/// </summary>
		public YouTubePropertiesView()
		{
			InitializeComponent();
		}
	}
}
