/*
 * Queues sync requests, each a device item plus the playlists to sync and to delete, and feeds
 * them one at a time to the shared sync facade. StartToSync appends to three lists kept in step by
 * index and starts the head only when the facade is idle. The head stays queued while it runs, and
 * UpdateNeed2SyncList removes it and starts the next. Each run installs two confirmation callbacks
 * on the facade: one asks the user before deleting, and the other refuses music and extra pictures
 * while a plugin helper is unavailable, showing an advertisement once per run.
 */
namespace Elnolin.Plugins.Sync.ViewModels
{
    using Ellemex.License;
    using SyncLibrary.Framework;
    using Elnolin.Helper;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using DeviceSync;
    using Ellemex.DeviceManagerLibrary;
    using Ellemex.Framework.Wpf;
    using Elnolin.Sdk;
    using Elnolin.Sdk.ViewModels;
    using System.Diagnostics;
    using System.Threading;
    using Elnolin.DeviceOperations;
    using Ellemex.Framework.SmmContracts.MediaLibrary;
    using Elnolin.Sdk.Dialogs;
    using Elnolin.Sdk.Resources;
    using Elnolin.ViewModels;

    public sealed class SyncManager : IDisposable
    {
        /// <summary>
        /// Created when the type is first used. The private constructor then subscribes to the
        /// facade, and that subscription lasts until Dispose is called.
        /// </summary>
        private static readonly SyncManager instance = new SyncManager();

        /// <summary>
        /// Picture limit per run: the 21st picture or photo collection is refused, while music is
        /// refused from the first item.
        /// </summary>
        private const int MaximizePhotosOrMusicToTransferOnce = 20;

        /// <summary>
        /// Reset to 0 at the start of each run. It counts only the pictures and photo collections
        /// seen by ItemTransferConfirm.
        /// </summary>
        private int photoCount;

        private bool isAdvertisingPopped = false;

        /// <summary>
        /// Index i of these three lists describes one request. Every add and remove touches all
        /// three at the same index, so they stay aligned.
        /// </summary>
        private IList<DeviceItem> allItemsNeedToSync = new List<DeviceItem>();

        private IList<IEnumerable<IPlaylistViewModel>> allPlaylistNeedToSync = new List<IEnumerable<IPlaylistViewModel>>();

        private IList<IEnumerable<IPlaylistViewModel>> allPlaylistNeedToDelete = new List<IEnumerable<IPlaylistViewModel>>();

        private SyncManager()
        {
            SyncFacade.Instance.PropertyChanged += Instance_PropertyChanged;
        }

        public static SyncManager Instance
        {
            get
            {
                return instance;
            }
        }

        public bool IsExistItemNeedToSync
        {
            get
            {
                return allItemsNeedToSync.Count > 0;
            }
        }

        public void StartToSync(
            DeviceItem item,
            IEnumerable<IPlaylistViewModel> checkedPlaylists,
            IEnumerable<IPlaylistViewModel> uncheckedPlaylists
            )
        {
            // A null item is ignored together with its playlists. A duplicate item is queued
            // again, not merged.
            if (item != null)
            {
                allItemsNeedToSync.Add(item);
                allPlaylistNeedToSync.Add(checkedPlaylists);
                allPlaylistNeedToDelete.Add(uncheckedPlaylists);

                Trace.TraceInformation("######################### Need to sync item: " + item.Name + ", items' count = " + allItemsNeedToSync.Count);

                // When the facade is busy, the request only waits; UpdateNeed2SyncList starts it
                // later.
                if (!SyncFacade.Instance.IsBusy)
                {
                    ExecuteSync();
                }
            }
        }

        /// <summary>
        /// Always runs the head at index 0, so a finished head must be removed first or it is
        /// executed again.
        /// </summary>
        private void ExecuteSync()
        {
            if (allItemsNeedToSync.Count > 0)
            {
                this.photoCount = 0;
                this.isAdvertisingPopped = false;

                SyncProgressViewModel.Instance.AddToProgressInfoView();
                // The callbacks are reassigned on each run, replacing whatever was set on the
                // shared facade before.
                SyncFacade.Instance.DeleteConfirm = this.DeleteConfirm;
                SyncFacade.Instance.ItemTransferConfirm = this.ItemTransferConfirm;
                SyncFacade.Instance.Execute(allItemsNeedToSync[0], allPlaylistNeedToSync[0], allPlaylistNeedToDelete[0]);
            }
        }

        private bool DeleteConfirm(ManualResetEvent mre)
        {
            var title = Elnolin.Plugins.Sync.Resources.Strings.IDS_SYNCPLUGIN_SYNCDELETE_TITLE;
            var message = Elnolin.Plugins.Sync.Resources.Strings.IDS_SYNCPLUGIN_SYNCDELETE_CONTENT;
            var icon = BitmapFrame.Create(new Uri("pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/icon_warning_24.png"), BitmapCreateOptions.None, BitmapCacheOption.Default);
            // No is the default button, so only an explicit Yes allows the deletion.
            var mrslt = UXMessageBox.Show(message, title, MessageBoxButton.YesNo, icon, MessageBoxResult.No);

            return (mrslt == MessageBoxResult.Yes);
        }

