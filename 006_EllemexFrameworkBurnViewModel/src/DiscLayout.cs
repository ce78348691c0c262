using System;

namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// This object describes the overall mediumaccess. Sessions are either delimited by "Volume Set Descriptors" in
	/// the lead in/out and/or (incomplete) sessions are closed by "Track Boundary Markers" (D7 to F7) documented in
	/// the ecc/edc parity blocks.
	/// <para>
	///		On DVD media like DVD-R DL and DVD+R DL, the first session might not involve the same layers, 
	///		as data could be written only to Layer0 if media got closed without the volume being finalized.
	///		(Media closing does not close the DVD disc finally,unlike session marks close a session).
	///		On rewritable media, it might make sense to limit the closed media to fixed size volume now and update track table each time you copy data to the medium, though no ISO9660 volume is active at the start of the disc.
	/// </para>
	/// </summary>
	/// <remarks>
	/// Writing of the layout is perfomed when the medium it closed and if "Track Boundary Markers" are written.
	/// These markers are also mandatory when the medium is written in Packet writing (Random access).
	/// </remarks>
	public struct DiscLayout
	{
		/// <summary>
		/// Number of sessions on the disc.
		/// </summary>
		public int numSessions;
		/// <summary>
		/// Number of tracks on the disc.
		/// </summary>
		public int numTracks;
	}
}
