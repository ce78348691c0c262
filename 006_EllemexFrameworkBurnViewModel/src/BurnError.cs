namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Codes are explicit from 1000 on for writing failures; unnumbered members continue from the
	/// previous member.
	/// </summary>
	public enum BurnError
	{
		NoError = 0,
		MediumNotPresent = 1,
		/// <summary>
		/// Failure during writing, i.e. the burn failed - write speed too high for example or defective source.
		/// </summary>
		WritingFailed = 1000,
		/// <summary>
		/// The drive does not support writing to this medium, or the medium is defective.
		/// </summary>
		Medium_Not_Writable = 1001,
		/// <summary>
		/// The process has been aborted, either explicitly by the user with {@link BurnAction#abort()}
		/// or by closing the drive tray or media lid during burning/ other drive operations.
		/// </summary>
		Aborted = 1002,
		/// <summary>
		/// The verification process failed, the data on the medium is different from the data set.
		/// </summary>
		VerificationFailed = 1003,
		/// <summary>
		/// The verification process was aborted, either explicitly by the user with {@link BurnAction#abort()}
		/// or by closing the drive tray or media lid during burning/ other drive operations.
		/// </summary>
		VerificationAborted = 1004,
		/// <summary>
		/// The reading process failed, the program was unable to read the contents of the medium.
		/// </summary>
		ReadingFailed = 1005,
		/// <summary>
		/// The drive is currently being used by another application. 
		/// </summary>
		DriveInUse = 1006,
		/// <summary>
		/// The medium is too small to hold the data to be copied or burned too.
		/// </summary>
		DiscTooSmallForCompilation = 1007,
		/// <summary>
		/// The medium has the wrong type of a write-once medium, but a random-access medium has been expected (or vice versa). 
		/// E.g. if the medium supports only DAO and Incremental burning, but not random-access.
		/// </summary>
		WrongDiscTypeForCompilation = 1008,
		/// <summary>
		/// The process can not erase a non-empty disc in the configured mode 
		/// (determined in {@link EllemexBurningROMSettings#setCheckDiscIsEmpty(boolean)}
		/// and {@link EllemexBurningROMSettings#setAutoEraseMedium(boolean)}.
		/// </summary>
		DiscNotEmpty,
		/// <summary>
		/// The medium can not be erased or formatted.
		/// </summary>
		Medium_Not_Eraseable,
		/// <summary>
		/// An general error occurred while erasing/formatting the medium.
		/// </summary>
		Erase_Error,
		/// <summary>
		/// An error occurred while analyzing the source drive, e.g. because the source disc is copy protected.
		/// </summary>
		ErrorSourceDiscCopyProtected,
		/// <summary>
		/// An error occurred because the source is empty.
		/// </summary>
		SourceIsEmpty,
		/// <summary>
		/// An error has occurred which cannot be described with the other error codes.
		/// </summary>
		UndefinableError,
		/// <summary>
		/// An internal error has occurred in the library.
		/// This should not happen, please contact Ellemex or your product's vendor.
		/// </summary>
		InternalError,
		/// <summary>
		/// The operation could not be performed because it requires the tray open, but it is closed and locked.
		/// </summary>
		TrayIsLockedError,
		/// <summary>
		/// There was an error while moving the tray.
		/// </summary>
		TrayMoveError,
		/// <summary>
		/// Implicitly 1020.
		/// </summary>
		ReadError,
		/// <summary>
		/// The medium recognized as written with writing strategy for original pressed media (OPC).
		/// Simulation not possible as drive/medium combination thinks medium is completely written already and shall not get written again under any circumstances.
		/// Please use nonOPC compatible setting of ND.CLI application to examine drive-/mediacapabilities like OPC support for drive.
		/// </summary>
		SimulationNotPossibleOnMedia,
		MultisessionImagesNotAllowedOnISO,
		AccessDeniedError,
		/// <summary>
		/// The burning process cannot proceed. Either the selected content, the settings and/or the context are inconsistent.
		/// </summary>
		NotImplementedError,
		/// <summary>
		/// There is no session found on the current target medium.
		/// </summary>
		SessionNotFoundOnMedium,
		/// <summary>
		/// At least one layer of the current disc cannot continue as the file system cannot be recognized.
		/// </summary>
		CouldNotIdentifyFileSystem,
		/// <summary>
		/// Values from here are explicit and not in order; keep each number unique, since 1029 is
		/// taken both by CouldNotIdentifyFileSystem and by PreparationFailed below.
		/// </summary>
		ISOImagesOnlyAllowSingleSessionData = 1030,
		VolumeImportError = 1025,
		/// <summary>
		/// Not all filesystems could get integrated with disc content / not enough space to burn all selected filesystems.
		/// </summary>
		MultisessionFilesystemsIncompatible = 1026,
		InconsistentFSSettings = 1027,
		NotPossibleToCopyLJRDiscs = 1028,
		ISOImagesNotAllowAudio = 1031,
		/// <summary>
		/// Preparation phase before writing of the source to the target medium to choose best
		/// setup for the writing process failed.
		/// </summary>
		PreparationFailed = 1029,
		AudioOnlyPossibleOnCD = 1032,
		PowerCalibrationError = 1034,
		InvalidSourceTrackLayout = 1035,
		SourceDriveEqualsTargetDrive = 1036,
		MaxTargetTracksExceeded = 1033,
		NoSource = 1038,
		DriveUsageForbidden = 1037,
		/// <summary>
		/// Results the burn model sets itself; they are not engine codes.
		/// </summary>
		CDWriteError = 2000,
		CDWriteErrorDuringJobExecution = 2001,
		CDWriteMediaRewritable = 2002,
		CDWriteWaitForMedia = 2003,
		CDWriteRewriteUserAbort = 2004,
		HardReadWriteProblem = 2005,
		MultiTrack = 2006,
		RecorderBufferUnderrunError = 2007,
		Unexpected = 2008,
	}
}
