using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.Views
{
	/// <summary>
	/// Interaction logic for MusicBrowsingView.xaml
	/// </summary>
	[PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
	[Elnolin.Sdk.Attributes.ExportView(ViewMode.MusicBrowsing)]
	public partial class MusicBrowsingView : UserControl
	{
		/// <summary>
		/// This view has no logic of its own; it is exported for the music browsing mode and
		/// created fresh for each request.
		/// </summary>
		public MusicBrowsingView()
		{
			InitializeComponent();
		}
	}
}
