using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    /// <summary>
    /// Dual, non-extensible dispatch interface; its GUID and DispIds must match the native type
    /// library exactly or late-bound calls reach the wrong member.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("8EE44C8E-A0D6-4080-9D51-808DE536F290")]
    public interface ISCSIDeviceInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty([In] NB_SCSIDEVICEINFO_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty([In] NB_SCSIDEVICEINFO_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);

        /// <summary>
        /// The returned object is a raw IUnknown, so callers cast it to the collection interface
        /// they expect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection([In] NB_SCSIDEVICEINFO_COLLECTION_TYPE eType);
    }

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("D3E0EC85-19E3-471B-B479-74F19AEB930C")]
    public interface ISCSIDeviceSpeed
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty([In] NB_SCSIDEVICESPEED_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty([In] NB_SCSIDEVICESPEED_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);
    }

    [ComImport]
    [Guid("A2A16A7C-295E-4593-92AB-386972E3F6B7")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IScriptInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty([In] NB_SCRIPT_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty([In] NB_SCRIPT_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);
    }

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("5098E069-4FA5-4B7C-B01E-5F4A8A1209A6")]
    public interface IUPnPDevice
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetFriendlyName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetSharePaths();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetIP();
    }

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("25147A5E-9366-4766-AD8F-CC07998E23F6")]
    public interface IUpgrade
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void ShowUpgrade();

        /// <summary>
        /// The int appID is passed through unchanged to the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        bool HasExpired([In] int appID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void ShowExpiredAdvertiseDialog([In] int appID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void ShowSplashScreen();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void HideSplashScreen();
    }

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("449EB01C-BA2F-4B4A-A3C4-4818AA6648DC")]
    public interface IVersionControl
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCompanyPath();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetApplicationName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersion();
    }

    /// <summary>
    /// Order matters because native code sees the position: fail is 0, succeed is 1 and the rights
    /// error is 2, so zero means failure here.
    /// </summary>
    public enum LoadDrivesInfoResult
    {
        eLoadDrivesInfoFail,
        eLoadDrivesInfoSucceed,
        eLoadDrivesInfoRightsError
    }

    [ComImport]
    [Guid("F433A195-8A60-42ED-8D12-E0BD0B7965C1")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("RenviDor._IInstanceManagerEvents\0RenviDor._IInstanceManagerEvents2\0\0")]
    public class InstanceManagerClass : IInstanceManager, InstanceManager, _IInstanceManagerEvents_Event, IHideWindowManager, _IInstanceManagerEvents2_Event
    {
        /// <summary>
        /// These members have no DispId, which is why the DispIds 1 to 3 only appear on the
        /// property and collection methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_INSTANCE_MANAGER_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SetProperty([In] NB_INSTANCE_MANAGER_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_INSTANCE_MANAGER_COLLECTION_TYPE eType);

        /// <summary>
        /// MarshalAs Error means the value comes back as a raw HRESULT in an int rather than being
        /// thrown as an exception, so callers must check it themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Error)]
        public virtual extern int IsCoreWindowExist();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Error)]
        public virtual extern int IsAgentWindowExist();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Error)]
        public virtual extern int IsClientWindowExist();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetNBCoreWindowExistNameProgressList();

        /// <summary>
        /// Takes a BSTR name and reports whether the engine acted on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ShowCurRuningNBCore([In][MarshalAs(UnmanagedType.BStr)] string pValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Error)]
        public virtual extern int LaunchNBAgentApp();

        /// <summary>
        /// The value crosses as one byte, so only 0 to 255 can be stored and read back with
        /// GetShutData.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetShutData([In] byte pResult);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern byte GetShutData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ShutDownNamedRunningNBCore([In][MarshalAs(UnmanagedType.BStr)] string pValue);
    }

    /// <summary>
    /// Implicit numbering from zero is what crosses the COM boundary, so member order must stay
    /// exactly as it is; eNoBackup is 7 and eFileSmartBackup is 8.
    /// </summary>
    public enum NBBackupType
    {
        eFileNormalBackup,
        eFileIncrementalBackup,
        eFileUpdateBackup,
        eFileDifferentialBackup,
        eDriveNormalBackup,
        eDriveIncrementalBackup,
        eFileSync,
        eNoBackup,
        eFileSmartBackup
    }

    /// <summary>
    /// Numbering is positional from zero; eSummaryLog is 0 and the developer detail log is 2.
    /// </summary>
    public enum LogTypeID
    {
        eSummaryLog,
        eDetailedLogForUser,
        eDetailedLogForDev
    }

    /// <summary>
    /// eNone sits at zero so an uninitialised or default value reads as no medium.
    /// </summary>
    public enum Medium_Type
    {
        eNone,
        eHDD,
        eCD,
        eFTP,
        eTape,
        eOnlineStorage,
        eNetwork,
        eRemoveable
    }

    /// <summary>
    /// eIconUnspecified is last at 6; new icon kinds placed before it would change its value.
    /// </summary>
    public enum LOG_ICON_TYPE
    {
        eIconInfo,
        eIconError,
        eIconWarning,
        eIconQuestion,
        eIconDrive,
        eIconFile,
        eIconUnspecified
    }

    /// <summary>
    /// Creatable coclass; methods are extern and forward to the native object through its
    /// interface.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F95C38E4-FBA7-464E-8026-F4A98128FD64")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class NBCollectionClass : INBCollection, NBCollection
    {
        /// <summary>
        /// The count and index are ulong, so valid indices for At and Remove run from 0 to
        /// GetCount() minus 1, and an empty collection has no valid index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern ulong GetCount();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object At([In] ulong uIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Add([In][MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void Remove([In] ulong uIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void Clear();
    }

    [ComImport]
    [Guid("933A7BCF-163B-4E1C-9ACF-D192585F918F")]
    [ComSourceInterfaces("RenviDor._INBJobEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class JobDataClass : IJobData, JobData, _INBJobEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_JOBDATA_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SetProperty([In] NB_JOBDATA_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_JOBDATA_COLLECTION_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void SetCollection([In] NB_JOBDATA_COLLECTION_TYPE eType, [In][MarshalAs(UnmanagedType.IUnknown)] object pCollection);

        /// <summary>
        /// The three VARIANT arguments are marshalled as Struct, so a null reference reaches the
        /// engine as an empty VARIANT rather than being rejected on the managed side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern NB_ERROR_CODE Load([In] READ_DATA_TYPES eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue, [In][MarshalAs(UnmanagedType.Struct)] object vCreateThread, [In][MarshalAs(UnmanagedType.Struct)] object vReadTree);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Save([In] READ_DATA_TYPES eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern NB_ERROR_CODE LoadOnlineDefaultData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void SetPatchProperty([In] NB_BACKUP_PATCH_PROPERTY eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetPatchProperty([In] NB_BACKUP_PATCH_PROPERTY eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object IsPopupRestrictionDialog([In][MarshalAs(UnmanagedType.Struct)] object vValue, [In][MarshalAs(UnmanagedType.Struct)] object vValue1);

        /// <summary>
        /// The bool chooses whether the call blocks; the result is a VARIANT whose contents depend
        /// on the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Abort([In] bool isBlock);
    }

    /// <summary>
    /// eJobNoStatus is zero, so a default JobStatus means no status has been reported.
    /// </summary>
    public enum JobStatus
    {
        eJobNoStatus,
        eJobStarted,
        eJobCompleted,
        eJobFailed,
        eJobMissed,
        eJobRetry
    }

    /// <summary>
    /// Values are distinct powers of two so they can be OR-combined; for example eNBDeleteHistory |
    /// eNBDeleteContents is 3. eNBDeleteNone is zero and combining it changes nothing.
    /// </summary>
    public enum NBDeleteType
    {
        eNBDeleteNone = 0,
        eNBDeleteHistory = 1,
        eNBDeleteContents = 2,
        eNBDeleteAllDays = 4,
        eNBDeleteDependents = 8,
        eNBDeleteThisDay = 16
    }

    /// <summary>
    /// Members carry no explicit values, so each one's number is its position counting from zero;
    /// inserting or reordering shifts every later value that the native engine receives.
    /// </summary>
    public enum JobType
    {
        eJobOnce,
        eJobDaily,
        eJobWeekly,
        eJobManual,
        eJobMonthly,
        eJobOnIdle,
        eJobAtSystemStart,
        eJobAtLogon,
        eJobOnlineAutomatic,
        eJobDiscAutomatic,
        eJobNoType,
        eJobOnDirChange,
        eJobAutoBackup,
        eJobFileRestore,
        eJobDelete,
        eJobCreateBootDisc,
        eJobDriveRestore,
        eJobFileVerify,
        eJobDriveVerify,
        eJobDriveClone,
        eJobSynchronize,
        eJobCreateFiles,
        eJobCreateSyncClient,
        eJobCreateAutoBackupClient,
        eJobImport,
        eJobExport,
        eJobOnPlugDeviceIn,
        eJobMergeDriveBackup,
        eJobOneClickBackup
    }
}
