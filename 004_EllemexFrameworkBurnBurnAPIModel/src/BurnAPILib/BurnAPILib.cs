/*
 * Declares the interop types of the COM burn library: enums for copy protection, disc, drive,
 * error, phase, media, session and track values, and the IBurnProgress interface for reading and
 * stopping a running burn. TypeIdentifier marks them as embedded interop types, so the runtime
 * treats them as equivalent to the library's own types by GUID and name. Members are listed by
 * name, not by value, and each value must stay equal to the number the library uses.
 */
namespace BurnAPILib
{
    using System;
    using System.Runtime.InteropServices;

    [TypeIdentifier("415E2259-CA16-4549-BBCA-01A304DF7FC4", "BurnAPILib.BurnAPICopyProtectionStatus")]
    public enum BurnAPICopyProtectionStatus
    {
        BurnAPI_AACS = 2,
        BurnAPI_CopyProtectionStatusNotAvailable = 4,
        BurnAPI_CSS = 1,
        BurnAPI_NoCopyProtection = 0,
        BurnAPI_Other = 3
    }

    [TypeIdentifier("415E2259-CA16-4549-BBCA-01A304DF7FC4", "BurnAPILib.BurnAPIDiscStatus")]
    public enum BurnAPIDiscStatus
    {
        BurnAPI_NoDisc = 0,
        BurnAPI_RandomAccessMedia = 2,
        BurnAPI_Rewritable = 4,
        BurnAPI_SilverDisc = 1,
        BurnAPI_StatusNotAvailable = 5,
        BurnAPI_Writable = 3
    }

    [TypeIdentifier("415E2259-CA16-4549-BBCA-01A304DF7FC4", "BurnAPILib.BurnAPIDriveCapability")]
    public enum BurnAPIDriveCapability
    {
        BurnAPI_BDDefectManagement = 0,
        BurnAPI_FirmwareRevisionString = 1
    }

    [TypeIdentifier("415E2259-CA16-4549-BBCA-01A304DF7FC4", "BurnAPILib.BurnAPIDriveStatus")]
    public enum BurnAPIDriveStatus
    {
        BurnAPI_Drive_Accessible = 0,
        BurnAPI_Drive_LockedByEllemexApplication = 1,
        BurnAPI_Drive_LockedByOtherApplication = 3,
        BurnAPI_Drive_NoRightsToAccessDevice = 2,
        BurnAPI_Drive_NoStateInfos = 5,
        BurnAPI_DriveCertificationRunning = 6,
        BurnAPI_DriveNoCertification = 7,
        BurnAPI_DriveNotConnected = 4
    }

    [TypeIdentifier("415E2259-CA16-4549-BBCA-01A304DF7FC4", "BurnAPILib.BurnAPILib_BurnError")]
    public enum BurnAPILib_BurnError
    {
        /// <summary>
        /// Failure codes run from 0x3e8 (1000) up to 0x40e (1038); only NoError (0) and
        /// MediumNotPresent (1) sit below that range.
        /// </summary>
        BurnAPI_AccessDeniedError = 0x3fd,
        BurnAPI_Aborted = 0x3ea,
        BurnAPI_AudioOnlyPossibleOnCD = 0x408,
        BurnAPI_CouldNotIdentifyFileSystem = 0x400,
        BurnAPI_DiscNotEmpty = 0x3f1,
        BurnAPI_DiscTooSmallForCompilation = 0x3ef,
        BurnAPI_DriveInUse = 0x3ee,
        BurnAPI_DriveUsageForbidden = 0x40d,
        BurnAPI_Erase_Error = 0x3f3,
        BurnAPI_ErrorSourceDiscCopyProtected = 0x3f4,
        BurnAPI_InconsistentFSSettings = 0x403,
        BurnAPI_InternalError = 0x3f7,
        BurnAPI_InvalidSourceTrackLayout = 0x40b,
        BurnAPI_ISOImagesNotAllowAudio = 0x407,
        BurnAPI_ISOImagesOnlyAllowSingleSessionData = 0x406,
        BurnAPI_MaxTargetTracksExceeded = 0x409,
        BurnAPI_Medium_Not_Eraseable = 0x3f2,
        BurnAPI_Medium_Not_Writable = 0x3e9,
        BurnAPI_MediumNotPresent = 1,
        BurnAPI_MultisessionFilesystemsIncompatible = 0x402,
        BurnAPI_MultisessionImagesNotAllowedOnISO = 0x3fc,
        BurnAPI_NoError = 0,
        BurnAPI_NoSource = 0x40e,
        BurnAPI_NotImplementedError = 0x3fe,
        BurnAPI_NotPossibleToCopyLJRDiscs = 0x404,
        BurnAPI_PowerCalibrationError = 0x40a,
        BurnAPI_PreparationFailed = 0x405,
        BurnAPI_ReadError = 0x3fa,
        BurnAPI_ReadingFailed = 0x3ed,
        BurnAPI_SessionNotFoundOnMedium = 0x3ff,
        BurnAPI_SimulationNotPossibleOnMedia = 0x3fb,
        BurnAPI_SourceDriveEqualsTargetDrive = 0x40c,
        BurnAPI_SourceIsEmpty = 0x3f5,
        BurnAPI_TrayIsLockedError = 0x3f8,
        BurnAPI_TrayMoveError = 0x3f9,
        BurnAPI_UndefinableError = 0x3f6,
        BurnAPI_VerificationAborted = 0x3ec,
        BurnAPI_VerificationFailed = 0x3eb,
        BurnAPI_VolumeImportError = 0x401,
        BurnAPI_WrongDiscTypeForCompilation = 0x3f0,
        BurnAPI_WritingFailed = 0x3e8
    }

