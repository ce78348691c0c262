namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// SessionStatus indicates - if there are sessions at all -
	/// the status of the sessions or the disc itself in {@link OpticalMedia}.
	/// </summary>
	public enum SessionStatus
	{
		/// <summary>
		/// No sessions are on the medium. (Not readable or no Disc at all)
		/// </summary>
		SessionNoDisc,

		/// <summary>
		/// The medium does not have any sessions and is blank.
		/// </summary>
		EmptyDisc,

		/// <summary>
		/// Session information cannot be determined.
		/// </summary>
		/// <remarks>
		/// This applies to nonempty CD-RW, Packet writing media like DVD-RAM,
		/// DVD-RW in Restricted Overwrite or Layer Jump recording mode and
		/// nonsupported copy protected DVD video, original pressed media and
		/// DVD-R DL media with recognized LJ0 PSA, but allowing overwrite using LJ0_LB.
		/// </remarks>
		RandomAccessMediaNonEmpty,

		/// <summary>
		/// Open (Leadin) and at least one closed (Leadout) session(s) exist.
		/// New sessions are appendable, (e.g. on blank DVD-R DL media)
		/// </summary>
		SessionClosedDiscAppendable,

		/// <summary>
		/// The medium has only one open session.
		/// </summary>
		SessionOpen,

		/// <summary>
		/// Open (Leadin) and at least one closed (Leadout) session(s) exist.
		/// The medium is closed (no writable sessions exist anymore on the media)
		/// </summary>
		SessionClosedDiscClosed,

		/// <summary>
		/// No session 
		/// </summary>
		SessionNoInfos
	}
}
