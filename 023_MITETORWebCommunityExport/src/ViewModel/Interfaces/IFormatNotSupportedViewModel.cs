/*
 * Supplies the thumbnail, title and format text for an item shown as not supported.
 */
using MITETOR.Utils.Client.Interface;
using System.Windows.Media.Imaging;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces
{
	public interface IFormatNotSupportedViewModel : IViewModel
	{
		BitmapFrame Thumbnail { get; }
		string Title { get; }
		string Format { get; }
	}
}
