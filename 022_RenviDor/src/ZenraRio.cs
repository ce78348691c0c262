/*
 * Declares the managed side of a COM event contract: two integer code enums, three dispatch-only
 * event interfaces imported from unmanaged code, and delegate types. Each delegate's parameter
 * list copies an interface method one for one, and three further delegates carry instance-level
 * notifications. Unmanaged code raises an event by invoking a DispId on one of the interfaces, and
 * a delegate of the matching signature can receive the same arguments. Nothing here holds state or
 * logic, so correctness rests on the GUIDs, DispIds and marshalling attributes agreeing with the
 * unmanaged type library.
 */
using System;
using RenviDor;

namespace RenviDor
{
    /// <summary>
    /// Status codes split by sign. Zero is plain success, positive values 1 to 18 report progress
    /// or qualified outcomes such as a partial restore or end of partition, and negative values -1
    /// to -36 report failures, so a caller can test value &lt; 0 for an error.
    /// </summary>
    public enum __MIDL___MIDL_itf_ZenraRio_0001_0064_0001
    {
        /// <summary>
        /// Members are listed from 18 downward, but source order has no effect; only the assigned
        /// numbers cross the COM boundary.
        /// </summary>
        DRIVE_NOT_SUPPORTED_OS_MBR_TO_GPT = 18,
        DRIVE_NOT_SUPPORTED_OS_GPT_TO_MBR = 17,
        DRIVE_SUCCESS_UNUSED_SECTORS = 16,
        DRIVE_END_SEC_SEGMENT = 15,
        DRIVE_ASYNCHRONOUS_VERITY = 14,
        DRIVE_ASYNCHRONOUS_RESTORE = 13,
        DRIVE_ASYNCHRONOUS_BACKUP = 12,
        DRIVE_END_READ_PARTITION = 11,
        DRIVE_END_PARTITION = 10,
        DRIVE_RESTORE_SUCCESS_PARTIAL = 9,
        DRIVE_VOLUME_VERIFY_ERROR = 8,
        DRIVE_END_OF_FILE_REGION = 7,
        DRIVE_SKIP_FILE = 6,
        DRIVE_LAST_FILE = 5,
        DRIVE_VERIFY_SUCCESS_FILES_MODIFIED = 4,
        DRIVE_VERIFY_ALL_SUCCESS = 3,
        DRIVE_END_PROCESS = 2,
        DRIVE_END_FILE = 1,
        DRIVE_SUCCESS = 0,
        DRIVE_ERROR = -1,
        DRIVE_NOT_NEROIMAGE = -2,
        DRIVE_IMAGE_NOT_FOUND = -3,
        DRIVE_IMAGE_ERROR = -4,
        DRIVE_ACCESS_DENIED = -5,
        DRIVE_CANNOT_LOCK = -6,
        DRIVE_INVALID_POS = -7,
        DRIVE_WRITE_ERROR = -8,
        DRIVE_READ_ERROR = -9,
        DRIVE_CANNOT_CREATE_PRIMARY = -10,
        DRIVE_CANNOT_CREATE_LOGICAL = -11,
        DRIVE_CANNOT_CREATE_PARTITION = -12,
        DRIVE_OVERLAPING_WITH_EXISTING = -13,
        DRIVE_TARGET_HAS_SMALLER_SIZE = -14,
        DRIVE_INVALID_PARTITION_NUMBER = -15,
        DRIVE_MEMORY_ERROR = -16,
        DRIVE_CANNOT_UNLOCK = -17,
        DRIVE_VERIFY_NOT_POSIBLE = -18,
        DRIVE_INVALID_PARAMETERS = -19,
        DRIVE_PROCESS_CANCEL_BY_USER = -20,
        DRIVE_LETTER_NOT_FOUND = -21,
        DRIVE_INSUFFICIENT_FILE_SIZE = -22,
        DRIVE_DISK_TYPE_NOT_SUPPORTED = -23,
        DRIVE_IMAGE_DATA_ERROR = -24,
        DRIVE_CANNOT_CREATE_EXTENDED = -25,
        DRIVE_CREATE_LOGICAL = -26,
        DRIVE_CANNOT_DELETE_PARTITION = -27,
        DRIVE_NOT_SUPPORTED = -28,
        DRIVE_ERROR_UNUSED_SECTORS = -29,
        DRIVE_DEFERED_ERROR = -30,
        DRIVE_NOT_SUPPORTED_512_TO_4KN = -31,
        DRIVE_NOT_SUPPORTED_4KN_TO_512 = -32,
        DRIVE_NOT_SUPPORTED_4KN_FIT_TO_TARGET = -33,
        DRIVE_NOT_SUPPORTED_4KN_EXTRACT_FILES = -34,
        DRIVE_NOT_SUPPORTED_MBR_OVER_2TB = -35,
        DRIVE_NOT_SUPPORTED_GPT_SPECIAL_TARGET = -36,
        /// <summary>
        /// DRIVE_NULL reuses -1, the same value as DRIVE_ERROR, so the two compare equal, a switch
        /// cannot carry a case label for each, and ToString on -1 may print either name.
        /// </summary>
        DRIVE_NULL = -1
    }

