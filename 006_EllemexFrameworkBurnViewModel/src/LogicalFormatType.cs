namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Types reported for the medium.
	/// </summary>
	public enum LogicalFormatType
	{
		/// <summary>
		/// Visible data tracks only with session marks (all vendors), or OSTA style device demarcations
		/// (Yamaha, IMD 1.83 or later) are recognized on DVDs in same session as leadout.
		/// <para>
		/// Audio tracks must not be present.
		/// Usually no session marks in the inner session are allowed, although
		/// IMD internally supports session marks in the last session sharing the same session as the leadout.
		/// Reason is that Panasonic DVD recorders still assume that session unmarking erases a session.
		/// </para>
		/// </summary>
		DataSingleSession = 0,

		/// <summary>
		/// Visible Data tracks only. (All vendors) with data understood by IMD 1.84 or later.
		/// (DVD Multisessioncapable DVD Recorders like Pioneer may not understand this!)
		/// Leadin session and at least one session with data is present on the medium.
		/// <para>
		/// This value may also apply if other optical media has multiple sessions with visible ISO 9660
		/// volumes understood by Ellemex Burning Engine.
		/// </para>
		/// </summary>
		DataMultisession,

		/// <summary>
		/// Audio tracks only, regardless whether any session marks are present on the medium.
		/// </summary>
		Audio,

		/// <summary>
		/// Visible data and audio tracks as present in Mode-2 Mixed-Mode (or Form 1 data in 2336 bytes blocks).
		/// Not to be confused with "Extra".
		/// </summary>
		MixedMode,

		/// <summary>
		/// Visible data and audio tracks as present on CD-Extra.
		/// </summary>
		CDExtra,

		/// <summary>
		/// This value may apply on original pressed media (nonblank DVD-ROM) 
		/// where data is neither recognized with PSA nor as yet, supported disc protection like CSS on DVD.
		/// </summary>
		Empty,

		// The drive reported a completely empty session that is ready for writing.
		// This does not include demarcated DVD+R double layer media as data, although first layer can be
		// empty if adapted for packetLayerBreak option DEFAULT or LAYER_TARGET.
		NoDisc,

		// type of content on disc cannot be recognized.
		Unknown,

		// Writability and disc-family kinds that the burn model asks for.
		Rewritable,
		WriteOnce,
		CompactDisc,
		HDDvdCompactDisc,

		// Format kinds the UI (Burn.UI) names in its icons and resource keys.
		UnsupportedDisc,
		Formatted,
		UnFormatted
	}
}
