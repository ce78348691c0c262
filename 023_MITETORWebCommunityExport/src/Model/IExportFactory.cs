using MITETOR.WebCommunity.Export.Model.Interfaces;

namespace MITETOR.WebCommunity.Export.Model
{
    /// <summary>
    /// Common interface for all Community Export Model factories.
    /// </summary>
    public interface IExportFactory
	{
        /// <summary>
        /// Creates the director for views, the communicator for upload events, and the media item
        /// factory.
        /// </summary>
        ICommunityExportDirector CreateDirector();
        ICommunityExportCommunicator CreateCommunicator();
        IExportMediaItemFactory CreateMediaItemFactory();
	}
}
