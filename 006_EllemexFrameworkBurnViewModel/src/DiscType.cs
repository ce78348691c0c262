namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Kind of medium in the drive.
	/// </summary>
	public enum DiscType
	{
		/// <summary>
		/// Types for medium provided with original replicated content.
		/// </summary>
		OriginalPressedMedia,

		/// <summary>
		/// Types for media writable with packetWriting - hint: also DVD-R DL can be written that way.
		/// </summary>
		RandomAccessMedia,

		/// <summary>
		/// Types for produced once medium containing recordings with default DVD parameters
		/// unless blue book data gets initialized with NBORSiVD::blueBookFormat().
		/// </summary>
		Writable,
		/// <summary>
		/// Media that can be erased and written again.
		/// </summary>
		Rewritable,

		/// <summary>
		/// Currently not used
		/// </summary>
		DiscImage,

		/// <summary>
		/// No information available
		/// </summary>
		StatusNotAvailable,

		// Disc types the UI (Burn.UI) tells apart in its capacity texts.
		CD_Rewritable,
		BD1024
	}
}
