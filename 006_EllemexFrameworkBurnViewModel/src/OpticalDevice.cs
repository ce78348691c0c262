using System.Collections.Generic;
using System.Windows;

namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// A drive as the burn model reports it. The model's provider creates the devices; this class
	/// only holds what the model tells. The disc in the drive and its recognition status are
	/// dependency properties, so listeners see media changes.
	/// </summary>
	public abstract class OpticalDevice : DependencyObject
	{
		#region Dependency properties

		public static readonly DependencyProperty DiscRecognitionStatusProperty = DependencyProperty.Register(
			"DiscRecognitionStatus",
			typeof(DiscRecognitionStatus),
			typeof(OpticalDevice),
			new UIPropertyMetadata(DiscRecognitionStatus.NoInformationAvailable));

		/// <summary>
		/// Null while no disc is known in the drive.
		/// </summary>
		public static readonly DependencyProperty CurrentDiscInDriveProperty = DependencyProperty.Register(
			"CurrentDiscInDrive",
			typeof(OpticalMedia),
			typeof(OpticalDevice),
			new UIPropertyMetadata(null));

		#endregion

		#region Constructor

		protected OpticalDevice()
		{
			MediaWriteSupport = new HashSet<MediaType>();
		}

		#endregion

		#region Properties

		public DiscRecognitionStatus DiscRecognitionStatus
		{
			get { return (DiscRecognitionStatus)GetValue(DiscRecognitionStatusProperty); }
			set { SetValue(DiscRecognitionStatusProperty, value); }
		}

		public OpticalMedia CurrentDiscInDrive
		{
			get { return (OpticalMedia)GetValue(CurrentDiscInDriveProperty); }
			set { SetValue(CurrentDiscInDriveProperty, value); }
		}

		/// <summary>
		/// A plain property, so it can be read off the UI thread (BurnEngine reads it in the
		/// provider's CollectionChanged handler).
		/// </summary>
		public DriveStatus CurrentDriveStatus
		{
			get;
			set;
		}

		public char DriveLetter
		{
			get;
			protected set;
		}

		public string VendorName
		{
			get;
			protected set;
		}

		public string ProductName
		{
			get;
			protected set;
		}

		/// <summary>
		/// Identifies the drive across runs (kept as the last selected recorder).
		/// </summary>
		public string UniqueMountID
		{
			get;
			protected set;
		}

		/// <summary>
		/// The media types the drive can write, including the family wildcards (MT_CD_ANY,
		/// MT_DVD_ANY, MT_BD_ANY) for each family it writes. Empty for a read-only drive.
		/// </summary>
		public HashSet<MediaType> MediaWriteSupport
		{
			get;
			protected set;
		}

		public bool IsRecorder
		{
			get { return MediaWriteSupport.Count > 0; }
		}

		public bool IsDVDRecorder
		{
			get { return MediaWriteSupport.Contains(MediaType.MT_DVD_ANY); }
		}

		public bool IsBDRecorder
		{
			get { return MediaWriteSupport.Contains(MediaType.MT_BD_ANY); }
		}

		public bool IsReadOnly
		{
			get { return !IsRecorder; }
		}

		/// <summary>
		/// True for the virtual drive that writes image files; ImageRecorder says so.
		/// </summary>
		public virtual bool IsImageRecorder
		{
			get { return false; }
		}

		/// <summary>
		/// The device views sort by this: drives by letter, the image recorder last.
		/// </summary>
		public int SortIndex
		{
			get { return IsImageRecorder ? int.MaxValue : DriveLetter; }
		}

		#endregion
	}
}
