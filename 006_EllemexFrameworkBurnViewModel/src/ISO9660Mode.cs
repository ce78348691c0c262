namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Standard keeps 8.3 names; Joliet allows longer ones.
	/// </summary>
	public enum ISO9660Mode
	{
		/// <summary>
		/// (file name up to 8 characters followed by .EXT,
		/// directory names up to 8 characters)
		/// </summary>
		isoModeStandard = 0,

		/// <summary>
		/// (file names up to 64 characters,
		/// directory names up to 255 characters)
		/// </summary>
		isoModeJoliet,
		/// <summary>
		/// Marks an unset or unusable mode; not a real ISO mode.
		/// </summary>
		invalid,
		ISO9660_MODE_3,
	}
}
