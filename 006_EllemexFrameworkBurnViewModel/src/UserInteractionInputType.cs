namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Requests to the user during burning, listed in the order the engine raises them.
	/// </summary>
	public enum UserInteractionInputType
	{
		// extended messages in order of appearance in
		// IBurningEngine9::dataSourcesToMedia():
		RestartSystem,				// 1. needed/done reboot (pat on the back, load drivers at kernel level)
		RestartApp,				// started something new because of needed admin privilege

		// extended messages in order of appearance in
		// MultibandRecorderInterface::dataSourcesToMedium():
		WaitForMedia,	// 4. no medium, lid/caddy not fully closed
		/// <summary>
		/// Follows WaitForMedia once the medium changed.
		/// </summary>
		WaitForMediaDone,	// 5. wrong, gone, or new medium (if same ID, same window)
		EraseNonEmptyTargetMedium,		// opt-in: Erase medium without closed sessions?
			// If there is no other question related to the current wrong medium,
			// the message gives the chance to continue multi-burn/copying.
			// No need to wait for another wm_AutomationTargetMediumRequired.
		WrongMediumDetected,
		SelectImageFile,		// selection of image file if not already selected (for eject-tray)
		Overburn,				// Image must be overburnt on to target medium
		/// <summary>
		/// Last request of a burn, so handlers can finish up here.
		/// </summary>
		EndOfBurning			// the burning process goes to an end (quite important)
	}
}
