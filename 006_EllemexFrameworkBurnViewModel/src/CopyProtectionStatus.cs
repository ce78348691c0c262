namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Other covers protection that is neither CSS nor AACS.
	/// </summary>
	public enum CopyProtectionStatus
	{
		/// <summary>
		/// There is no copy protection on the current disc.
		/// </summary>
		NoCopyProtection,

		/// <summary>
		/// This Disc is protected by Content Scramble System (DVD Video)
		/// </summary>
		CSS,

		/// <summary>
		/// This Disc is protected by Advanced Access Control System (Blu-ray Discs)
		/// </summary>
		AACS,
		Other,

		/// <summary>
		/// No Informationen about copy protection of the disc is currently avialable.
		/// </summary>
		CopyProtectionStatusNotAvailable
	}
}
