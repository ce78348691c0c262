#region

using System;
using System.ComponentModel;
using System.Data.Objects;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using EvdaZa.Extensions;
using MiniHub.Helper;
using MiniHub.Properties;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.Resources;
using Elnolin.Sdk.ViewModels;

#endregion

namespace MiniHub.ViewModels
{
    /// <summary>
    /// Provides methods and type for <see cref="PhotoVideoRatedSmartAlbumViewModel"/>
    /// </summary>
    [ExportViewModel("MainViewMode.PhotoVideoRatedSmartAlbum")]
    public sealed class PhotoVideoRatedSmartAlbumViewModel : PhotoVideoSmartAlbumViewModelBase
    {

        /// <summary>
        /// Backs CommonFilterCollectionView; its current item is the chosen SmartAlbumStarLevel and
        /// every change of it triggers a data update.
        /// </summary>
        private ICollectionView mediaItemsFilter;
        private double rating;

        /// <summary>
        /// Starts as exact match; RefreshItems and GetItemsCount recompute it from settings before
        /// each query.
        /// </summary>
        private bool isOnly = true;
        /// <summary>
        /// Initializes an new instance of the <see cref="PhotoVideoRatedSmartAlbumViewModel"/> class.
        /// </summary>
        public PhotoVideoRatedSmartAlbumViewModel()
        {
            // This is the list of items for drop down control
            mediaItemsFilter = typeof(SmartAlbumStarLevel).CreateViewFromEnum();
            // Reads SmartAlbumRatedStars, the same setting the Rating setter writes.
            rating = Settings.Default.SmartAlbumRatedStars;
            // At five stars there is no higher level, so the drop down falls back to its first
            // entry instead of the saved level.
            if (rating == 5)
            {
                mediaItemsFilter.MoveCurrentToFirst();
            }
            else
            {
                mediaItemsFilter.MoveCurrentTo(Settings.Default.SmartAlbumStarLevel);
            }

            // Subscribed after the initial positioning so that the constructor itself does not
            // trigger a data update or overwrite the saved level.
            mediaItemsFilter.CurrentChanged += mediaItemsFilter_CurrentChanged;
        }

        /// <summary>
        /// Gets or sets a value used as filter if Rated State is selected
        /// </summary>
        public double Rating
        {
            get { return rating; }

            set
            {
                // Equal values return early, so no setting write, no refresh and no change
                // notification happen.
                if (rating != value)
                {
                    rating = value;
                    // Truncates toward zero, so 3.7 is saved as 3.
                    Settings.Default.SmartAlbumRatedStars = (int)value;

                    // Five stars forces the first drop down entry, matching the constructor.
                    if (value == 5)
                    {
                        if (mediaItemsFilter.CurrentPosition == 0)
                        {
                            UpdateData();
                        }
                        else
                        {
                            mediaItemsFilter.MoveCurrentToFirst();
                        }
                    }
                    else
                    {
                        // Moving the view raises CurrentChanged, which already calls UpdateData;
                        // only when the item is unchanged must the update be requested here, so
                        // the data refreshes exactly once.
                        if ((SmartAlbumStarLevel)mediaItemsFilter.CurrentItem != Settings.Default.SmartAlbumStarLevel)
                        {
                            mediaItemsFilter.MoveCurrentTo(Settings.Default.SmartAlbumStarLevel);
                        }
                        else
                        {
                            UpdateData();
                        }
                    }

                    ReportPropertyChanged("Rating");
                }
            }
        }

        /// <summary>
        /// Gets view for common filter
        /// </summary>
        public override ICollectionView CommonFilterCollectionView
        {
            get { return mediaItemsFilter; }
        }

        // If drop down control is used, call function below to sync with setting if an item in drop down control is selected.
        // Sync
        private void mediaItemsFilter_CurrentChanged(object sender, EventArgs e)
        {
            // In runtime, property Rating will be reset to value from settings.
            // we should update setting of it to remove chance of being overwrited by slider control
            // when Rating value is reset to value from settings.
            if (rating != 5)
            {
                // Stores the chosen level only below five stars, so the forced first entry at five
                // never replaces the user's saved level.
                Settings.Default.SmartAlbumStarLevel = (SmartAlbumStarLevel)mediaItemsFilter.CurrentItem;
        }

            // Update Data
            UpdateData();
        }

