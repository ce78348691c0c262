/*
 * Uploads a list of media items to the current web community and reports progress. When the view
 * loads, items the validator rejects are announced for transcoding, and the upload waits for a
 * TranscodingDone notification; otherwise it starts at once. PrepareAndPerformUpload starts the
 * transfer calculator and runs UploadUsingStream on a thread-pool thread. That method turns each
 * item into a transfer stream, listens to its events, uploads it and records a result on the item.
 * Cancelling and finishing normally both end in a single UploadDidFinish notification and a single
 * call of DoWhenDone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETOR.Utils.Client.Tools;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Export.Model.Interfaces;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;

namespace MITETOR.WebCommunity.Export.ViewModel
{
	public class UploadViewModel : ViewModelBase, IUploadViewModel, IObserver, INotifier
	{
		#region MEMBER VARIABLES
		/// <summary>
		/// One-based number of the item being uploaded, and 0 before the upload starts.
		/// CurrentItemIndex derives the list index from it, so 0 gives -1.
		/// </summary>
		int _currentItemNo = 0;
		ICommand _cancelCommand = null;
		/// <summary>
		/// Set by the stream's events during an item and cleared by ReportUploadedBytes. It tells
		/// that method whether the item's bytes were already counted through the stream.
		/// </summary>
		bool _transferNotificationsReceived = false;
		/// <summary>
		/// The stream of the item now uploading, kept so CancelUpload can detach from it and stop
		/// it. It is null between items.
		/// </summary>
		ITransferStream _currentTransferStream = null;
		bool _uploadFinishedPosted = false;
		/// <summary>
		/// One-shot flag for ShowUploadResults, so DoWhenDone runs once even when both cancel and
		/// completion reach it.
		/// </summary>
		bool _uploadResultsShown = false;
		#endregion

		#region PROPERTIES
		ITransferCalculator TransferCalculator { get; set; }
		IWebExportProxy WebExportProxy { get; set; }
		IStreamProvider StreamProvider { get; set; }
		IMediaItemValidator MediaItemValidator { get; set; }
		/// <summary>
		/// Read by the upload loop before each item and in its exception handlers, to tell a cancel
		/// apart from a server failure.
		/// </summary>
		bool UploadCanceled { get; set; }
		public IList<IMediaItem> MediaItems { get; private set; }
		
		/// <summary>
		/// Merged into every item's property dictionary; a key here replaces that item's own Title
		/// or Description.
		/// </summary>
		public IDictionary<UploadProperty, string> GeneralProperties { get; set; }

		public INotificationCenter NotificationCenter
		{
			get
			{
				return Utils.Client.NotificationCenter.NotificationCenter.SafeGet(_notificationCenter);
			}

			// Assigning the center also registers the observers, so TranscodingDone and cancel
			// requests are only handled after a center is set. Each assignment registers them
			// again.
			set
			{
				Utils.Client.NotificationCenter.NotificationCenter.SafeSet(ref _notificationCenter, value);
				RegisterAsObserver();
			}
		} INotificationCenter _notificationCenter;

		public string NotifierId
		{
			get
			{
				// ObserverId returns this same string, so the object uses one identity as both
				// notifier and observer.
				return "MITETOR.WebCommunity.Export.UploadViewModel";
			}
		}

		public string ObserverId { get { return NotifierId; } }
		#endregion

		#region CONSTRUCTORS
		public UploadViewModel(IWebExportProxy webExportProxy, IStreamProvider streamProvider, IList<IMediaItem> mediaItems, ITransferCalculator transferCalculator, IMediaItemValidator mediaItemValidator)
		{
			TransferCalculator = transferCalculator;
			WebExportProxy = webExportProxy;
			StreamProvider = streamProvider;
			MediaItemValidator = mediaItemValidator;
			MediaItems = mediaItems;

			_transferNotificationsReceived = false;
		}

		~UploadViewModel()
		{
			NotificationCenter.StopObserving(this);
		}
		#endregion

		#region NOTIFICATIONS
		/// <summary>
		/// IObserver method, registers its reactions to notifications
		/// </summary>
		void RegisterAsObserver()
		{
			// Runs once another component has handled the items announced by
			// WillTranscodingTakePlace.
			NotificationCenter.Observe(this, Model.Notifications.TranscodingDone, null, delegate(string name, INotifier sender, IDictionary<string, object> data)
			{
				PrepareAndPerformUpload();
			});

			// An outside cancel request takes the same path as the cancel button, including
			// showing the results.
			NotificationCenter.Observe(this, Model.Notifications.CancelRequestReceived, null, delegate(string name, INotifier sender, IDictionary<string, object> data)
			{
				CancelCommand.Execute(null);
			});
		}

		/// <summary>
		/// Sends a notification whenever there's upload progress
		/// </summary>
		void SendUploadProgressUpdatedNotification()
		{
			if (NotificationCenter.IsNull())
				return;

			Dictionary<string, object> uploadProgressUpdatedData = new Dictionary<string, object>();
			uploadProgressUpdatedData["CurrentItemNo"] = this.CurrentItemNo;
			uploadProgressUpdatedData["CurrentTitle"] = this.CurrentTitle;
			uploadProgressUpdatedData["PercentageSent"] = this.PercentageSent;
			uploadProgressUpdatedData["CommunityName"] = this.CommunityName;
			uploadProgressUpdatedData["TimeLeft"] = this.TimeLeft;
			uploadProgressUpdatedData["TotalItemCount"] = this.TotalItemCount;
			uploadProgressUpdatedData["TransferRate"] = this.TransferRate;

			// The rate is formatted as a kbps text for the Speed entry, while the raw double is
			// also sent under TransferRate.
			Core.Converter.TransferRateConverter transferRateConverter = new Core.Converter.TransferRateConverter();
			string transferRate = transferRateConverter.Convert(this.TransferRate, typeof(string), StringResources.Strings.IDS_TRANSFERRATETYPE_KBPS, null) as string;
			
			// These entries are ready-made localized strings. For example, ItemXofNisUploading
			// fills its template with CurrentItemNo and TotalItemCount, such as 2 and 5.
			uploadProgressUpdatedData["UploadingTo"] = string.Format(StringResources.Strings.IDS_EXPORT_UPLOADTOX, this.CommunityName);
			uploadProgressUpdatedData["TitleLabel"] = string.Format(StringResources.Strings.IDS_EXPORT_CURRENTITEMTITLE, this.CurrentTitle);
			uploadProgressUpdatedData["ItemXofNisUploading"] = string.Format(StringResources.Strings.IDS_EXPORT_UPLOADINGFILENOFM, this.CurrentItemNo, this.TotalItemCount);
			uploadProgressUpdatedData["FileSize"] = string.Format(StringResources.Strings.IDS_FILESIZE, this.FileSize, StringResources.Strings.IDS_BYTES);
			uploadProgressUpdatedData["Speed"] = string.Format(StringResources.Strings.IDS_TRANSFERRATE, transferRate, StringResources.Strings.IDS_KBPS);
			uploadProgressUpdatedData["RemainingTime"] = string.Format(StringResources.Strings.IDS_REMAININGTIME, this.TimeLeft, StringResources.Strings.IDS_SEC);

			NotificationCenter.Post(this, Model.Notifications.UploadProgessUpdated, uploadProgressUpdatedData);
		}

		void PostUploadFinishedNotification()
		{
			if (_uploadFinishedPosted)
				return;

			_uploadFinishedPosted = true;
			// After this post the object stops observing, so later cancel requests or
			// TranscodingDone notifications are ignored.
			NotificationCenter.Post(this, Model.Notifications.UploadDidFinish, null, true);
			NotificationCenter.StopObserving(this);
		}
        #endregion

		#region PUBLIC METHODS
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// When any item needs transcoding, the upload is deferred until the TranscodingDone
			// notification arrives.
			if (WillTranscodingTakePlace())
				return;

			PrepareAndPerformUpload();
		}

		public override void ViewDidClose()
		{
			// Closing the view cancels an upload still running and posts the finish notification
			// if it was not posted yet.
			CancelUpload();
	    }
		#endregion

		#region PROPERTIES FOR BINDING
		public BitmapFrame Thumbnail
		{
			get
			{
				// The index is clamped to the list. Before the start, -1 becomes 0. After the last
				// item, CurrentItemNo is Count + 1: with 3 items it is 4, giving index 3, which is
				// clamped to 2.
				int itemIndex = CurrentItemIndex;

				if (itemIndex == -1)
					itemIndex = 0;

				if (itemIndex >= MediaItems.Count)
					itemIndex = MediaItems.Count - 1;

				IMediaItem currentMediaItem = MediaItems[itemIndex];
				
				return currentMediaItem.Thumbnail;
			}
		}

		public long FileSize
		{
			get
			{
				// Uses the same clamping as Thumbnail, so before the start and after the end the
				// shown size belongs to the first or last item.
				int itemIndex = CurrentItemIndex;

				if (itemIndex == -1)
					itemIndex = 0;

				if (itemIndex >= MediaItems.Count)
					itemIndex = MediaItems.Count - 1;

				IMediaItem currentMediaItem = MediaItems[itemIndex];

				return currentMediaItem.Size;
			}
		}
		#endregion

		#region PUBLIC PROPERTIES FOR BINDING
		public int CurrentItemNo
		{
			get
			{
				return _currentItemNo;
			}

			private set
			{
				if (_currentItemNo == value)
					return;

				// The item number drives every other bound value, so all of them are refreshed
				// together.
				_currentItemNo = value;
				OnPropertyChanged("CurrentItemNo");
				OnPropertyChanged("CurrentTitle");
				OnPropertyChanged("Thumbnail");
				OnPropertyChanged("FileSize");
				OnPropertyChanged("TransferRate");
				OnPropertyChanged("TimeLeft");
				OnPropertyChanged("PercentageSent");
			}
		}

		public int TotalItemCount
		{
			get
			{
				return this.MediaItems.Count;
			}
		}

		public string CommunityName
		{
			get
			{
				return WebExportProxy.CurrentCommunity.FriendlyName;
			}
		}

		public string CurrentTitle
		{
			get
			{
				// Unlike Thumbnail and FileSize, the title is empty outside the list range, for
				// example before the upload or after the last item.
				if (CurrentItemIndex == -1 || CurrentItemIndex >= MediaItems.Count)
				{
					return "";
				}
				else
				{
					return MediaItems[CurrentItemIndex].Title; 
				}
			}
		}

		public double TransferRate
		{
			get
			{
				return TransferCalculator.TransferRate;
			}
		}

		public int PercentageSent
		{
			get
			{
				return TransferCalculator.PercentageTransfered;
			}
			set
			{ }
		}

		public long TimeLeft
		{
			get
			{
				return TransferCalculator.TimeLeft;
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				if (_cancelCommand == null)
				{
					_cancelCommand = new RelayCommand(
						param =>
						{
							// Cancel sets the flag and marks pending items first, then shows the
							// results. The worker's later call to ShowUploadResults is then
							// ignored by the one-shot flag.
							CancelUpload();
							ShowUploadResults();
						},
						param => true
					);
				}

				return _cancelCommand;
			}
		}

		/// <summary>
		/// Set by the window view model to switch to the finished view. It has to be set before the
		/// upload ends or is cancelled, since ShowUploadResults executes it.
		/// </summary>
		public ICommand DoWhenDone { get; set; } = null;
		#endregion

		#region PRIVATE PROPERTIES
		int CurrentItemIndex
		{
			get
			{
				// CurrentItemNo 1 maps to index 0.
				return _currentItemNo - 1;
			}
		}
		#endregion

		#region PRIVATE METHODS FOR UPLOAD
		/// <summary>
		/// Prepares upload related properties for the uploading, updates UI and calls PerformUpload method
		/// Executed by whoever last within the notification pipeline
		/// </summary>
		void PrepareAndPerformUpload()
		{
			// Starting at 1 puts the first item's title, thumbnail and size on screen before any
			// bytes are sent.
			this.CurrentItemNo = 1;

			// The summed size of all items, including ones that later fail to convert, is what the
			// calculator treats as complete.
			long uploadItemsSumSize = 0;
			foreach (IMediaItem mediaItem in MediaItems)
            {
				uploadItemsSumSize += mediaItem.Size;
            }

			TransferCalculator.Start(uploadItemsSumSize);
			UploadCanceled = false;
			
			// The items are uploaded on a thread-pool thread. The finish notification and the
			// results are then marshalled back through MainThread.
			System.Threading.ThreadPool.QueueUserWorkItem(x => 
			{
				NotificationCenter.Post(this, Model.Notifications.UploadWillStart, null, true);
				
				UploadUsingStream();

				MainThread.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
				{
					PostUploadFinishedNotification();
					ShowUploadResults();
				}));
			});
		}

		/// <summary>
		/// Finds items that need transcoding and posts a notification requesting their conversion
		/// </summary>
		/// <returns>true if conversion takes place, false if not</returns>
		bool WillTranscodingTakePlace()
		{
			// Finds all mediaItem that require conversion
			List<IMediaItem> mediaItemsNotReadyForUpload = new List<IMediaItem>(MediaItems).FindAll(
				item => !MediaItemValidator.IsReadyForUpload(item));

			// The items that need conversion are identified by their Ids in the notification data,
			// under MediaItemIDsKey.
			if (mediaItemsNotReadyForUpload.Count > 0)
			{
				// Sends a list of Ids of items that need conversion
				Dictionary<string, object> notificationData = new Dictionary<string, object>();

				notificationData[Model.NotificationDataKeys.MediaItemIDsKey] = new List<string>(mediaItemsNotReadyForUpload.Select(item => item.Id));
				NotificationCenter.Post(this, Model.Notifications.MediaItemsNeedTranscoding, notificationData);
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Uploads each item from its URI without a transfer stream, so no progress events arrive
		/// and progress moves by whole item sizes. An unexpected exception is reported and
		/// rethrown, which ends the loop.
		/// </summary>
		void UploadWithoutStream()
		{
			var webUploadManager = WebExportProxy.UploadManager;

			int currentItemNo = 1;

			foreach (IMediaItem mediaItem in MediaItems)
			{
				if (UploadCanceled)
				{
					break;
				}

				try
				{
					IDictionary<UploadProperty, string> propertiesDictionary = GeneratePropertiesDictionary(mediaItem);

					webUploadManager.Upload(WebExportProxy.CurrentCommunity, mediaItem.URI, propertiesDictionary);
					mediaItem.Result = ResultType.Uploaded; //Assumes all done ok
				}
				catch (ApplicationException)
				{
					if (UploadCanceled)
					{
						mediaItem.Result = ResultType.Cancelled;
					}
					else
					{
						mediaItem.Result = ResultType.ServerError;
					}
				}
				catch (Exception ex)
				{
					HandleError(StringResources.Strings.IDS_ERROR, ex, false);
					throw;
				}

				ReportUploadedBytes(mediaItem.Size);
				currentItemNo++;
				// The item number moves on through the UI thread at background priority, after the
				// item's bytes are reported.
				MainThread.BeginInvoke(DispatcherPriority.Background, new Action(() => CurrentItemNo = currentItemNo));
			}
		}

		void UploadUsingStream()
		{
			var webUploadManager = WebExportProxy.UploadManager;

			int currentItemNo = 1;
			// The cancel flag is checked only between items; an item already in transfer is
			// stopped through its stream by CancelUpload.
			foreach (IMediaItem mediaItem in MediaItems)
			{
				// Stops uploading if canceled
				if (UploadCanceled)
				{
					break;
				}

				// Converts MediaItem to the related derived stream
				_currentTransferStream = StreamProvider.ConvertToStream(mediaItem);

				// Continues to next item if the item was without a stream
				if (_currentTransferStream == null)
				{
					// A transcoding failure already recorded is kept, and any other item without a
					// stream becomes Unknown. Such items skip ReportUploadedBytes and do not
					// advance the item number.
					if (mediaItem.Result != ResultType.TranscodingFailed)
						mediaItem.Result = ResultType.Unknown;

					continue;
				}

				// Subscribing before Upload lets the stream's events set
				// _transferNotificationsReceived and feed the calculator.
				Subscribe(_currentTransferStream);

				try
				{
					IDictionary<UploadProperty, string> propertiesDictionary = GeneratePropertiesDictionary(mediaItem);
					webUploadManager.Upload(WebExportProxy.CurrentCommunity, _currentTransferStream, mediaItem.URI, propertiesDictionary);

					mediaItem.Result = ResultType.Uploaded; //Assumes all done ok
				}
				catch (Core.Exceptions.ServerResponseErrorException ex)
				{
					// The server's message is kept on the item, and the details view shows it
					// instead of the generic text for ServerError.
					mediaItem.ErrorDescription = ex.Message;
					mediaItem.Result = ResultType.ServerError;
				}
				catch (ApplicationException)
				{
					// The same exception type counts as Cancelled after a cancel and as a server
					// error otherwise.
					if (UploadCanceled)
					{
						mediaItem.Result = ResultType.Cancelled;
					}
					else
					{
						mediaItem.Result = ResultType.ServerError;
					}
				}
				catch (IOException)
				{
					mediaItem.Result = ResultType.Unknown;
				}
				catch (Exception ex)
				{
					HandleError(StringResources.Strings.IDS_ERROR, ex, false);
					// An unexpected exception marks the item as failed with an unknown error, and
					// the loop goes on so the finish notification and results are still posted.
					mediaItem.Result = ResultType.Unknown;
				}
				finally
				{
					if (_currentTransferStream != null)
					{
						Unsubscribe(_currentTransferStream);
					}
					// Clearing the field ends the span in which CancelUpload can reach this item's
					// stream.
					_currentTransferStream = null;
				}

				// Adds the item's size only if the stream sent no events, then advances the item
				// number.
				ReportUploadedBytes(mediaItem.Size);
				currentItemNo++;
				MainThread.BeginInvoke(DispatcherPriority.Background, new Action(() => CurrentItemNo = currentItemNo));
			}
		}

		void ReportUploadedBytes(long uploadedBytes)
		{
			// For a 1000-byte item whose stream raised events, the bytes were already reported by
			// OnStreamProgress, so nothing is added. Without events, the full 1000 is added here
			// at once.
			if (!_transferNotificationsReceived)
			{
				// Notify transfer calculators
				TransferCalculator.ReportTransferedBytes(uploadedBytes);
			}

			// Reset so that the next item starts with no events seen.
			_transferNotificationsReceived = false;
		}

		/// <summary>
		/// Generates a dictionary containing general properties as defined with the folders plugin and properties
		/// that are specific to a item in the library. 
		/// </summary>
		/// <param name="item"></param>
		/// <returns>Dictionary to send with upload request</returns>
		IDictionary<UploadProperty, string> GeneratePropertiesDictionary(IMediaItem item)
		{
			// Title and Description are set first so that general properties with the same keys
			// override them.
			Dictionary<UploadProperty, string> result = new Dictionary<UploadProperty, string>();

			result[UploadProperty.Title] = item.Title;
			result[UploadProperty.Description] = item.Description;

			// Add general properties to the result dictionary
			if (GeneralProperties != null)
			{
				foreach (UploadProperty key in GeneralProperties.Keys)
				{
					result[key] = GeneralProperties[key];
				}
			}

			return result;
		}

		void ShowUploadResults()
		{
			if (_uploadResultsShown)
				return;

			_uploadResultsShown = true;
			// In the window view model this command swaps the upload view for the finished view.
			DoWhenDone.Execute(null);
		}

		void CancelUpload()
		{
			UploadCanceled = true;

			if (_currentTransferStream != null)
			{
				Unsubscribe(_currentTransferStream);
				// The stream's transfer predicate is replaced by one that always refuses, and the
				// handlers are already detached, so this item stops sending progress.
				_currentTransferStream.CanDoTransfer = obj => false;
			}

			foreach (IMediaItem mediaItem in MediaItems)
			{
				// Only items not yet attempted become Cancelled; results already recorded stay as
				// they are.
				if (mediaItem.Result == ResultType.NotStarted)
				{
					mediaItem.Result = ResultType.Cancelled;
				}
			}

			// UploadDidFinish is posted only once, whichever of cancel or the worker comes first.
			PostUploadFinishedNotification();
		}
		#endregion

		#region PRIVATE METHODS FOR TRANSFER & PROGRESS
		void Subscribe(ITransferStream stream)
		{
			stream.OnTransferStarted += OnTransferStarted;
			stream.OnTransferProgress += OnStreamProgress;
		}

		void Unsubscribe(ITransferStream stream)
		{
			stream.OnTransferStarted -= OnTransferStarted;
			stream.OnTransferProgress -= OnStreamProgress;
		}

		/// <summary>
		/// Event handler for forwarding stream progress (byte read) to the object that keeps track of the number 
		/// of bytes transfered.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		void OnStreamProgress(object sender, Core.Model.TransferEventArgs args)
		{
			// Marks that this item's bytes arrive through the stream, so ReportUploadedBytes does
			// not add the item size again.
			_transferNotificationsReceived = true;

			// Notify transfer calculators
			TransferCalculator.ReportTransferedBytes(args.BytesRead);
			// Runs on the thread that raised the stream event; only the property changes below are
			// moved to the UI thread.
			SendUploadProgressUpdatedNotification();

			MainThread.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
			{
				OnPropertyChanged("TransferRate");
				OnPropertyChanged("TimeLeft");
				OnPropertyChanged("PercentageSent");
            }));			
		}

		void OnTransferStarted()
		{
			// A stream that starts a transfer also suppresses the whole-item report, even if it
			// then sends no progress.
			_transferNotificationsReceived = true;
		}
		#endregion
	}
}
