/*
 * Describes one selectable provider by ID, display name and logo image.
 */
using MITETOR.Utils.Client.Interface;
using System.Windows.Media.Imaging;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces
{
	public interface IProviderViewModel : IViewModel
	{
		string Id { get; }
		string Name { get; }
		BitmapFrame Logo { get; }
	}
}
