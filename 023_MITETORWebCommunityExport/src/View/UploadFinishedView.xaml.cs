using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for UploadFinishedView.xaml
	/// </summary>
	public partial class UploadFinishedView : UserControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UploadFinishedView"/> class.
		/// </summary>
		public UploadFinishedView() 
		{
			// Loads the XAML; named elements and bindings exist only after this call.
			InitializeComponent();
		}

		#endregion
	}
}
