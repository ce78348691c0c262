namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Represents the recognition status of disc in a drive.
	/// </summary>
	public enum DiscRecognitionStatus
	{
		/// <summary>
		/// The drive is currently reading the contents of the disc.
		/// </summary>
		Analyzing,

		/// <summary>
		/// There is a medium in the drive.
		/// </summary>
		DiscInDrive,

		/// <summary>
		/// there is no medium in the drive.
		/// </summary>
		NoDiscInDrive,

		/// <summary>
		/// the status could not be determined.
		/// </summary>
		NoInformationAvailable,

		/// <summary>
		/// The medium in the drive is blank.
		/// </summary>
		RECOGNITION_BLANK
	}
}
