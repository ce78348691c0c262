using MITETOR.WebCommunity.Core.Interfaces;

namespace MITETOR.WebCommunity.Core.Model.Data
{
    /// <summary>
    /// The outcome of one media item's transfer, as listed in the details view.
    /// </summary>
    public class MediaItemResult : IMediaItemResult
    {
        public MediaItemResult(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public string Title { get; set; }

        public ResultType Result { get; set; }

        public string Details { get; set; }
    }
}
