/*
 * Builds the navigation entries the hub shows: each entry holds a display name, a view-mode
 * string, an item context and a key, plus flags that callers set. The countable subclasses keep
 * the raw name apart and rebuild the displayed name as "Name (count)" when RecalculateCount runs.
 * Playlist, marked and person-group counts query the local media library through
 * LibraryAdapter.Invoke. Smart-album counts are delegated to a view model resolved by the
 * view-mode string, or pushed in through SetItemsCount.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Threading;
using MiniHub.ViewModels;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using EvdaZa;
using Ellemex.MediaLibrary;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;
using Elnolin.ViewModels;

namespace MiniHub.Views
{
  /// <summary>
  /// Entry model for one selectable view; change notification for UIName comes from the base class.
  /// </summary>
  public class ViewModeInfo : NotifyPropertyChangedImplementation
  {
    public string UIName { get; protected set; }
    public string ViewMode { get; private set; }
    public object ItemContext { get; private set; }

    public bool IsPlaceholder { get; set; }
    public bool IsDragSource { get; set; }

    /// <summary>
    /// Returns true if adapted item context is in PlaylistCollection.
    /// </summary>
    public bool IsPlaylist { get; set; }

    /// <summary>
    /// Returns true if adapted item context is in MarkedFilesCollection.
    /// </summary>
    public bool IsMarked { get; set; }

    /// <summary>
    /// Returns true if adapted item context is in FacesCollection.
    /// </summary>
    public bool IsFacesGroup { get; set; }

    /// <summary>
    /// Returns true if adapted item context is in AlbumsViewModel.
    /// </summary>
    public bool IsAlbum { get; set; }

    /// <summary>
    /// Returns true if adapted item context is in SmartAlbumsViewModel.
    /// </summary>
    public bool IsSmartAlbum { get; set; }

    public bool IsRated { get; set; }

    public bool IsSmartPlaylist { get; set; }
    public bool IsWMPPlaylist { get; set; }
    public bool IsITunesPlaylist { get; set; }

    public string Key
    {
      get;
      private set;
    }

    public ViewModeInfo(string name, string viewMode, object itemContext, string key)
    {
      UIName = name;
      ViewMode = viewMode;
      ItemContext = itemContext;
      Key = key;
    }

    /// <summary>
    /// The parameterless form creates an empty placeholder: it sets no name, mode, context or key.
    /// </summary>
    public ViewModeInfo()
    {
      IsPlaceholder = true;
    }

    /// <summary>
    /// Hook for subclasses to run when the entry becomes active; the base does nothing.
    /// </summary>
    public virtual void OnActivated()
    {
    }
  }

  public abstract class CountableViewModeInfo : ViewModeInfo
  {
    protected string Name
    {
      get;
      private set;
    }

    /// <summary>
    /// Resolved from MediaLibraries.LocalLibrary on every access, so all counts query the local
    /// library.
    /// </summary>
    protected static LibraryAdapter LibraryAdapter
    {
      get
      {
        return MediaLibraries.LocalLibrary;
      }
    }

    /// <summary>
    /// True by default; SmartAlbumViewModeInfo overrides it to false.
    /// </summary>
    public virtual bool IsUpdatable
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CountableViewModeInfo"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="viewMode">The view mode.</param>
    /// <param name="itemContext">The item context.</param>
    /// <param name="key">The key.</param>
    protected CountableViewModeInfo(string name, string viewMode, object itemContext, string key)
      : base(string.Empty, viewMode, itemContext, key)
    {
      // The base gets an empty UIName; the shown text only appears after RecalculateCount or
      // SetItemsCount.
      Name = name;
    }

    /// <summary>
    /// Recomputes the count and rewrites UIName as "Name (count)"; hideOfflineFiles asks that
    /// deleted items be left out where a subclass supports it.
    /// </summary>
    public abstract void RecalculateCount(bool hideOfflineFiles);
  }

  public class PlaylistViewModeInfo : CountableViewModeInfo
  {
    protected long Id
    {
      get;
      private set;
    }

    public PlaylistViewModeInfo(string name, string viewMode, object itemContext, string key, long id)
      : base(name, viewMode, itemContext, key)
    {
      Id = id;
    }

    public override void RecalculateCount(bool hideOfflineFiles)
    {
      // UIName is assigned on the calling thread, but its change notification is queued through
      // Dispatcher.BeginInvoke, so listeners see it later.
      UIName = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", Name, GetPlaylictItemsCount(hideOfflineFiles));
      Dispatcher.BeginInvoke(new Action(() => this.ReportPropertyChanged("UIName")));
    }

    private int GetPlaylictItemsCount(bool hideOfflineFiles)
    {
      // Invoke returns the lambda's result. For example, queue rows with file ids 5, 5 and 7
      // collapse to {5, 7}, giving 2 if both media items exist.
      var result = LibraryAdapter.Invoke(
        mediaLibrary =>
        {
          var entities = mediaLibrary.Entities;
          // Only rows that belong to this playlist, matched on its Id.
          Expression<Func<FileInQueue, bool>> predicate = item => item.FKQueue == Id;
          if (hideOfflineFiles)
            predicate = predicate.And(item => item.StateInternal != (int)ItemState.Deleted);
          // Distinct keeps a file that appears twice in the playlist from being counted twice; the
          // cast to long? yields the nullable id list matched against media item keys on the next
          // line.
          var items = entities.FileInQueue.Where(predicate).Select(item => (long?)item.FilePropertyId).Distinct().ToArray();
          // Only ids that still have a MediaItem row are counted, so queue entries without one add
          // nothing.
          var itemsCount = entities.MediaItem.Where(mi => items.Contains(mi.PKMediaItem)).Count();
          return itemsCount;
        });

      return result;
    }    
  }

  public class MarkedViewModeInfo : CountableViewModeInfo
  {
    protected IEnumerable<MediaKind> MediaKinds
    {
      get;
      private set;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MarkedViewModeInfo"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="viewMode">The view mode.</param>
    /// <param name="itemContext">The item context.</param>
    /// <param name="key">The key.</param>
    /// <param name="mediaKinds">The media kinds.</param>
    public MarkedViewModeInfo(string name, string viewMode, object itemContext, string key, IEnumerable<MediaKind> mediaKinds)
      : base(name, viewMode, itemContext, key)
    {
      MediaKinds = mediaKinds;
    }

    public override void RecalculateCount(bool hideOfflineFiles)
    {
      UIName = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", Name, GetMarkedCount(hideOfflineFiles));
      Dispatcher.BeginInvoke(new Action(() => this.ReportPropertyChanged("UIName")));
    }

    private int GetMarkedCount(bool hideOfflineFiles)
    {
      // Kinds are turned into strings before the query because the predicate compares them with
      // the MediaKind string column. If MediaKinds is empty, nothing matches and the count is 0.
      var mediaKindStrings = MediaKinds.Select(item => item.ToString()).ToArray();
      var result = LibraryAdapter.Invoke(
        mediaLibrary =>
        {
          var entities = mediaLibrary.Entities;
          // Counts flagged items of the given kinds.
          Expression<Func<MediaItem, bool>> predicate = item => item.Flagged && mediaKindStrings.Contains(item.MediaKind);
          if (hideOfflineFiles)
            predicate = predicate.And(item => item.StateInternal != (int)ItemState.Deleted);
          var itemCount = entities.MediaItem.Where(predicate).Count();
          return itemCount;
        });

      return result;
    }    
  }

  public class PersonGroupViewModeInfo : CountableViewModeInfo
  {
    protected long Id
    {
      get;
      private set;
    }

    public PersonGroupViewModeInfo(string name, string viewMode, object itemContext, string key, long id)
      : base(name, viewMode, itemContext, key)
    {
      Id = id;
    }

    public override void RecalculateCount(bool hideOfflineFiles)
    {
      // hideOfflineFiles is ignored here; the face query always keeps only Permanent faces.
      UIName = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", Name, GetFacesCount());
      Dispatcher.BeginInvoke(new Action(() => this.ReportPropertyChanged("UIName")));
    }

    private int GetFacesCount()
    {
      int faceCount = 0;
      LibraryAdapter.Invoke(
        mediaLib =>
        {
          // Joins this group's person rows with every face and keeps pairs with the same person
          // and a Permanent state. The count is per pair, so a person listed twice in the group
          // counts their faces twice. The result reaches faceCount through the closure, not
          // through Invoke's return value.
          faceCount = mediaLib.Entities.FaceGroupPerson.Where(groupPerson => groupPerson.FKGroup == Id)
                        .SelectMany(groupPerson => mediaLib.Entities.Face, (groupPerson, face) => new { groupPerson, face })
                        .Where(joined => joined.groupPerson.FKPerson == joined.face.FKPerson && joined.face.StateInternal == (int)ItemState.Permanent)
                        .Select(joined => joined.face.PKFace).Count();
        });
      return faceCount;
    }    
  }

  public class SmartAlbumViewModeInfo : CountableViewModeInfo
  {
    public override bool IsUpdatable
    {
      get
      {
        return false;
      }
    }

    public SmartAlbumViewModeInfo(string name, string viewMode, object itemContext, string key)
      : base(name, viewMode, itemContext, key)
    {
      // When the context is a MiniHubSmartAlbum, the album gets a back-reference to this entry,
      // which it can use to push counts via SetItemsCount.
      var miniHubSmartAlbum = itemContext as MiniHubSmartAlbum;
      if (miniHubSmartAlbum != null)
        miniHubSmartAlbum.ViewModeInfo = this;
    }

    public override void RecalculateCount(bool hideOfflineFiles)
    {
      UIName = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", Name, GetItemsCount());
      // Unlike the other subclasses, this raises the notification right away on the calling
      // thread.
      this.ReportPropertyChanged("UIName");
    }

    private int GetItemsCount()
    {
      // Looks up the view model exported under the ViewMode string as contract name; a missing
      // export or one of another type ends as 0 below.
      SmartAlbumViewModelBase smartAlbum = CompositionHelper.Default.Container.GetExportedValue<Elnolin.Sdk.ViewModels.ViewModelBase>(ViewMode) as SmartAlbumViewModelBase;
      // The view model's current context is passed as the old one and this entry's context as the
      // new one, so the view model can count for this album.
      object oldContext = smartAlbum != null ? smartAlbum.ItemContext : null;
      object newContext = this.ItemContext;

      if (smartAlbum != null)
        return LibraryAdapter.Invoke(mediaLibrary => smartAlbum.GetItemsCount(mediaLibrary, oldContext, newContext));
      else
        return 0;
    }

    /// <summary>
    /// Sets the count from a value computed elsewhere, without running a query, and queues the
    /// notification like the other subclasses do.
    /// </summary>
    public void SetItemsCount(int itemsCount)
    {
      UIName = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", Name, itemsCount);

      Dispatcher.BeginInvoke(new Action(() => this.ReportPropertyChanged("UIName")));
    }    
  }
}
