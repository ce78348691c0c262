/*
 * Holds one smart album from the media library together with its key, an app-level category and
 * its view-mode settings. The static mapper turns a library album kind into that category, so
 * callers can fill SmartAlbumType from SmartAlbum's kind.
 */
using Ellemex.Framework.MediaLibrary;
using MiniHub.Views;

namespace MiniHub.ViewModels
{
    public class MiniHubSmartAlbum
    {
        public long SmartAlbumKey { get; set; }
        public MiniHubSmartAlbumType SmartAlbumType { get; set; }

        public SmartAlbum SmartAlbum { get; set; }
        public SmartAlbumViewModeInfo ViewModeInfo { get; set; }

        /// <summary>
        /// Maps each library kind to an app category by a plain switch, with no lookup or state.
        /// </summary>
        public static MiniHubSmartAlbumType GetSmartAlbumType(Ellemex.Framework.MediaLibrary.SmartAlbumType albumType)
        {
            switch (albumType)
            {
                case Ellemex.Framework.MediaLibrary.SmartAlbumType.RecentlyAdded:
                    return MiniHubSmartAlbumType.RecentlyAdded;
                case Ellemex.Framework.MediaLibrary.SmartAlbumType.RecentlyModified:
                    return MiniHubSmartAlbumType.RecentlyModified;
                case Ellemex.Framework.MediaLibrary.SmartAlbumType.Rated:
                    return MiniHubSmartAlbumType.Rated;
                // Event and TimeRange albums both collapse to Normal, while any other value falls
                // to None.
                case Ellemex.Framework.MediaLibrary.SmartAlbumType.Event:
                case Ellemex.Framework.MediaLibrary.SmartAlbumType.TimeRange:
                    return MiniHubSmartAlbumType.Normal;
                default:
                    return MiniHubSmartAlbumType.None;
            }
        }
    }
}
