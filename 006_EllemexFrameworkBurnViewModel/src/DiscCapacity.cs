namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// This object described physical properties of a storage medium
	/// </summary>
	public struct DiscCapacity
	{
		/// <summary>
		/// The overall capacity of the media in bytes.
		/// </summary>
		public PositionOnDisc totalCapacity;
		/// <summary>
		/// The used capacity of the media in bytes.
		/// The used capacity is calculated by adding all tracks contained and adding an overhead of between
		/// 200 and 500 MB. As the overhead size is dependently on the specific bunring process, 
		/// if you require the exact used capacity, you need to perform a simulated burn.
		/// </summary>
		public PositionOnDisc usedCapacity;
		/// <summary>
		/// The free capacity of the disc in bytes.
		/// </summary>
		public PositionOnDisc freeCapacity;
		/// <summary>
		/// The blanked capacity of the media, meaning capacity freed by erroneous/blank tracks.
		/// </summary>
		/// <remarks>
		/// Note that it is only foreseeable if the blanked capacity results from mode2 track space being overwritten by blank audio tracks.
		/// In this case we do not overwrite the track with empty blocks because they would be interpreted as data.
		/// </remarks>
		public PositionOnDisc blankDataDiscCapacity;
		/// <summary>
		/// *	The blanked capacity of the media, meaning capacity freed by erroneous/blank audio tracks.
		/// </summary>
		/// <remarks>
		/// Note that it is only foreseeable if the blanked capacity results from audio track space being overwritten by blank mode2 tracks.
		/// In this case we do not overwrite the track with empty blocks because they would be interpreted as data.Thus this is a hint that
		/// it could be possible to burn between 200 and 500 MB of Data to mixed mode media if new mode2 tracks get contained in a one - session audio compilation.
		/// </remarks>
		public PositionOnDisc blankAudioDiscCapacity;
	}
}