        /// <summary>
        /// Applies a prefix to a file query.
        /// </summary>
        /// <param name="files">Source file querry</param>
        /// <returns>Returns filtered <see cref="IQueryable"/> source query.</returns>
        protected override IQueryable<File> PrefixFilter(IQueryable<File> files)
        {
            // Files without a name are always excluded. Exact mode keeps only ratings equal to
            // Rating; otherwise ratings at or above it are kept, e.g. Rating 3 keeps 3, 4 and 5.
            return files.Where(f => !string.IsNullOrEmpty(f.FileName) && ((isOnly && f.Rating == rating)
                                                                    || (!isOnly && f.Rating >= rating)));
        }

        /// <summary>
        /// Requests a refresh of the data.
        /// </summary>
        protected override void RefreshItems()
        {
            // Exact match is used for level Only, and always at five stars, where at-least and
            // exact give the same set.
            isOnly = Settings.Default.SmartAlbumStarLevel == SmartAlbumStarLevel.Only || rating == 5;
            LibraryAdapter.BeginInvoke(InvokeOnUIThread);
        }

        /// <summary>
        /// Get count of items from input.
        /// </summary>
        /// <param name="mediaLibrary">Input data</param>
        /// <param name="oldContext">the last queried smart album</param>
        /// <param name="newContext">current queried smart album</param>
        /// <returns>Returns total number of items found in database.</returns>
        public override int GetItemsCount(MediaLibrary mediaLibrary, object oldContext, object newContext)
        {
            if (mediaLibrary == null)
            {
                throw new ArgumentNullException("mediaLibrary");
            }

            // Swaps the album to the queried context for the base count, then restores the old one
            // at the end, also when the count throws.
            MiniHubSmartAlbum = newContext as MiniHubSmartAlbum;
            var itemsCount = 0;

            try
            {
                isOnly = Settings.Default.SmartAlbumStarLevel == SmartAlbumStarLevel.Only || rating == 5;
                // A newContext that is not a MiniHubSmartAlbum makes this a null reference.
                switch (MiniHubSmartAlbum.SmartAlbumType)
                {

                    case MiniHubSmartAlbumType.Rated:
                        itemsCount = base.GetItemsCount(mediaLibrary, oldContext, newContext);
                        break;
                    default:
                        // Only rated albums are counted here; any other type is rejected.
                        throw new InvalidOperationException("Can't supported smart album operation");
                }
            }
            finally
            {
                MiniHubSmartAlbum = oldContext as MiniHubSmartAlbum;
            }

            return itemsCount;
        }

        /// <summary>
        /// Adds newly added or modified items that are not yet part of the album.
        /// </summary>
        /// <param name="addedItems">The added items.</param>
        /// <param name="modifiedItems">The modified items.</param>
        protected override void OnFilesChanged(System.Collections.Generic.IEnumerable<LibraryItemViewModel> addedItems, System.Collections.Generic.IEnumerable<LibraryItemViewModel> modifiedItems)
        {
            if (addedItems == null)
            {
                throw new ArgumentNullException("addedItems");
            }

            if (modifiedItems == null)
            {
                throw new ArgumentNullException("modifiedItems");
            }

            // Appends only; items no longer matching the rating are not removed here.
            var items = AlbumItems;
            // Union drops duplicates, so an item both added and modified is added once.
            var items4Indexing = System.Linq.Enumerable.Union(addedItems, modifiedItems);
            if (!items4Indexing.IsNullOrEmpty())
            {
                var eligibles = from item in items4Indexing where (!items.Contains(item)) select item;

                // Materialized first because the query reads the same collection it adds to.
                foreach (var item in eligibles.ToList())
                {
                    items.Add(item);
                }
            }
        }

        /// <summary>
        /// Invokes the on UI thread.
        /// </summary>
        /// <param name="mediaLibrary">The medialibrary instance to invoke the execution on.</param>
        private void InvokeOnUIThread(MediaLibrary mediaLibrary)
        {
            try
            {
                this.QueryStarted();

                IOrderedQueryable<LibraryItemViewModel> query = null;

                switch (MiniHubSmartAlbum.SmartAlbumType)
                {
                    case MiniHubSmartAlbumType.Rated:
                        // Any album type other than Rated leaves query null and the collection
                        // untouched.
                        query = BaseQuery(mediaLibrary)
                            .OrderBy(item => item.ItemImportTime);
                        break;
                }

                if (query != null)
                {
                    // Runs the query on the library thread; only the finished list is handed to
                    // the UI thread.
                    var items = query.ToList();
                    BeginInvoke(() => ResetCollectionWithItems(items));
                }
            }
            finally
            {
                // Always pairs with QueryStarted, even if the query throws.
                this.QueryFinished();
            }
        }


    }

}
