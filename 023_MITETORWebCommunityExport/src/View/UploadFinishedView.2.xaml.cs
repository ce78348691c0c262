/*
 * A user control that, once loaded, calls ViewDidLoad on its data context when that context is an
 * IViewModel. A null or other context is ignored.
 */
using MITETOR.Utils.Client.Interface;
using System.Windows;
using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for UploadFinishedView.xaml.
	/// </summary>
	public partial class UploadFinishedView : UserControl
	{
		public UploadFinishedView()
		{
			InitializeComponent();
		}

		#region Event Handlers

		private void Window_Loaded (object sender, RoutedEventArgs e)
		{
			if (DataContext == null) return;
			if (DataContext is IViewModel)
			{
				var viewModel = DataContext as IViewModel;
				viewModel.ViewDidLoad();
			}
		}

		#endregion
	}
}
