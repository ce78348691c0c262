namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Main phases of a burn; simulation and verification have their own phases.
	/// </summary>
	public enum BurnPhase
	{
		/// <summary>
		/// Undefined differs from Idle: Idle means no burn action is in progress.
		/// </summary>
		BurnPhase_Undefined,
		/// <summary>
		/// No Burn Action is currently in progress
		/// </summary>
		BurnPhase_Idle,
		/// <summary>
		/// Data is written to the medium
		/// </summary>
		BurnPhase_Writing,
		/// <summary>
		/// Wait until write cache is emptied, then eject and reload specified in ellemex_drive_tray_eject_before_verification.
		/// </summary>
		BurnPhase_EjectAndReloadForVerification,
		/// <summary>
		/// Data on disc is verified against the compilation data
		/// </summary>
		BurnPhase_Verify,
		/// <summary>
		/// The burn process is finished. Either with success or with an error.
		/// </summary>
		BurnPhase_Finished,
		/// <summary>
		/// The Burn process is simulating.
		/// </summary>
		BurnPhase_Simulating,
		/// <summary>
		/// Writing the lead out if requested.
		/// </summary>
		BurnPhase_GenerateLeadOut,
		/// <summary>
		/// Setting up medium for sequential or random access recording, validating -r or -j option, generatingIMAP 
		/// </summary>
		BurnPhase_PrepareMediaForWriting,
		/// <summary>
		/// Building UDF meta data / formatting for packet writing.
		/// </summary>
		BurnPhase_PrepareFileSystem
	}
}
