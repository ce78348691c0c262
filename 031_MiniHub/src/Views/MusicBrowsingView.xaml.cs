using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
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
		/// Exported for the music browsing mode and created fresh for each request; it shows the
		/// view exported under the view model's MediaItemViewMode (the album stacks, the songs).
		/// </summary>
		public MusicBrowsingView()
		{
			InitializeComponent();
			Loaded += self_Loaded;
			Unloaded += self_Unloaded;
		}

		private void self_Loaded(object sender, RoutedEventArgs e)
		{
			var model = DataContext as INotifyPropertyChanged;
			if (model != null)
			{
				model.PropertyChanged += Model_PropertyChanged;
			}

			ShowItemView();
		}

		private void self_Unloaded(object sender, RoutedEventArgs e)
		{
			var model = DataContext as INotifyPropertyChanged;
			if (model != null)
			{
				model.PropertyChanged -= Model_PropertyChanged;
			}
		}

		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "MediaItemViewMode")
			{
				ShowItemView();
			}
		}

		private void ShowItemView()
		{
			var model = DataContext as MainBrowsingViewModelBase;
			itemView.Content = TabBar.CreateView(model != null ? model.MediaItemViewMode : null, model);
		}
	}
}