    /// <summary>
    /// Dialog outcome codes run contiguously from 1 to 17, then jump to 25 for APPLY. An integer
    /// from unmanaged code in the gap 18 to 24 still casts to this type but matches no named
    /// member, and Enum.IsDefined returns false for it.
    /// </summary>
    public enum __MIDL___MIDL_itf_ZenraRio_0001_0064_0002
    {
        NB_DLG_RESULT_OK = 1,
        NB_DLG_RESULT_CANCEL = 2,
        NB_DLG_RESULT_ABORT = 3,
        NB_DLG_RESULT_RETRY = 4,
        NB_DLG_RESULT_IGNORE = 5,
        NB_DLG_RESULT_YES = 6,
        NB_DLG_RESULT_NO = 7,
        NB_DLG_RESULT_CLOSE = 8,
        NB_DLG_RESULT_HELP = 9,
        NB_DLG_RESULT_TRYAGAIN = 10,
        NB_DLG_RESULT_CONTINUE = 11,
        NB_DLG_RESULT_YESTOALL = 12,
        NB_DLG_RESULT_PEER_DENY = 13,
        NB_DLG_RESULT_PEER_ACCEPT = 14,
        NB_DLG_RESULT_PEER_ALWAYS_ACCEPT = 15,
        NB_DLG_RESULT_USER_LOGIN_OK = 16,
        NB_DLG_RESULT_USER_LOGIN_CANCEL = 17,
        NB_DLG_RESULT_APPLY = 25
    }

#region _INBRemoteHostEvents Interface

    /// <summary>
    /// The Guid must equal the interface identifier in the unmanaged type library.
    /// InterfaceIsIDispatch sends calls through IDispatch by DispId rather than by vtable slot, so
    /// member order here does not matter but each DispId does.
    /// </summary>
    [System.Runtime.InteropServices.ComImport,
    System.Runtime.InteropServices.Guid("B439512E-A960-4305-B8DC-A892DE9CDC08"),
    System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch),
    System.Runtime.InteropServices.TypeLibType((System.Int16)(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    public interface _INBRemoteHostEvents
    {
        /// <summary>
        /// InternalCall leaves the body to the runtime's COM interop layer. DispId 1 carries a
        /// single NB_REMOTE_HOST_PROPERTY_TYPE argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void UpdateStatus(
            NB_REMOTE_HOST_PROPERTY_TYPE eType);

        /// <summary>
        /// Both strings are marshalled as BSTRs, so the message time arrives as text rather than a
        /// DateTime, and any parsing is up to the receiver.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void AddLogMsg(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			string bstrLogMsg
			, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			string bstrMsgTime
            , LOG_ICON_TYPE eIconType
            , uint uResID);

        /// <summary>
        /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT, so variant holds
        /// whatever value the caller packs. pResult is in/out: the receiver can read the incoming
        /// value and overwrite it, and the new value is copied back to the caller when the call
        /// returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        void ShowDialog(
            NB_REMOTE_HOST_PROPERTY_TYPE eType
            , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] 
			Object variant

            , [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
			[System.Runtime.InteropServices.ComAliasName("RenviDor.NB_DLG_RESULT_TYPE")] 
			ref NB_DLG_RESULT_TYPE pResult);
    }
	
	

#endregion // _INBRemoteHostEvents Interface

