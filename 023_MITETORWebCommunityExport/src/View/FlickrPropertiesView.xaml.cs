using System.Windows;
using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for FlickrPropertiesView.xaml
	/// </summary>
	public partial class FlickrPropertiesView : UserControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FlickrPropertiesView"/> class.
		/// </summary>
		public FlickrPropertiesView()
		{
			// Loads the XAML; any named element used later must exist after this call.
			InitializeComponent();
		}

		#endregion
	}
}
