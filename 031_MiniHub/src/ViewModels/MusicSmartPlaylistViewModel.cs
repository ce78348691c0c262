/*
 * Music smart playlist view model covering three kinds: recently added, recently played and rated.
 * Two enum-based collection views act as the filters, and their current items are restored from
 * and saved to Settings. The rated kind also depends on Rating and the derived isOnly flag. A
 * filter change updates Settings and calls UpdateData. RefreshItems restores the filters, then
 * queues QueryItems on LibraryAdapter. QueryItems builds its query from PrefixFilter, orders it by
 * kind, materializes it and hands the list to the UI through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MiniHub.Helper;
using MiniHub.Properties;
using Ellemex;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using EvdaZa.Extensions;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using File = Ellemex.Framework.MediaLibrary.File;

namespace MiniHub.ViewModels
{
    [ExportViewModel("MainViewMode.MusicSmartPlaylist")]
    public class MusicSmartPlaylistViewModel : SmartAlbumViewModelBase
    {
        private ICollectionView ratingMediaItemsFilter;
        private ICollectionView recentlyMediaItemsFilter;
        private double rating;

        /// <summary>
        /// True means an exact rating match; false means the rating or above. It is recomputed from
        /// Settings before every refresh and count.
        /// </summary>
        private bool isOnly = true;

        public MusicSmartPlaylistViewModel()
        {
            // The recent filter is positioned from Settings for the current album kind; other
            // kinds leave it where it starts.
            recentlyMediaItemsFilter = typeof (RecentlySmartAlbumGroupingMode).CreateViewFromEnum();

            if (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyAdded)
            {
                recentlyMediaItemsFilter.MoveCurrentTo(Settings.Default.MusicSmartAlbumRecentlyAdded);
            }
            else if (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyPlayed)
            {
                recentlyMediaItemsFilter.MoveCurrentTo(Settings.Default.MusicSmartAlbumRecentlyPlayed);
            }
            // Handlers are attached only after the initial positioning, so restoring saved choices
            // does not save them again or call UpdateData.
            recentlyMediaItemsFilter.CurrentChanged += recentlyMediaItemsFilter_CurrentChanged;

            ratingMediaItemsFilter = typeof (SmartAlbumStarLevel).CreateViewFromEnum();
            rating = Settings.Default.MusicSmartAlbumRatedStars;

            // At 5 stars, exact and "or higher" select the same files, so the first entry is taken
            // and the saved level is left as it was.
            if (rating == 5)
            {
                ratingMediaItemsFilter.MoveCurrentToFirst();
            }
            else
            {
                ratingMediaItemsFilter.MoveCurrentTo(Settings.Default.MusicSmartAlbumStarLevel);
            }

            ratingMediaItemsFilter.CurrentChanged += ratingMediaItemsFilter_CurrentChanged;
        }

        private void ratingMediaItemsFilter_CurrentChanged(object sender, EventArgs e)
        {
            if (rating != 5)
            {
                // The saved level is not overwritten at 5 stars, so the earlier choice comes back
                // when the rating drops.
                Settings.Default.MusicSmartAlbumStarLevel = (SmartAlbumStarLevel) ratingMediaItemsFilter.CurrentItem;
            }

            UpdateData();
        }

        private void recentlyMediaItemsFilter_CurrentChanged(object sender, EventArgs e)
        {
            // Saves and refreshes only when the value differs from Settings, so MoveCurrentTo
            // calls that restore a saved value cause no extra UpdateData.
            var value = (RecentlySmartAlbumGroupingMode) recentlyMediaItemsFilter.CurrentItem;

            if (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyAdded)
            {
                if (value != Settings.Default.MusicSmartAlbumRecentlyAdded)
                {
                    Settings.Default.MusicSmartAlbumRecentlyAdded = value;
                    UpdateData();
                }
            }
            else if (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyPlayed)
            {
                if (value != Settings.Default.MusicSmartAlbumRecentlyPlayed)
                {
                    Settings.Default.MusicSmartAlbumRecentlyPlayed = value;
                    UpdateData();
                }
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase",
            Justification = "MediaKindString is a lower case string in db")]
        public override IEnumerable<string> MediaKindStrings
        {
            get { yield return MediaKind.Music.ToString().ToLowerInvariant(); }
        }

        protected override string ContentType
        {
            get { return "ContentType.Music"; }
        }

        public double Rating
        {
            get { return rating; }
            set
            {
                // The setter saves the rating truncated to int, so 3.7 is stored as 3. If the
                // filter must move, its handler calls UpdateData; otherwise UpdateData is called
                // directly, so each change refreshes once.
                if (rating != value)
                {
                    rating = value;
                    Settings.Default.MusicSmartAlbumRatedStars = (int) value;

                    if (value == 5)
                    {
                        if (ratingMediaItemsFilter.CurrentPosition != 0)
                            ratingMediaItemsFilter.MoveCurrentToFirst();
                        else
                            UpdateData();
                    }
                    else
                    {
                        if ((SmartAlbumStarLevel) ratingMediaItemsFilter.CurrentItem !=
                            Settings.Default.MusicSmartAlbumStarLevel)
                            ratingMediaItemsFilter.MoveCurrentTo(Settings.Default.MusicSmartAlbumStarLevel);
                        else
                            UpdateData();
                    }
                    ReportPropertyChanged("Rating");
                }
            }
        }

        #region Implementation of ISupportCommonFilter

        [PropertyDependency("SmartAlbumType")]
        public override ICollectionView CommonFilterCollectionView
        {
            get
            {
                // Any kind other than the three handled ones has no common filter and gets null.
                switch (MiniHubSmartAlbum.SmartAlbumType)
                {
                    case MiniHubSmartAlbumType.RecentlyAdded:
                    case MiniHubSmartAlbumType.RecentlyPlayed:
                        return recentlyMediaItemsFilter;
                    case MiniHubSmartAlbumType.Rated:
                        return ratingMediaItemsFilter;
                    default:
                        return null;
                }
            }
        }

        #endregion

        #region Overrides of SmartAlbumViewModelBase

        protected override IQueryable<File> PrefixFilter(IQueryable<File> files)
        {
            switch (MiniHubSmartAlbum.SmartAlbumType)
            {
                case MiniHubSmartAlbumType.RecentlyAdded:
                    // GetRecentlyTime turns the current window, such as LastWeek, into a cutoff
                    // time, and files added at or after it are kept.
                    DateTime recentlyDate = GetRecentlyTime((RecentlySmartAlbumGroupingMode) recentlyMediaItemsFilter.CurrentItem);
                    return files.Where(f => f.RecordAddedTime >= recentlyDate);
                case MiniHubSmartAlbumType.RecentlyPlayed:
                    DateTime recentlyDate1 = GetRecentlyTime((RecentlySmartAlbumGroupingMode)recentlyMediaItemsFilter.CurrentItem);
                    return files.Where(f => f.LastPlayedTime >= recentlyDate1);
                case MiniHubSmartAlbumType.Rated:
                    // Files with an empty FileName are excluded. For rating 3, exact mode keeps
                    // only 3, and otherwise 3, 4 and 5 are kept.
                    return files.Where(f => !string.IsNullOrEmpty(f.FileName) && ((isOnly && f.Rating == rating) || (!isOnly && f.Rating >= rating)));
            }
            // Reached for any kind other than the three handled above.
            throw new InvalidOperationException();
        }

        protected override void RefreshItems()
        {
            switch (MiniHubSmartAlbum.SmartAlbumType)
            {
                case MiniHubSmartAlbumType.RecentlyAdded:
                    recentlyMediaItemsFilter.MoveCurrentTo(Settings.Default.MusicSmartAlbumRecentlyAdded);
                    break;
                case MiniHubSmartAlbumType.RecentlyPlayed:
                    recentlyMediaItemsFilter.MoveCurrentTo(Settings.Default.MusicSmartAlbumRecentlyPlayed);
                    break;
                case MiniHubSmartAlbumType.Rated:
                    // Only is the first enum member, so its value is 0; exact mode also applies at
                    // 5 stars.
                    isOnly = (int) Settings.Default.MusicSmartAlbumStarLevel == 0 || rating == 5;
                    break;
                default:
                    throw new InvalidOperationException();
            }
           // The query runs through LibraryAdapter after the filter state above has been set.
           LibraryAdapter.BeginInvoke(QueryItems);
        }

        public override int GetItemsCount(MediaLibrary mediaLibrary, object oldContext, object newContext)
        {
            // Must be assigned before the switch, which reads it; newContext has to be a
            // MiniHubSmartAlbum.
            MiniHubSmartAlbum = newContext as MiniHubSmartAlbum;
            switch (MiniHubSmartAlbum.SmartAlbumType)
            {
                case MiniHubSmartAlbumType.RecentlyAdded:
                    recentlyMediaItemsFilter.MoveCurrentTo(Settings.Default.MusicSmartAlbumRecentlyAdded);
                    break;
                case MiniHubSmartAlbumType.RecentlyPlayed:
                    recentlyMediaItemsFilter.MoveCurrentTo(Settings.Default.MusicSmartAlbumRecentlyPlayed);
                    break;
                case MiniHubSmartAlbumType.Rated:
                    isOnly = (int) Settings.Default.MusicSmartAlbumStarLevel == 0 || rating == 5;
                    break;
                default:
                    throw new InvalidOperationException("Can't supported smart album operation");
            }
            var count = base.GetItemsCount(mediaLibrary, oldContext, newContext);
            // Assigned again after the base call, so it ends up holding newContext whatever
            // happened during that call.
            MiniHubSmartAlbum = newContext as MiniHubSmartAlbum;
            return count;
        }

        #endregion

        private void QueryItems(MediaLibrary mediaLibrary)
        {
            try
            {
                // Paired with QueryFinished in finally, so the finish is reported even when the
                // query throws.
                this.QueryStarted();

                IOrderedQueryable<LibraryItemViewModel> query = null;
                switch (MiniHubSmartAlbum.SmartAlbumType)
                {
                    case MiniHubSmartAlbumType.Rated:
                        // Rated files are ordered oldest import first; the recent kinds are
                        // ordered newest first by import or play time.
                        query = PrefixFilter(mediaLibrary.Files).AlbumFilter(mediaLibrary).OrderBy(item => item.ItemImportTime);
                        break;
                    case MiniHubSmartAlbumType.RecentlyAdded:
                        query = PrefixFilter(mediaLibrary.Files).AlbumFilter(mediaLibrary).OrderByDescending(item => item.ItemImportTime);
                        break;
                    case MiniHubSmartAlbumType.RecentlyPlayed:
                        query = PrefixFilter(mediaLibrary.Files).AlbumFilter(mediaLibrary).OrderByDescending(item => item.LastPlayedTime);
                        break;
                }

                // Other kinds leave query null, and the collection is then left unchanged.
                if (query != null)
                {
                    // Materialized here, so only a finished list is passed to the UI callback.
                    var items = query.ToList();

                    BeginInvoke(() => ResetCollectionWithItems(items));
                }
            }
            finally
            {
                this.QueryFinished();
            }
        }

    }
}
