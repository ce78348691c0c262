/*
 * A smart-album view model that shows photos and videos by how recently they were added or
 * modified, with the time window picked from a collection view over the
 * RecentlySmartAlbumGroupingMode values. The chosen window is stored in application settings
 * separately for each album type, and changing the view's current item writes that setting and
 * reloads. PrefixFilter narrows file queries to the window. RefreshItems starts a library query
 * ordered by import or modification time. GetItemsCount briefly switches album and window to count
 * items for another context, then restores both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Ellemex.Framework.MediaLibrary;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;

using MiniHub.Helper;
using MiniHub.Properties;

using EvdaZa.Extensions;

namespace MiniHub.ViewModels
{
  [ExportViewModel(MainViewMode.PhotoVideoRecentlySmartAlbum)]
  public sealed class PhotoVideoRecentlySmartAlbumViewModel : PhotoVideoSmartAlbumViewModelBase
  {
    private ICollectionView mediaItemsView;
    
    public PhotoVideoRecentlySmartAlbumViewModel()
    {
      // The current item starts out from the saved setting for the active album type.
      this.mediaItemsView = typeof(RecentlySmartAlbumGroupingMode).CreateViewFromEnum();
      if (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyAdded)
      {
        this.mediaItemsView.MoveCurrentTo(Settings.Default.SmartAlbumRecentlyAdded);
      }
      else if (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyModified)
      {
        this.mediaItemsView.MoveCurrentTo(Settings.Default.SmartAlbumRecentlyModified);
      }
      // Subscribing only after the initial MoveCurrentTo keeps that positioning from writing
      // settings or calling UpdateData.
      this.mediaItemsView.CurrentChanged += this.mediaItemsView_CurrentChanged;
    }
    public override ICollectionView CommonFilterCollectionView
    {
      get
      {
        return this.mediaItemsView;
      }
    }
    private void mediaItemsView_CurrentChanged(object sender, EventArgs e)
    {
      // A reload happens only when the selection differs from the stored setting, so moving to the
      // saved mode, as RefreshItems and GetItemsCount do, triggers nothing.
      RecentlySmartAlbumGroupingMode recentMode = (RecentlySmartAlbumGroupingMode) this.mediaItemsView.CurrentItem;
      if (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyAdded)
      {
        if (recentMode != Settings.Default.SmartAlbumRecentlyAdded)
        {
          Settings.Default.SmartAlbumRecentlyAdded = recentMode;
          UpdateData();
        }
      }
      else if (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyModified)
      {
        if (recentMode != Settings.Default.SmartAlbumRecentlyModified)
        {
          Settings.Default.SmartAlbumRecentlyModified = recentMode;
          UpdateData();
        }
      }
    }
    protected override IQueryable<File> PrefixFilter(IQueryable<File> files)
    {
      switch (MiniHubSmartAlbum.SmartAlbumType)
      {
        case MiniHubSmartAlbumType.RecentlyAdded:
          // GetRecentlyTime turns the selected mode into a cutoff, and files at or after it pass;
          // any album type other than these two throws.
          var recentlyDate = GetRecentlyTime((RecentlySmartAlbumGroupingMode) mediaItemsView.CurrentItem);
          return files.Where(f => f.RecordAddedTime >= recentlyDate);
        case MiniHubSmartAlbumType.RecentlyModified:
          var recentlyDate1 = GetRecentlyTime((RecentlySmartAlbumGroupingMode)mediaItemsView.CurrentItem);
          return files.Where(f => f.FileModificationTime >= recentlyDate1);
      }
      throw new InvalidOperationException(); 
    }

    protected override void RefreshItems()
    {
      if (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyAdded)
      {
        // Re-syncing here matches the stored value, so the change handler does not call UpdateData
        // a second time.
        this.mediaItemsView.MoveCurrentTo(Settings.Default.SmartAlbumRecentlyAdded);
      }
      else
      {
        this.mediaItemsView.MoveCurrentTo(Settings.Default.SmartAlbumRecentlyModified);
      }

      LibraryAdapter.BeginInvoke(QueryRecentlyPhotoVideoItems);
    }

    public override int GetItemsCount(Ellemex.Framework.MediaLibrary.MediaLibrary mediaLibrary, object oldContext, object newContext)
    {
      if (mediaLibrary == null)
      {
        throw new ArgumentNullException("mediaLibrary");
      }

      // The current album and mode are swapped to the new context only for the base count, and the
      // finally block restores them even if counting throws.
      var previousMode = this.mediaItemsView.CurrentItem;
      this.MiniHubSmartAlbum = newContext as MiniHubSmartAlbum;
      try
      {
        if (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyAdded)
        {
          this.mediaItemsView.MoveCurrentTo(Settings.Default.SmartAlbumRecentlyAdded);
        }
        else
        {
          this.mediaItemsView.MoveCurrentTo(Settings.Default.SmartAlbumRecentlyModified);
        }

        return base.GetItemsCount(mediaLibrary, oldContext, newContext);
      }
      finally
      {
        // The album is restored before the view, so the change handler compares the restored mode
        // against the original album's setting.
        this.MiniHubSmartAlbum = oldContext as MiniHubSmartAlbum;
        this.mediaItemsView.MoveCurrentTo(previousMode);
      }
    }

    protected override void OnFilesChanged(IEnumerable<LibraryItemViewModel> addedItems, IEnumerable<LibraryItemViewModel> modifiedItems)
    {
      if (addedItems == null)
      {
          throw new ArgumentNullException("addedItems");
      }
      if (modifiedItems == null)
      {
          throw new ArgumentNullException("modifiedItems");
      }
      
      var albumItems = AlbumItems;
      // A recently added album takes both added and modified items as candidates, while a recently
      // modified album takes only modified ones.
      var items = (MiniHubSmartAlbum.SmartAlbumType == MiniHubSmartAlbumType.RecentlyAdded) ? addedItems.Union(modifiedItems) : modifiedItems;
      if (!CollectionExtensions.IsNullOrEmpty(items))
      {
          // The ToList call runs the Contains checks before any Add, so AlbumItems is not changed
          // while the filter is still reading it.
          var itemsToAdd = items.Where(item => !albumItems.Contains(item)).ToList();

          foreach (var item in itemsToAdd)
          {
              albumItems.Add(item);
          }
      }
    }

    private void QueryRecentlyPhotoVideoItems(Ellemex.Framework.MediaLibrary.MediaLibrary mediaLibrary)
    {
      try
      {
        this.QueryStarted();

        // For any other album type the query stays null and the collection is left as it is.
        IOrderedQueryable<LibraryItemViewModel> query = null;
        switch (MiniHubSmartAlbum.SmartAlbumType)
        {
          case MiniHubSmartAlbumType.RecentlyAdded:
            query = BaseQuery(mediaLibrary).OrderBy(item => item.ItemImportTime);
            break;
          case MiniHubSmartAlbumType.RecentlyModified:
            query = BaseQuery(mediaLibrary).OrderBy(item => item.FileModificationTime);
            break;
        }
        if (query != null)
        {
          var items = query.ToList();
          // The results are read on the query thread, and the collection reset is posted through
          // BeginInvoke.
          BeginInvoke(() => ResetCollectionWithItems(items));
        }
      }
      finally
      {
        // QueryFinished runs even when the query throws, keeping it paired with QueryStarted.
        this.QueryFinished();
      }
    }
  }
}
