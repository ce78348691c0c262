namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// 	Actually, only two types of FS are supported and this CLI can be used
	/// only ti create one FS - ISO9660 or UDF; the remaing FS types are
	/// not supported, please use another Make ISO CLI
	/// </summary>
	public enum FSType
	{
		/// <summary>
		/// Only ISO and UDF are usable as targets.
		/// </summary>
		ISO = 0,
		UDF,
		/// <summary>
		/// Bridged, Audio and Unknown describe existing content only.
		/// </summary>
		Bridged,
		Audio,
		Unknown
	}
}
