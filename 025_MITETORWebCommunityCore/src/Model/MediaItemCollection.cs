namespace MITETOR.WebCommunity.Core.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MITETOR.WebCommunity.Core.Interfaces;

    /// <summary>
    /// Media items held in a list; a null predicate returns all of them.
    /// </summary>
    public class MediaItemCollection : IMediaItemCollection
    {
        private readonly IList<IMediaItem> _mediaItems;

        public MediaItemCollection(IList<IMediaItem> mediaItems)
        {
            _mediaItems = mediaItems;
        }

        public IList<IMediaItem> GetMediaItems(Predicate<IMediaItem> pred = null)
        {
            return _mediaItems.Where(item => pred == null || pred(item)).ToList();
        }
    }
}
