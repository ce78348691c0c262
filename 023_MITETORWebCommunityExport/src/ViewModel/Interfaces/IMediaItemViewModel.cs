/*
 * Bindable media item with an editable title and description and a read-only thumbnail image.
 */
using MITETOR.Utils.Client.Interface;
using System.Windows.Media.Imaging;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces
{
    public interface IMediaItemViewModel : IViewModel
	{
		#region Properties
		// Binding properties
		string Title { get; set; }
		string Description { get; set; }
		BitmapFrame Thumbnail { get; }

        #endregion
    }
}