        private bool ItemTransferConfirm(object item)
        {
            // While the helper is available, every item is allowed. Otherwise, items that are not
            // IOperatingMediaItem are still allowed.
            if (!MoveitPluginHelper.IsAvailable)
            {
                var operatingItem = item as IOperatingMediaItem;
                if (operatingItem != null)
                {
                    if (operatingItem.MediaKind == MediaKind.Picture || operatingItem.MediaKind == MediaKind.PhotoCollection)
                    {
                        this.photoCount++;
                    }

                    // For example, 20 pictures pass, and the 21st raises photoCount to 21 and is
                    // refused. A music item is refused even when photoCount is 0.
                    if (this.photoCount > MaximizePhotosOrMusicToTransferOnce || operatingItem.MediaKind == MediaKind.Music)
                    {
                        // Invoke blocks this caller until the delegate finishes on the UI thread,
                        // where isAdvertisingPopped is both tested and set. Within one run, the
                        // advertisement therefore appears at most once however many items are
                        // refused.
                        Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                        Action showAdverting = () =>
                        {
                            if (this.isAdvertisingPopped)
                            {
                                return;
                            }

                            var grid = new Grid();
                            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            // The third row has zero star weight, so only the two auto-sized text
                            // rows take space.
                            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Star) });

                            var part1 = new TextBlock()
                            {
                                Text = Strings.IDS_ADVERTISEMENT_20_PHOTO_OR_MUSIC_PART_ONE,
                                TextWrapping = TextWrapping.Wrap
                            };
                            part1.SetValue(Grid.RowProperty, 0);
                            grid.Children.Add(part1);

                            var part2 = new TextBlock()
                            {
                                Text = Strings.IDS_ADVERTISEMENT_20_PHOTO_OR_MUSIC_PART_TWO,
                                TextWrapping = TextWrapping.Wrap,
                                Margin = new Thickness(0, 10, 0, 0)
                            };
                            part2.SetValue(Grid.RowProperty, 1);
                            grid.Children.Add(part2);

                            var ms = CompositionHelper.Default.Container.GetExportedValue<MainViewModel>();
                            var license = EllemexApplication.Current.ApplicationPolicy.GetUnderlyingObject("ApplicationLicense") as IApplicationLicense;
                            var serialnumber = license.GetUsedSerial();
                            WebLinkId newWeblinkId;
                            // A retail serial selects the retail advertising link; any other
                            // serial selects the OEM link.
                            if (serialnumber.IsRetailDistribution())
                            {
                                newWeblinkId = WebLinkId.ENS_ADVERTISING_URL_RETAIL;
                            }
                            else
                            {
                                newWeblinkId = WebLinkId.ENS_ADVERTISING_URL_OEM;
                            }

                            AdvertisingDialog.ShowDialog(Strings.IDS_ELLEMEX_EXTENSION_REQUIRED, grid, ms.GoToAppStoreCommand, newWeblinkId);
                            this.isAdvertisingPopped = true;

                            return;
                        };
                        dispatcher.Invoke(showAdverting);

                        return false;
                    }
                }
            }

            return true;
        }

        #region IDISPOSED
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only unsubscribes from the facade. After this, a cancel no longer trims the waiting
        /// requests.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                SyncFacade.Instance.PropertyChanged -= Instance_PropertyChanged;
            }
        }
        #endregion

        /// <summary>
        /// Runs on every property change of the facade. When a cancel is seen, every waiting request
        /// is dropped, but the running head stays queued. A later UpdateNeed2SyncList then removes
        /// the head and starts whatever was queued after the cancel.
        /// </summary>
        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (SyncEngineHelper.Instance.IsCanceled)
            {
                while (allItemsNeedToSync.Count > 1)
                {
                    allItemsNeedToSync.RemoveAt(1);
                    allPlaylistNeedToSync.RemoveAt(1);
                    allPlaylistNeedToDelete.RemoveAt(1);
                }
            }
        }

        public void UpdateNeed2SyncList()
        {
            // On an empty queue nothing is removed and ExecuteSync does nothing, so the call has
            // no effect.
            if (allItemsNeedToSync.Count > 0)
            {
                Trace.TraceInformation("######################### sync item is completed, remove item ( " + allItemsNeedToSync[0].Name + " )");

                allItemsNeedToSync.RemoveAt(0);
                allPlaylistNeedToSync.RemoveAt(0);
                allPlaylistNeedToDelete.RemoveAt(0);
            }
            ExecuteSync();
        }
    }
}
