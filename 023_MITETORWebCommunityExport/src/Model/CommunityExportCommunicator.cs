/*
 * Bridges the notification center and the export caller: notifications about upload start, upload
 * finish, progress, transcoding requests and dialog close are turned into plain .NET events, and
 * transcoding-done and cancel requests are posted back. The object keeps its own copy of the media
 * items, and the observers read that copy, so RegisterMediaItems has to run before those
 * notifications arrive. A transcoding request is answered by matching item IDs and converting the
 * matches to file items. The caller must then call UpdateTranscodedMediaItemsAndUpload so the
 * flagged items are refreshed before TranscodingDone is posted. When the dialog closes, the web
 * instance pool is cleared and all items are disposed and dropped before DoWhenDone is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.NotificationCenter;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Export.Interop.CoClasses;
using MITETOR.WebCommunity.Export.Interop.Interfaces;
using MITETOR.WebCommunity.Export.Model.Interfaces;

namespace MITETOR.WebCommunity.Export.Model
{
	/// <summary>
	/// Communicator to the plugin.
	/// It shares events as well as the list of mediaitems with the plugin. The responsibility
	/// to update the mediaitems lies within this communicator.
	/// </summary>
	public class CommunityExportCommunicator : ICommunityExportCommunicator, IObserver, INotifier
	{
		/// <summary>
		/// One string serves as both ObserverId and NotifierId, so this object observes and posts
		/// under the same identity.
		/// </summary>
		private static readonly string OBSERVER_ID = "MITETOR.WebCommunity.Export.CommunityExportCommunicator";
		public event Action DoAfterUpload;

		public event Action DoBeforeUpload;

		public event Action<IFileMediaItem[]> DoIfMediaItemsNeedTranscoding;

		public event Action DoWhenDone;

		public event Action<IUploadProgressInfo> DoWhenUploadProgressIsAvailable;
		
		private INotificationCenter _notificationCenter;

		public INotificationCenter NotificationCenter
		{
			get
			{
				return global::MITETOR.Utils.Client.NotificationCenter.NotificationCenter.SafeGet(_notificationCenter);
			}
			set
			{
				// Each assignment registers the observers again, which is why the constructor sets
				// the converter, factory and pool before this property.
				global::MITETOR.Utils.Client.NotificationCenter.NotificationCenter.SafeSet(ref _notificationCenter, value);
				RegisterAsObserver();
			}
		}

		public string ObserverId
		{
			get
			{
				return OBSERVER_ID;
			}
		}

		public string NotifierId
		{
			get
			{
				return OBSERVER_ID;
			}
		}

		private INotificationDataConverter NotifDataConverter { get; set; }
		private IWebInstancePool WebInstancePool { get; set; }
		private List<IMediaItem> MediaItems { get; set; }
		private IExportMediaItemFactory MediaItemFactory { get; set; }

		public CommunityExportCommunicator(INotificationCenter notificationCenter, INotificationDataConverter notifDataConverter, //
			IExportMediaItemFactory mediaItemFactory, IWebInstancePool webInstancePool)
		{
			MediaItemFactory = mediaItemFactory;
			NotifDataConverter = notifDataConverter;
			WebInstancePool = webInstancePool;
			NotificationCenter = notificationCenter;
		}
		/// <summary>
		/// Removes every registration made under this observer when the object is finalized.
		/// </summary>
		~CommunityExportCommunicator()
		{
			NotificationCenter.StopObserving(this);
		}

		/// <summary>
		/// ToList copies the list, so later changes to the caller's list don't change which items
		/// get updated or disposed; the item objects themselves are shared.
		/// </summary>
		public void RegisterMediaItems(IList<IMediaItem> mediaItems)
		{
			MediaItems = mediaItems.ToList();
		}

		/// <summary>
		/// Only items flagged NeedsTranscoding are cleared and refreshed through the factory.
		/// TranscodingDone is posted even when no item was flagged.
		/// </summary>
		public void UpdateTranscodedMediaItemsAndUpload()
		{
			MediaItems.ForEach(item =>
			{
				// This return only skips the current item, not the rest of the loop.
				if (!item.NeedsTranscoding) return;

				item.NeedsTranscoding = false;
				MediaItemFactory.UpdateMediaItem(item as MediaItem);
			});

			NotificationCenter.Post(this, Notifications.TranscodingDone, null);
		}

		/// <summary>
		/// Cancelling only posts a notification; no local state changes here.
		/// </summary>
		public void CancelUpload()
		{
			NotificationCenter.Post(this, Notifications.CancelRequestReceived, null);
		}

		private void RegisterAsObserver()
		{
			NotificationCenter.Observe(this, Notifications.UploadWillStart, null,
				(name, sender, data) =>
				{
					if (DoBeforeUpload != null) DoBeforeUpload();
				});

			NotificationCenter.Observe(this, Notifications.UploadDidFinish, null,
				(name, sender, data) =>
				{
					if (DoAfterUpload != null) DoAfterUpload();
				});

			NotificationCenter.Observe(this, Notifications.DialogDidClose, null,
				(name, sender, data) =>
				{
					CommunityDialogsClosed();
				});

			NotificationCenter.Observe(this, Notifications.UploadProgessUpdated, null,
				(name, sender, data) =>
				{
					// The same notification data is converted twice, once into raw progress values
					// and once into display strings.
					var info = new UploadProgressInfo
					{
						RawData = NotifDataConverter.ConvertNotificationData<UploadProgressRawData>(data),
						Strings = NotifDataConverter.ConvertNotificationData<UploadProgressStrings>(data)
					};

					if (DoWhenUploadProgressIsAvailable != null) DoWhenUploadProgressIsAvailable(info);
				});
			NotificationCenter.Observe(this, Notifications.MediaItemsNeedTranscoding, null,
				(name, sender, data) =>
				{
					// A notification without the ID key is ignored and raises no event.
					if (!data.ContainsKey(NotificationDataKeys.MediaItemIDsKey)) return;
					var fileItems = FindMediaItemsWhichNeedTranscoding(data[NotificationDataKeys.MediaItemIDsKey] as IList<string>);

					if (DoIfMediaItemsNeedTranscoding != null) DoIfMediaItemsNeedTranscoding(fileItems);
				});
		}

		/// <summary>
		/// Result order follows MediaItems, not the ID list, and IDs without a match are dropped;
		/// items A, B, C with IDs [C, A, X] give [A, C].
		/// </summary>
		private IFileMediaItem[] FindMediaItemsWhichNeedTranscoding(IList<string> mediaItemIDs)
		{
			var mediaItemsWhichNeedTranscoding = MediaItems.FindAll(item => mediaItemIDs.Contains(item.Id));

			return mediaItemsWhichNeedTranscoding.Select(item => MediaItemFactory.ConvertToFileMediaItem(item)).ToArray();
		}

		/// <summary>
		/// The order matters: the pool is cleared and the items are disposed and emptied before
		/// DoWhenDone, so its handlers see an empty list.
		/// </summary>
		private void CommunityDialogsClosed()
		{
			WebInstancePool.Clear();

			foreach (var mediaItem in MediaItems)
			{
				(mediaItem as MediaItem).Dispose();
			}

			MediaItems.Clear();

			if (DoWhenDone != null) DoWhenDone();
		}
	}
}
