namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// This contains specific CDText information which could be associated
	/// to a disc or to a track. It is part of the physical track layout.
	/// <para>
	/// A track typically consists of an audio stream or a mode-1 /mode-2
	/// data block.
	/// </para>
	/// </summary>
	public struct CDTextInformation
	{
		/// <summary>
		/// The Artist.
		/// </summary>
		public string artist;
		/// <summary>
		/// The Title.
		/// </summary>
		public string title;
	}
}
