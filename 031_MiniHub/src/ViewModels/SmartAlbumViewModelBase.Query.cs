using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
    public abstract partial class SmartAlbumViewModelBase
    {
        /// <summary>
        /// The album's items among the given files: the album's filter (PrefixFilter), its media
        /// kinds and, while offline files are hidden, only files that are not deleted.
        /// </summary>
        protected IQueryable<LibraryItemViewModel> BaseQuery(MediaLibrary mediaLibrary, IQueryable<File> files)
        {
            var mediaKinds = MediaKindStrings.ToList();
            var hideOfflineFiles = HideOfflineFiles;
            return PrefixFilter(files)
                .Where(f => f.MediaKindString != null && mediaKinds.Contains(f.MediaKindString.ToLowerInvariant()))
                .Where(f => !hideOfflineFiles || f.StateInternal != (int)ItemState.Deleted)
                .AlbumFilter(mediaLibrary);
        }

        protected IQueryable<LibraryItemViewModel> ItemQuery(IEnumerable<long> fileKeys, MediaLibrary mediaLibrary)
        {
            var keys = fileKeys.ToList();
            return BaseQuery(mediaLibrary, mediaLibrary.Entities.File.Where(f => keys.Contains(f.PKFile)));
        }

        /// <summary>
        /// The number of items of the album given as newContext; the album types override this to
        /// set their filter to that album first.
        /// </summary>
        public virtual int GetItemsCount(MediaLibrary mediaLibrary, object oldContext, object newContext)
        {
            return BaseQuery(mediaLibrary).Count();
        }
    }

    /// <summary>
    /// The items of an album's files: the files still in the library, as library items.
    /// </summary>
    internal static class AlbumQueryExtensions
    {
        public static IQueryable<LibraryItemViewModel> AlbumFilter(this IQueryable<File> files, MediaLibrary mediaLibrary)
        {
            return files.Where(f => !f.IsRemoved).Select(f => new LibraryItemViewModel(f));
        }
    }
}
