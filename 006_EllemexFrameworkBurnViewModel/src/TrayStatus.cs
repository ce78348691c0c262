namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Tray state reported by the drive.
	/// </summary>
	public enum TrayStatus
	{
		/**
		 * the tray of the drive is closed.
		 */
		TrayClosed,
		/**
		 * the tray of the drive is open.
		 */
		TrayOpen,
		/**
		 * it was not possible to get information
		 */
		TrayInfoNotAvailable
	}
}
