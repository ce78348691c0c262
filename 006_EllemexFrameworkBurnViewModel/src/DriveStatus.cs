namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Status of a physical drive which is used mostly in
	/// {@link EllemexOpticalDevice#getCurrentDriveStatus(boolean)}.
	/// </summary>
	public enum DriveStatus
	{
		/// <summary>
		/// The drive is present in the system and accessible, no ellemex application
		/// is currently using it
		/// </summary>
		Drive_Accessible,

		/// <summary>
		/// The drive itself is accessible, but a Ellemex application is currently
		/// using the drive
		/// </summary>
		Drive_LockedByEllemexApplication,

		/// <summary>
		/// The device was locked by UDISK-OS with the requested access
		/// rights and the process has no permission to access the device
		/// </summary>
		Drive_NoRightsToAccessDevice,

		/// <summary>
		/// The drive is not accessible. The internal side effect
		/// can be ignored by non-Ellemex developers
		/// </summary>
		Drive_LockedByOtherApplication,

		/// <summary>
		/// The drive is currently not (CD/DVD/Blu-ray) connected to the 
		/// computer or currently initialized, open the control panel and
		/// check if the drive is available as device.
		/// </summary>
		DriveNotConnected,

		/// <summary>
		/// We were unable to get an information about the drive. As far as now,
		/// this is an unlikely status.
		/// </summary>
		Drive_NoStateInfos,

		/// <summary>
		/// The NCP certification for this drive has not been finished now. No ellemex applications
		/// can be started until the certification has been done successfully.
		/// </summary>
		DriveCertificationRunning,

		/// <summary>
		/// The drive has not yet been certified.
		/// </summary>
		DriveNoCertification,
		DVDRECORDER_ONLY
	}
}