    [TypeIdentifier("415E2259-CA16-4549-BBCA-01A304DF7FC4", "BurnAPILib.BurnAPILib_BurnPhase")]
    public enum BurnAPILib_BurnPhase
    {
        /// <summary>
        /// Values run from 0 to 9 in a different order from the declarations, so phases must be
        /// compared by value, never by member position.
        /// </summary>
        BurnAPI_BurnPhase_EjectAndReloadForVerification = 3,
        BurnAPI_BurnPhase_Finished = 5,
        BurnAPI_BurnPhase_GenerateLeadOut = 7,
        BurnAPI_BurnPhase_Idle = 1,
        BurnAPI_BurnPhase_PrepareFileSystem = 9,
        BurnAPI_BurnPhase_PrepareMediaForWriting = 8,
        BurnAPI_BurnPhase_Simulating = 6,
        BurnAPI_BurnPhase_Undefined = 0,
        BurnAPI_BurnPhase_Verify = 4,
        BurnAPI_BurnPhase_Writing = 2
    }

    [TypeIdentifier("415E2259-CA16-4549-BBCA-01A304DF7FC4", "BurnAPILib.BurnAPILib_SubBurnPhase")]
    public enum BurnAPILib_SubBurnPhase
    {
        BurnAPI_SubBurnPhase_Idle = 1,
        BurnAPI_SubBurnPhase_Reading = 5,
        BurnAPI_SubBurnPhase_Undefined = 0,
        BurnAPI_SubBurnPhase_WriteLeadIn = 2,
        BurnAPI_SubBurnPhase_WriteLeadOut = 4,
        BurnAPI_SubBurnPhase_WriteUserData = 3
    }

    [TypeIdentifier("415E2259-CA16-4549-BBCA-01A304DF7FC4", "BurnAPILib.BurnAPIMediaType")]
    public enum BurnAPIMediaType
    {
        /// <summary>
        /// Values are grouped by hundreds: CD types 100 to 102, DVD types 200 to 207, BD types 300
        /// to 302, and the no-disc, no-information and unknown markers below 100. CopyCompilation
        /// divides a media type by 100 to find this family; for example, 0xcc = 204 gives 2, a DVD.
        /// </summary>
        BurnAPI_MT_BD_R = 0x12d,
        BurnAPI_MT_BD_RE = 0x12e,
        BurnAPI_MT_BD_ROM = 300,
        BurnAPI_MT_CD_R = 0x66,
        BurnAPI_MT_CD_ROM = 100,
        BurnAPI_MT_CD_RW = 0x65,
        BurnAPI_MT_DVD_M_R = 0xcc,
        BurnAPI_MT_DVD_M_R9 = 0xce,
        BurnAPI_MT_DVD_M_RW = 0xcd,
        BurnAPI_MT_DVD_P_R = 0xc9,
        BurnAPI_MT_DVD_P_R9 = 0xcb,
        BurnAPI_MT_DVD_P_RW = 0xca,
        BurnAPI_MT_DVD_RAM = 0xcf,
        BurnAPI_MT_DVD_ROM = 200,
        BurnAPI_MT_NO_DISC = 1,
        BurnAPI_MT_NO_INFORMATION = 2,
        BurnAPI_MT_UNKNOWN = 0
    }

    [TypeIdentifier("415E2259-CA16-4549-BBCA-01A304DF7FC4", "BurnAPILib.BurnAPISessionStatus")]
    public enum BurnAPISessionStatus
    {
        BurnAPI_EmptyDisc = 1,
        BurnAPI_RandomAccessMediaNonEmpty = 2,
        BurnAPI_SessionClosedDiscAppendable = 3,
        BurnAPI_SessionClosedDiscClosed = 5,
        BurnAPI_SessionNoDisc = 0,
        BurnAPI_SessionNoInfos = 6,
        BurnAPI_SessionOpen = 4
    }

    [TypeIdentifier("415E2259-CA16-4549-BBCA-01A304DF7FC4", "BurnAPILib.BurnAPITrackType")]
    public enum BurnAPITrackType
    {
        BurnAPI_AudioMode = 2,
        BurnAPI_DataMode1 = 0,
        BurnAPI_DataMode2 = 1,
        BurnAPI_TrackIndexOutOfRange = 4,
        BurnAPI_TrackLayoutNotAvailable = 3
    }

    /// <summary>
    /// With InterfaceIsIUnknown the methods map to vtable slots in declaration order, so adding,
    /// removing or reordering members here breaks every call into the library.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("0E361991-62AD-46CD-80A3-78DD9946B275"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBurnProgress
    {
        /// <summary>
        /// Each call queries the COM object, so values can differ between calls during a burn.
        /// </summary>
        double GetCurrentBurnPhase(out BurnAPILib_BurnPhase CurrentPhase);
        uint GetCurrentTransferSpeed();
        BurnAPILib_SubBurnPhase GetCurrentSubBurnPhase();
        /// <summary>
        /// Returns a bool, and returns the recorder buffer's size and filled amount through the two
        /// out parameters.
        /// </summary>
        bool GetCurrentRecorderBufferState(out uint RecorderBufferSize, out uint RecorderBufferFilled);
        /// <summary>
        /// The BSTR returned by the library is converted to a managed string, and the marshaler
        /// frees it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCurrentTransferredItem();
        void Abort();
        bool WaitForThreadEnd([In] uint TimeoutVal);
        /// <summary>
        /// Returns one of the BurnAPILib_BurnError codes, where NoError is 0.
        /// </summary>
        BurnAPILib_BurnError GetFinalError();
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFinalErrorReport();
    }
}