#region NBRemoteHostEvents

    /// <summary>
    /// ComVisible(false) keeps these delegate types out of any COM type library exported from this
    /// assembly. Each parameter list mirrors the matching interface method, so a handler can be
    /// called with the same arguments in the same order.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _INBRemoteHostEvents_UpdateStatusEventHandler(
		NB_REMOTE_HOST_PROPERTY_TYPE eType);


    /// <summary>
    /// Keeps the same BStr attributes as AddLogMsg so the argument shapes stay identical to the
    /// interface method.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _INBRemoteHostEvents_AddLogMsgEventHandler(
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
		string bstrLogMsg, 
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
		string bstrMsgTime, 
		LOG_ICON_TYPE eIconType, 
		uint uResID);


    /// <summary>
    /// pResult stays a ref parameter marked In and Out, so a handler's assignment becomes the value
    /// ShowDialog hands back. A by-value parameter would drop that reply.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _INBRemoteHostEvents_ShowDialogEventHandler(
		NB_REMOTE_HOST_PROPERTY_TYPE eType, 
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] 
        Object variant, 
		[System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out]
		[System.Runtime.InteropServices.ComAliasName("RenviDor.NB_DLG_RESULT_TYPE")] 
		ref NB_DLG_RESULT_TYPE pResult);
#endregion

#region _INBJobEvents Interface

    /// <summary>
    /// _INBJobEvents Interface
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.Guid("BC2883B0-2B7A-4C54-B855-6FB837D7E447")]
    public interface _INBJobEvents
    {
        /// <summary>
        /// Takes no arguments. DispIds 1 and 2 must stay aligned with the unmanaged definition of
        /// this interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void PreOpenBackup();

        /// <summary>
        /// The only payload is the NB_ERROR_CODE outcome.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void PostOpenBackup(NB_ERROR_CODE eResult);
    }
#endregion

#region _INBJobEvents

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _INBJobEvents_PreOpenBackupEventHandler();

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _INBJobEvents_PostOpenBackupEventHandler(NB_ERROR_CODE eResult);

#endregion

#region _IZenraRioEvents Interface

    /// <summary>
    /// _IZenraRioEvents Interface
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.Guid("7F288A57-07FC-4B2D-B24D-0659DCB76DE2")]
    public interface _IZenraRioEvents
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void PreLoadDrivesInfo();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void PostLoadDrivesInfo(LoadDrivesInfoResult eResult);

        /// <summary>
        /// All four counters are 64-bit longs, so totals beyond int range arrive intact. Because
        /// the first four parameters share a type, swapping their order would still compile but
        /// would mix up the values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        void UpdateContents(
            long i64NoOfFiles,
            long i64TotalSize,
            long i64TotalFiles,
            long i64TotalFolders,
            bool bFinish);

        /// <summary>
        /// Carries the successful and failed counts together with the job file path, which is
        /// marshalled as a BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(4)]
        void ImportExportJobStatus(
            long i64SuccessfulFiles,
            long i64FailedFiles,
            bool bFinish,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			string bstrJobFilePath);

        /// <summary>
        /// Takes no arguments, so the event signals only that it happened.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(5)]
        void UPnPDeviceFound();
    }
#endregion

#region _IZenraRioEvents

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IZenraRioEvents_PreLoadDrivesInfoEventHandler();

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IZenraRioEvents_PostLoadDrivesInfoEventHandler(
		LoadDrivesInfoResult eResult);

    /// <summary>
    /// The parameter order must match UpdateContents exactly, since every argument is bound by
    /// position.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IZenraRioEvents_UpdateContentsEventHandler(
        long i64NoOfFiles,
        long i64TotalSize,
        long i64TotalFiles,
        long i64TotalFolders,
        bool bFinish);

    /// <summary>
    /// Mirrors ImportExportJobStatus, keeping the BStr attribute on the path so the marshalled
    /// shape is the same.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IZenraRioEvents_ImportExportJobStatusEventHandler(
        long i64SuccessfulFiles,
        long i64FailedFiles,
        bool bFinish,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string bstrJobFilePath);

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IZenraRioEvents_UPnPDeviceFoundEventHandler();
#endregion

#region _IInstanceManagerEvents

    /// <summary>
    /// Carries a single bool and nothing else.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IInstanceManagerEvents_SetForegroundWindowEventHandler(
		bool bForegroundWindow);

    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IInstanceManagerEvents_SetJobStatusEventHandler(
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string bstrPara);

    /// <summary>
    /// Remaining time is passed as a BSTR string and the percentage as a 32-bit int, so any
    /// receiver needing a duration or a range check must convert or validate the values itself.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IInstanceManagerEvents_SetOverallProgressEventHandler(
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string bstrJobFilePath, 
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		string bstrRemainingTime, 
		int iPercentage);
#endregion
}
