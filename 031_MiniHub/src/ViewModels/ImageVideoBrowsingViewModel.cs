using Elnolin.Sdk.Attributes;

namespace MiniHub.ViewModels
{
    /// <summary>
    /// The "Time" entry of the image/video tab: the library's pictures and videos by the day they
    /// were added; its selection is what Add sends to the host. The image search builds on it.
    /// </summary>
    [ExportViewModel("ImageVideoLibraryViewMode.ImageVideoBrowsing")]
    public class ImageVideoBrowsingViewModel : Elnolin.Sdk.ViewModels.ImageVideoBrowsingViewModel, ISelectedItemsProvider
    {
        bool ISelectedItemsProvider.CanSingleSelect
        {
            get { return true; }
        }
    }
}
