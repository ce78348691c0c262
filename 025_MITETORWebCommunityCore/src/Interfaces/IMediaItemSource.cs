/*
 * Supplies media items, with an optional predicate to filter them.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System;
    using System.Collections.Generic;

    public interface IMediaItemSource
    {
        IList<IMediaItem> GetMediaItems(Predicate<IMediaItem> pred = null);
    }
}
