/*
 * Builds a sync category of playlists of one type, read from the local media library sorted by
 * name and checked when their ids appear in checkedIds. For the Normal type it also joins the item
 * lists of sidebar providers under the playlists parent into a composite collection. When that
 * collection reports added sidebar items holding playlist view models, they are inserted into
 * Items in name order and checked by name. Removed ones drop the item with the same name.
 * IsCheckable follows whether Items is non-empty after each change.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;
using Ellemex.Framework.MediaLibrary;
using EvdaZa;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Elnolin.Helper;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Interfaces;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.Sync.ViewModels
{
    public class PlaylistSyncSettingCategory : SyncSettingCategory
    {
        /// <summary>
        /// Composite of the providers' item lists; only its CollectionChanged events affect Items.
        /// </summary>
        private ObservableCompositeCollection<SidebarItem> sidebarItems;
        /// <summary>
        /// Decides the checked state of sidebar playlist items, which carry no library id.
        /// </summary>
        private IEnumerable<string> checkedNames;

        public PlaylistSyncSettingCategory(string categoryName, bool isCheckable, PlaylistType playlistType, IEnumerable<long> checkedIds, IEnumerable<string> checkedNames)
            : base(categoryName, isCheckable)
        {
            sidebarItems = new ObservableCompositeCollection<SidebarItem>();
            this.checkedNames = checkedNames;

            // The library callback fills this list, and items are built from it in the loop below.
            IList<KeyValuePair<long, string>> idAndNames = new List<KeyValuePair<long, string>>();
            MediaLibraries.LocalLibrary.Invoke(medialibrary =>
            {
                // The stored numeric type is compared with the enum cast to int, and ordering by
                // name gives the alphabetical order that sidebar insertion relies on.
                var items = medialibrary.Entities.Playlist.Where(item => item.TypeAsNumber == (int)playlistType);
                foreach (Playlist playlist in items.OrderBy(item => item.Name).ToList())
                {
                    idAndNames.Add(new KeyValuePair<long,string>(playlist.PKPlaylist, playlist.Name));
                }
            }, DispatcherPriority.Normal);

            foreach (var pair in idAndNames)
            {
                Items.Add(new SyncSettingItem(pair.Key, pair.Value));
            }

            // An empty category becomes uncheckable, overriding the constructor argument passed to
            // the base.
            IsCheckable = Items.Count > 0;
            
            foreach (var item in Items)
            {
                // An item is checked only if its id is in checkedIds; every other item is
                // explicitly unchecked.
                if (!checkedIds.Where(id => item.ItemId == id).IsNullOrEmpty())
                {
                    item.IsChecked = true;
                }
                else
                {
                    item.IsChecked = false;
                }
            }

            // Attached before the providers' lists are added to Content below, so notifications
            // from those additions reach the handler.
            sidebarItems.CollectionChanged += sidebarItems_CollectionChanged;

            if (playlistType == PlaylistType.Normal)
            {
                // Only exports named "SidebarItemsProvider" whose metadata parent is
                // "Sidebar.Playlists" contribute, in ascending priority order.
                var items = CompositionHelper.Default.Container.GetExports<IItemsProvider, IExportSidebarItemMetadata>("SidebarItemsProvider")
                   .Where(item => item.Metadata.ParentId == "Sidebar.Playlists")
                   .OrderBy(item => item.Metadata.Priority)
                   .Select(item => item.Value);

                foreach (var instance in items)
                {
                    sidebarItems.Content.Add(instance.Items);
                }
            }
        }

        void sidebarItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (SidebarItem item in e.NewItems)
                {
                    var playlist = item.ItemContext as IPlaylistViewModel;
                    // Recently played and all-music playlists are not offered for sync.
                    if (playlist != null && playlist.PlaylistKind != PlaylistKind.RecentlyPlayed && playlist.PlaylistKind != PlaylistKind.AllMusics)
                    {
                        // Finds the first item whose name sorts after the new name, ignoring case.
                        // For example, with Alpha and Delta and a new name beta, the index is 1. A
                        // name equal to an existing one goes after it.
                        var insertIndex = 0;
                        foreach (SyncSettingItem sortItem in Items)
                        {
                            if (string.Compare(sortItem.ItemName, playlist.PlaylistName, StringComparison.OrdinalIgnoreCase) > 0)
                            {
                                break;
                            }
                            insertIndex++;
                        }

                        // Matching is exact and case-sensitive, and a null checkedNames leaves the
                        // item unchecked.
                        var isChecked = checkedNames != null && checkedNames.Any(name => name == playlist.PlaylistName);

                        // Id -1 marks an item with no library id; the playlist view model is kept
                        // in ItemContext.
                        Items.Insert(insertIndex, new SyncSettingItem(-1, playlist.PlaylistName)
                            {
                                ItemContext = playlist,
                                IsChecked = isChecked
                            });
                    }
                }
                IsCheckable = Items.Count > 0;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (SidebarItem item in e.OldItems)
                {
                    var playlist = item.ItemContext as IPlaylistViewModel;
                    if (playlist != null)
                    {
                        // Only the first item whose name equals the playlist name is removed, and
                        // nothing is removed when none matches.
                        var removeIndex = Items.FindIndex(item1 => item1.ItemName == playlist.PlaylistName);
                        if (removeIndex >= 0)
                        {
                            Items.RemoveAt(removeIndex);
                        }
                    }
                }
                IsCheckable = Items.Count > 0;
            }
        }
    }
}
