namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// This enum is used to find out, if specific features are supported by a specific drive.
	/// </summary>
	public enum DriveCapability
	{
		/// <summary>
		/// If this value is set to true, it is reported by the drive that Defect Management for Blu-ray Discs is supported.
		/// </summary>
		BDDefectManagement,

		/// <summary>
		/// If set, this drive reports a device specific version number after request.
		/// </summary>
		FirmwareRevisionString
	}
}
