using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for MediaItemView.xaml
	/// </summary>
	public partial class MediaItemView : UserControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaItemView"/> class.
		/// </summary>
		public MediaItemView() 
		{
			// Loads the XAML; named elements and bindings exist only after this call.
			InitializeComponent();
		}

		#endregion
	}
}
