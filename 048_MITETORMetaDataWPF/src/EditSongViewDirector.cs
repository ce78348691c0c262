/*
 * Runs the per-song edit dialog for a list of files. CreateViewModel fills Tracks with one empty
 * placeholder per existing file and hands those same objects to the view model. When a
 * TrackDataWillBeShown notification arrives, a thread-pool work item reads that file, copies the
 * values into the placeholder, and posts a per-track update. TrackDataDidUpdateProperties
 * notifications maintain ChangedTracks, and on Accept only those tracks are written back to their
 * files. The fetch and clean paths take _tracksLock because they run on different threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.MetaDataWPF.IO;
using MITETOR.MetaDataWPF.View.Interfaces;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.NotificationCenter;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETORMetaDataLib;

namespace MITETOR.MetaDataWPF
{
	public class EditSongViewDirector : BaseDirector<IWindow, IEditSongViewModel>, IEditSongViewDirector, IObserver, INotifier
	{
		private static readonly string NOTIFIER_ID = "MITETOR.MetaDataWPF.EditSongViewDirector";
		
		private INotificationCenter _notificationCenter;
		
		private IViewFactory ViewFactory { get; set; }
		private IViewModelFactory ViewModelFactory { get; set; }
		
		private IEditSongViewModel ViewModel { get; set; }
		private IDictionary<string, TrackData> Tracks { get; set; }
		private ITrackDataFactory TrackDataFactory { get; set; }
		private ITrackDataPropertyMapper TrackDataPropertyMapper { get; set; }
		private IList<TrackData> ChangedTracks { get; set; }
		private readonly object _tracksLock = new object();
		
		#region DI
		public EditSongViewDirector(IViewFactory viewFactory, IViewModelFactory viewModelFactory, ITrackDataFactory trackDataFactory, ITrackDataPropertyMapper trackDataPropertyMapper, INotificationCenter notificationCenter)
		{
			ViewFactory = viewFactory;
			ViewModelFactory = viewModelFactory;
			
			TrackDataFactory = trackDataFactory;
			TrackDataPropertyMapper = trackDataPropertyMapper;
			
			NotificationCenter = notificationCenter;
			
			Tracks = new Dictionary<string, TrackData>();
			ChangedTracks = new List<TrackData>();
		}
		
		public INotificationCenter NotificationCenter {
			get { return MITETOR.Utils.Client.NotificationCenter.NotificationCenter.SafeGet(_notificationCenter); }
			// Setting the center also calls RegisterAsObserver, so the constructor's assignment is
			// what subscribes the director to both notifications.
			set { MITETOR.Utils.Client.NotificationCenter.NotificationCenter.SafeSet(ref _notificationCenter, value); RegisterAsObserver(); }
		}
			
		public string NotifierId { get { return NOTIFIER_ID; } }
		public string ObserverId { get { return NotifierId; } }
		
		private void RegisterAsObserver()
		{
			// The file read is queued on the thread pool so the thread delivering the notification
			// is not blocked by disk access.
			NotificationCenter.Observe(this, "MITETOR.MetaDataWPF.TrackDataWillBeShown", null, delegate(string name, INotifier sender, IDictionary<string, object> data){
			                           	string trackDataId = data["TrackDataID"] as string;
			                           	ThreadPool.QueueUserWorkItem(obj => FetchTrackMetaDataAndUpdate(trackDataId));
			                           });
			                           	
			NotificationCenter.Observe(this, "MITETOR.MetaDataWPF.TrackDataDidUpdateProperties", null, delegate(string name, INotifier sender, IDictionary<string, object> data){
			                           	string trackDataId = data["TrackDataID"] as string;
			                           	// The change type is unboxed with a direct cast, so the
			                           	// posting side must store a NOSMDTrackPropertiesChangeType
			                           	// value under this key.
			                           	NOSMDTrackPropertiesChangeType trackPropertiesChangeType = (NOSMDTrackPropertiesChangeType) data["TrackPropertiesChangeType"];
			                           	PropertiesForFileHaveChanged(trackDataId, trackPropertiesChangeType);
			                           });
		}
		#endregion
		
		protected override void PerformCleanup()
		{
			// Observers are removed first, even when no view model was built, because registration
			// happens in the constructor and not in CreateViewModel.
			NotificationCenter.StopObserving(this);
			if (ViewModel == null) {
				return;
			}
			
			ViewModel.AcceptButtonPressed -= AcceptButtonPressed;
			ViewModel.CancelButtonPressed -= CancelButtonPressed;
			ViewModel = null;
		}

		protected override IWindow CreateView (IEditSongViewModel viewModel)
		{
			return ViewFactory.CreateEditSongView(viewModel);
		}
		
		protected override IEditSongViewModel CreateViewModel (params object[] args)
		{
			// Two positional arguments come from the public ComposeView overload: the file paths
			// and the genre map. Genres is passed on even when it is null or of the wrong type.
			if (args.Count() != 2) {
				throw new ArgumentException();
			}
			
			var files = args[0] as IList<string>;
			IDictionary<string, string> genres = args[1] as IDictionary<string, string>;
			
			if (files == null) {
				throw new ArgumentException();
			}
			
			// Placeholders are created before the view model so it receives the same objects that
			// FetchTrackMetaDataAndUpdate later fills in.
			FillTrackListWithEmptyTracks(files);
			
			ViewModel = ViewModelFactory.CreateEditSongViewModel(Tracks.Values.ToList(), genres);
			
			ViewModel.AcceptButtonPressed += AcceptButtonPressed;
			ViewModel.CancelButtonPressed += CancelButtonPressed;
			
			return ViewModel;
		}
		
		
		public override void ComposeView(bool showModal, System.Windows.Window owner)
		{
			throw new NotSupportedException("Please call ComposeView(bool, Window, IDictionary<string, TrackData>), IDictionary<string, string>");
		}
		
		#region IEditSongViewDirector implementation
		public void ComposeView (bool showModal, System.Windows.Window owner, IList<string> files, IDictionary<string, string> genres)
		{
			base.ComposeView(showModal, owner, new object[] { files, genres });
		}
		#endregion
		
		void CancelButtonPressed ()
		{
			CloseView();
			CleanTracks();
		}
		
		void AcceptButtonPressed ()
		{
			CloseView();
			// The commit runs after closing but before CleanTracks, because CommitChanges reads
			// the TrackData objects that CleanTracks disposes and removes.
			CommitChanges();
			CleanTracks();
		}
		
		void CleanTracks ()
		{
			// Held while disposing and clearing so a worker in FetchTrackMetaDataAndUpdate cannot
			// copy into a track mid-cleanup; afterwards its lookup fails and it returns.
			lock (_tracksLock) {
				foreach (TrackData item in Tracks.Values) {
					item.Dispose();
				}
				Tracks.Clear();
			}
		}
		
		/// <summary>
		/// Replaces the placeholder's fields with freshly read values, then posts a per-track
		/// update so the matching view can refresh. An unknown id, or a track removed when the
		/// dialog closed, is skipped.
		/// </summary>
		void FetchTrackMetaDataAndUpdate(string trackDataId)
		{
			TrackData fetchedTrackData;
			lock (_tracksLock) {
				if (!Tracks.TryGetValue(trackDataId, out fetchedTrackData)) {
					return;
				}
			}
			// The file is read outside the lock so slow disk access does not block CleanTracks or
			// other fetches.
			var freshTrackData = TrackDataFactory.CreateTrackDataForFile(fetchedTrackData.Id);
			
			lock (_tracksLock) {
				TrackData currentTrackData;
				// Checked again after the read because the dialog may have closed meanwhile.
				// Comparing references also rejects a different object stored under the same id.
				if (!Tracks.TryGetValue(trackDataId, out currentTrackData) || currentTrackData != fetchedTrackData) {
					return;
				}
				// Fields are copied onto the existing object instead of replacing it, because the
				// view model holds references to these placeholders.
				fetchedTrackData.Track = freshTrackData.Track;
				fetchedTrackData.Title = freshTrackData.Title;
				fetchedTrackData.Artist = freshTrackData.Artist;
				fetchedTrackData.Genre = freshTrackData.Genre;
				fetchedTrackData.Year = freshTrackData.Year;
				fetchedTrackData.Album = freshTrackData.Album;
				fetchedTrackData.AlbumArtStream = freshTrackData.AlbumArtStream;
				fetchedTrackData.AlbumArtFactoryMethod = freshTrackData.AlbumArtFactoryMethod;
			}
			
			TrackDidUpdateProperties(fetchedTrackData.Id, true);
		}
		
		void FillTrackListWithEmptyTracks (IList<string> files)
		{
			foreach (var file in files) {
				// Paths that do not exist are skipped, so the dialog can show fewer tracks than
				// were passed in.
				if (!File.Exists(file)) {
					continue;
				}
				var trackData = TrackDataFactory.CreateEmptyTrackData(file);
				
				// Keyed by the factory's Id, which this class also uses as the file path when
				// reading and saving; a repeated id keeps the last placeholder.
				Tracks[trackData.Id] = trackData;
			}
		}
		
		private void TrackDidUpdateProperties(string trackId, bool isNewValue)
		{
			var data = new Dictionary<string, object>() {
				{ "TrackDataID", trackId },
				{ "IsNewValue", isNewValue }
			};
			// The name carries the track id as a suffix, for example
			// "MITETOR.MetaDataWPF.TrackDataDidUpdateProperties.C:\a.mp3". This way only observers of
			// that one track receive it.
			var notificationName = string.Format("{0}.{1}", "MITETOR.MetaDataWPF.TrackDataDidUpdateProperties", trackId);
			NotificationCenter.Post(this, notificationName, data);
		}
		
		private void PropertiesForFileHaveChanged(string trackDataId, NOSMDTrackPropertiesChangeType propertiesChangeType)
		{
			// Any adds the track to the pending writes and Unknown removes it; other change types
			// leave the list as it is.
			if (propertiesChangeType == NOSMDTrackPropertiesChangeType.Any) {
				ChangedTracks.Add(Tracks[trackDataId]);
			} else if (propertiesChangeType == NOSMDTrackPropertiesChangeType.Unknown) {
				if (ChangedTracks.Contains(Tracks[trackDataId])) {
					ChangedTracks.Remove(Tracks[trackDataId]);
				}
			}
		}
		
		private void CommitChanges()
		{
			// Only tracks reported as changed are written, and a file that has vanished since the
			// dialog opened is skipped.
			foreach (var trackData in ChangedTracks) {
				if (!File.Exists(trackData.Id)) {
					continue;
				}
				
				try {
					var metaData = new MetaDataAccessor(trackData.Id);
					
					// Every public property of the runtime type is tried. The mapper decides which
					// ones correspond to metadata keys, and a null key means the property is not
					// written to the file.
					var properties = trackData.GetType().GetProperties();
					foreach (var property in properties) {
						string metadataKey = TrackDataPropertyMapper.MetaDataKeyForTrackDataPropertyName(property.Name);
						if (metadataKey == null) {
							continue;
						}
						object value = TrackDataPropertyMapper.GetTrackDataPropertyValueForMetaDataKey(trackData, metadataKey);
						if (value != null) {
							metaData.SetMetadata(metadataKey, value);
						}
					}
					
					metaData.Save();
				} catch (IOException) {
					continue;
				}
			}
		}
	}
}
