using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	/// <summary>
	/// The disc in a drive, or the virtual disc of a mounted image, as read from the engine.
	/// </summary>
	public class Disc : OpticalMedia
	{
		/// <summary>
		/// What is read about a disc on a worker thread before the Disc is built on the UI thread.
		/// Capacities are in sectors; -1 means unknown.
		/// </summary>
		internal struct DiscInfos
		{
			public string volumeLabel;
			public CopyProtectionStatus copyProtection;
			public DiscType currentDiscType;
			public MediaType currentMediaType;
			public SessionStatus sessionStatus;
			public HashSet<long> currentReadSpeeds;
			public HashSet<long> currentWriteSpeeds;
			public DiscLayout discLayout;
			public List<AbstractSession> sessionsOnDisc;
			public CDTextInformation cdTextDiscInfo;
			public List<CDTextInformation> cdTextTrackInfoList;
			public long totalDiscCapacity;
			public long usedDiscCapacity;
			public long freeDiscCapacity;
		}

		internal Disc()
		{
			Sessions = new Collection<AbstractSession>();
			Tracks = new Collection<Track>();
			CDTextTrackInformation = new Collection<CDTextInformation>();
			CurrentReadSpeeds = new HashSet<long>();
			CurrentWriteSpeeds = new HashSet<long>();
			LogicalReadSpeeds = new HashSet<float>();
			LogicalWriteSpeeds = new HashSet<float>();
		}

		public DiscCapacity Capacity { get; internal set; }
		public LogicalCapacity LogicalCapacity { get; internal set; }
		public string VolumeLabel { get; internal set; }
		public SessionStatus SessionStatus { get; internal set; }
		public DiscType CurrentDiscType { get; internal set; }
		public MediaType CurrentMediaType { get; internal set; }
		public CopyProtectionStatus CopyProtection { get; internal set; }
		public HashSet<long> CurrentReadSpeeds { get; internal set; }
		public HashSet<float> LogicalReadSpeeds { get; internal set; }
		public HashSet<long> CurrentWriteSpeeds { get; internal set; }
		public HashSet<float> LogicalWriteSpeeds { get; internal set; }
		public DiscLayout DiscLayout { get; internal set; }
		public Collection<AbstractSession> Sessions { get; internal set; }
		public Collection<Track> Tracks { get; internal set; }
		public CDTextInformation CDTextDiscInformation { get; internal set; }
		public Collection<CDTextInformation> CDTextTrackInformation { get; internal set; }

		/// <summary>
		/// The kind of content, told from the session status and the tracks: audio tracks only,
		/// data only (one or more sessions), data first then audio (mixed mode) or audio first then
		/// data (CD-Extra).
		/// </summary>
		public LogicalFormatType LogicalFormatType
		{
			get
			{
				if (CurrentMediaType == MediaType.MT_NO_DISC)
					return LogicalFormatType.NoDisc;
				if (SessionStatus == SessionStatus.EmptyDisc)
					return LogicalFormatType.Empty;
				if (Tracks.Count == 0)
					return LogicalFormatType.Unknown;
				int audioTracks = 0;
				foreach (Track track in Tracks)
				{
					if (track.Type == TrackType.AudioMode)
						audioTracks++;
				}
				if (audioTracks == Tracks.Count)
					return LogicalFormatType.Audio;
				if (audioTracks == 0)
					return Sessions.Count > 1 ? LogicalFormatType.DataMultisession : LogicalFormatType.DataSingleSession;
				return Tracks[0].Type == TrackType.AudioMode ? LogicalFormatType.CDExtra : LogicalFormatType.MixedMode;
			}
		}

		/// <summary>
		/// Rewritable discs (CD-RW, DVD±RW, BD-RE) and random-access discs (DVD-RAM) can be erased.
		/// </summary>
		public bool IsEraseable
		{
			get { return CurrentDiscType == DiscType.Rewritable || CurrentDiscType == DiscType.RandomAccessMedia; }
		}

		/// <summary>
		/// Sets the capacities from sectors; a negative total means the total is unknown.
		/// </summary>
		internal void SetDiscCapacity(long total, long used, long free)
		{
			DiscCapacity capacity = new DiscCapacity();
			capacity.totalCapacity = new PositionOnDisc(false, false) { Sectors = total };
			capacity.usedCapacity = new PositionOnDisc(false, false) { Sectors = used };
			capacity.freeCapacity = new PositionOnDisc(false, false) { Sectors = free };
			// A blank disc of this kind holds what is free now plus what is used now.
			capacity.blankDataDiscCapacity = new PositionOnDisc(false, false) { Sectors = free + used };
			capacity.blankAudioDiscCapacity = new PositionOnDisc(true, true) { Sectors = free + used };
			Capacity = capacity;
			LogicalCapacity logical = new LogicalCapacity();
			logical.usedCapacityAsSum = capacity.usedCapacity;
			logical.usedCapacityFromOS = capacity.usedCapacity;
			LogicalCapacity = logical;
		}

		/// <summary>
		/// An image is full: its size is both the used and the whole capacity.
		/// </summary>
		internal void SetDiscImageCapacity(long imageSize)
		{
			SetDiscCapacity(imageSize, imageSize, 0);
		}
	}
}
