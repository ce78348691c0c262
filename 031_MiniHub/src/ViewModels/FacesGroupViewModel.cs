/*
 * A view model for one face group in a media library. When its item context changes, it queries
 * the local library on the library adapter, then posts the item list and a title made from the
 * sorted names back to the UI dispatcher. It keeps the current selection and exposes it through
 * ISelectionProvider. It turns dragged items into a DataObject holding file paths and file keys.
 * While the view is active, external library updates re-run the query, and the settings wrapper is
 * given the same requery callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using MiniHub.Helper;
using MiniHub.Views;
using EvdaZa;
using Ellemex.MediaLibrary;
using Ellemex.Framework.MediaLibrary;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.Resources;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
  [ExportViewModel("MainViewMode.FacesGroup")]
  public partial class FacesGroupViewModel : MainViewModelBase, IBrowsingViewModel,
                                     ISelectedItemsProvider, ISelectionProvider, IDragDataProvider
  {   
    #region Private Fields

    private CoreSettingsWrapper coreSettings;
    /// <summary>
    /// Starting with an empty lambda lets SetSelectedItems invoke the event with no subscribers and
    /// no null check; the explicit accessors at the end add and remove handlers on this field.
    /// </summary>
    private event EventHandler selectionChanged = (sender, e) => { };
    /// <summary>
    /// SetSelectedItems swaps null for EmptyItemsList, so the selection getters can read Count and
    /// FirstOrDefault directly.
    /// </summary>
    private IList<IUIMediaItem> selectedItems = EmptyItemsList;
    private string title = string.Empty;
 
    #endregion

    #region Constructors

    protected FacesGroupViewModel()
    {
      // Passes UpdateQuery as the callback, so the wrapper can trigger a requery.
      coreSettings = new CoreSettingsWrapper(UpdateQuery);
    }

    #endregion

    #region Public Properties

    public override string SearchEmptyText
    {
      get { return Strings.IDS_MEDIAITEM_SEARCHEMPTY; }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Static, so every instance shares one key and the most recent context change sets it.
    /// </summary>
    private static long GroupKey { get; set; }

    public IEnumerable<FaceItemViewModel> Items { get; private set; }

    protected override LibraryAdapter LibraryAdapter
    {
      get { return MediaLibraries.LocalLibrary; }
    }

    protected override string ContentType
    {
      get { return "ContentType.ImageVideo"; }
    }

    public override string Title
    {
      get { return title; }
    }

    public override bool IsBrowsingView
    {
      get { return false; }
    }

    public bool UseFaceThumbnail
    {
      get { return FaceBrowsingViewModel.ShowFaceThumbnail; }
      // The flag lives in a static on FaceBrowsingViewModel, so the choice also reaches item lists
      // loaded later through UpdateCollection.
      set
      {
        FaceBrowsingViewModel.ShowFaceThumbnail = value;
        // Before the first query completes Items is null; UpdateCollection applies the setting then.
        if (Items != null)
        {
          foreach (var item in Items)
          {
            item.UseFaceThumbnail = value;
          }
        }
        ReportPropertyChanged("UseFaceThumbnail");
      }
    }
    #endregion

    #region Protected Methods

    protected override void OnItemContextChanged(object oldValue, object newValue)
    {
      // ItemContext must hold a boxed long; any other value throws here, before any query is
      // queued.
      GroupKey = (long)ItemContext;
      // The items and the title go to the dispatcher as two separate posts, queued in that order,
      // so Items can appear before Title changes.
      LibraryAdapter.BeginInvoke((medialibrary) =>
        {
          // ToList runs the query on the library side, so the UI thread only receives a finished
          // list.
          var items = MainQuery(medialibrary).ToList();
          Dispatcher.BeginInvoke(new Action(() =>
          {
            // The thumbnail setting is applied before Items is assigned, so bindings see items
            // that are already configured.
            UpdateCollection(items);
            Items = items;
            ReportPropertyChanged("Items");
          }));
          // Names are sorted and joined with single spaces, so ["Bob", "Anna"] becomes "Anna Bob".
          // This local shadows the title field, hence this.title below.
          var title = TitleQuery(medialibrary)
                        .OrderBy(name => name)
                        .ToList();
          Dispatcher.BeginInvoke(new Action(() =>
            {
              // Aggregate throws on an empty sequence, so an empty result is handled separately.
              if (title.Count > 0)
              {
                this.title = title.Aggregate((s1, s2) => s1 + " " + s2);
              }
              else
              {
                this.title = string.Empty;
              }
              ReportPropertyChanged("Title");
            }));
        });
    }

    #endregion

    public System.Windows.DataObject Create(System.Collections.IList items)
    {
      if (items == null) 
        return new System.Windows.DataObject();
      
      var dataObject = new System.Windows.DataObject();
      StringCollection paths = new StringCollection();
      FileKeyList filekeylist = new FileKeyList();

      IEnumerable<Ellemex.Framework.SmmContracts.MediaLibrary.IMediaItem> SourceItems = items.OfType<Ellemex.Framework.SmmContracts.MediaLibrary.IMediaItem>();

      // If a ViewModeInfo is among the dragged objects, the whole group is dragged instead, and
      // any other items in the list are dropped. When Items is not loaded yet, MainQuery runs
      // synchronously through Invoke.
      if (items.OfType<ViewModeInfo>().FirstOrDefault() != null)
      {
        if (Items == null)
        {
          LibraryAdapter.Invoke(medialibrary => { SourceItems = MainQuery(medialibrary).ToList(); }, System.Windows.Threading.DispatcherPriority.Normal);
        }
        else
        {
          SourceItems = Items;
        }
      }

      foreach (var item in SourceItems)
      {
        // Every source item adds its local path, but only a LibraryItemViewModel adds a file key.
        var path = item.Uri.LocalPath;
        paths.Add(path);
        var libraryItem = item as LibraryItemViewModel;
        if (libraryItem != null)
        {
          filekeylist.Add(libraryItem.FileKey);
        }
      }
      // Each format is set only when it has content, so an empty drag produces a DataObject with
      // no data.
      if (!filekeylist.Empty)
      {
        dataObject.SetData(filekeylist);
      }
      if (paths.Count > 0)
      {
        dataObject.SetFileDropList(paths);
      }
      return dataObject;
    }

    #region ISelectedItemsProvider

    public void SetSelectedItems(IList<IUIMediaItem> value)
    {
      selectedItems = value ?? EmptyItemsList;
      ReportPropertyChanged("SelectedItems");
      // The event fires after the property notice, so handlers read the new selection.
      selectionChanged(this, EventArgs.Empty);
    }

    bool ISelectedItemsProvider.CanSingleSelect
    {
      get { return true; }
    }

    [PropertyDependency("SelectedItems")]
    public IUIMediaItem SelectedItem
    {
      // Returns null when the selection is empty.
      get { return selectedItems.FirstOrDefault(); }
    }

    public IEnumerable SelectedItems
    {
      get { return selectedItems; }
    }

    [PropertyDependency("SelectedItems")]
    public bool IsSingleSelection
    {
      get { return selectedItems.Count == 1; }
    }

    [PropertyDependency("SelectedItems")]
    public bool IsEmptySelection
    {
      get { return selectedItems.Count == 0; }
    }

    #endregion

    /// <summary>
    /// Called when [activated].
    /// </summary>
    protected override void OnActivated()
    {
     // This subscription is paired with the unsubscribe in OnDeactivated, so external updates
     // requery only while the view is active.
     Ellemex.MediaLibrary.SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate += ExternalMediaLibraryUpdateReceived;
    }

    /// <summary>
    /// Called when [deactivated].
    /// </summary>
    protected override void OnDeactivated()
    {
      Ellemex.MediaLibrary.SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate -= ExternalMediaLibraryUpdateReceived;
    }

    private void ExternalMediaLibraryUpdateReceived(object sender, EventArgs e)
    {
      UpdateQuery();
    }
    private void UpdateQuery()
    {
      LibraryAdapter.BeginInvoke((medialibrary) =>
      {
        // The try/finally means QueryFinished follows QueryStarted even if the query throws.
        try
        {
          this.QueryStarted();
          var items = MainQuery(medialibrary).ToList();
          // Items is read here on the library side. The UI is updated only on the first load or
          // when the new list differs element by element under default equality.
          if (Items == null || !items.SequenceEqual(Items))
          {
            Dispatcher.BeginInvoke(new Action(() =>
                {
                  UpdateCollection(items);
                  Items = items;
                  ReportPropertyChanged("Items");
                }));
          }
        }
        finally
        {
          this.QueryFinished();
        }
      });
    }

    /// <summary>
    /// Static because it only reads the shared flag; a null collection is ignored.
    /// </summary>
    private static void UpdateCollection(IEnumerable<FaceItemViewModel> collection)
    {
      if (collection != null)
      {
        foreach (FaceItemViewModel itemVM in collection)
        {
          itemVM.UseFaceThumbnail = FaceBrowsingViewModel.ShowFaceThumbnail;
        }
      }
    }

     /// <summary>
     /// The explicit interface members forward to the public properties.
     /// </summary>
     bool ISelectionProvider.IsSingleSelection
     {
       get { return IsSingleSelection; }
     }

     bool ISelectionProvider.IsEmptySelection
     {
       get { return IsEmptySelection; }
     }

     SelectionSource ISelectionProvider.SelectionSource
     {
       get { return SelectionSource.LibraryItems; }
     }

     IEnumerable ISelectionProvider.SelectedItems
     {
       get { return SelectedItems; }
     }

     IEnumerable ISelectionProvider.Items
     {
       get { return Items; }
     }

     /// <summary>
     /// Null means no grouping and, below, no sort description is offered.
     /// </summary>
     GroupDescription ISelectionProvider.Description
     {
       get { return null; }
     }

     SortDescription? ISelectionProvider.SortDescription
     {
       get { return null; }
     }
     /// <summary>
     /// Routes subscriptions to the private selectionChanged field that SetSelectedItems raises.
     /// </summary>
     event EventHandler ISelectionProvider.SelectionChanged
     {
       add { selectionChanged += value; }
       remove { selectionChanged -= value; }
     }
  }
}
