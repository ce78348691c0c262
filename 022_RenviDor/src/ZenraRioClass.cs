/*
 * Declares managed wrappers for COM classes and one flag enum. Each class marked ComImport with a
 * Guid lets managed code use `new` to create the registered COM object with that CLSID. Every
 * extern method has no managed body: the runtime forwards the call through the interfaces listed
 * after the colon. MarshalAs settings fix how values cross the boundary. Struct means a VARIANT
 * that arrives as a boxed object, BStr means a COM string, and IUnknown means a raw interface
 * pointer that callers must cast to the interface they need.
 */
using System;
using System.Runtime.InteropServices;

namespace RenviDor
{
    /// <summary>
    /// ComSourceInterfaces exposes the _IZenraRioEvents source interface, so managed handlers
    /// attach through _IZenraRioEvents_Event. ClassInterface None means no class interface is
    /// generated, and calls go only through the implemented interfaces.
    /// </summary>
    [ComImport, ComSourceInterfaces(typeof(_IZenraRioEvents)), Guid("5C5AAC9F-1B85-4AC4-95A0-04B472E12E31"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class ZenraRioClass : IZenraRio, ZenraRio, _IZenraRioEvents_Event, IUpgrade, IVersionControl
    {
        /// <summary>
        /// DispId values must match the COM type library, because late-bound IDispatch calls look
        /// up members by these numbers; renumbering one sends calls to the wrong member.
        /// </summary>
        [DispId(1)]
        public virtual extern bool InitInstance();
        [DispId(2)]
        public virtual extern bool ExitInstance();
        /// <summary>
        /// The VARIANT result is unboxed by the caller, and its runtime type depends on which eType
        /// was requested.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(3)]
        public virtual extern object GetProperty([In] NB_ENGINE_PROPERTY_TYPE eType);
        [DispId(4)]
        public virtual extern void SetProperty([In] NB_ENGINE_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);
        /// <summary>
        /// The returned object is an untyped IUnknown wrapper; the caller casts it to the
        /// collection interface it expects, and a wrong cast throws InvalidCastException.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [DispId(5)]
        public virtual extern object GetCollection([In] NB_ENGINE_COLLECTION_TYPE eType);
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [DispId(6)]
        public virtual extern object GetSCSIDevicesInfo();
        [DispId(7)]
        public virtual extern bool IsFeatureAllowed([In] NB_LICENSE_LIMITATION_TYPE eLimitationType, [In] NB_FEATURE_USAGE_TYPE eUsageType);
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [DispId(8)]
        public virtual extern object GetDrivesInfo();
        [DispId(9)]
        public virtual extern bool LoadDrivesInfo();
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(10)]
        public virtual extern string LoadString([In] NBRES_RESID eID);
        [DispId(11)]
        public virtual extern void SetOwnerWndHandle([In] ulong hMainWnd);
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(12)]
        public virtual extern object ExecuteQuery([In] QUERY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vParam);
        /// <summary>
        /// Both strings are passed in and may be replaced by the callee; after the call the
        /// caller's variables hold whatever BSTRs the COM side wrote back.
        /// </summary>
        [DispId(13)]
        public virtual extern void GetLinkID([In] WebLinkId eType, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pbstrURL, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pbstrMsg);
        [DispId(17)]
        public virtual extern void LoadUnAllocatedSpace();
        [DispId(19)]
        public virtual extern void StartUPnPScanning();
        [DispId(20)]
        public virtual extern void StopUPnPScanning();
        [DispId(21)]
        public virtual extern bool IsUPnPScanRunning();
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [DispId(22)]
        public virtual extern object GetUPnPDevicesInfo();
        [DispId(23)]
        public virtual extern void ShowGettingStartted([In] int bIsShowByMenu, [In] int iParentHandle);
        [DispId(24)]
        public virtual extern bool IsApplicationInstalled(uint id);
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(25)]
        public virtual extern object GetDriveList([In][MarshalAs(UnmanagedType.Struct)] object vDriveList, [In][MarshalAs(UnmanagedType.Struct)] object vSourceSize);
        [DispId(26)]
        public virtual extern bool IsNetworkAlive([In] int iParentHandle);
        [DispId(27)]
        public virtual extern bool ElevationBeforeSplash();
        public virtual extern void ShowUpgrade();
        public virtual extern bool HasExpired([In] int appID);
        public virtual extern void ShowExpiredAdvertiseDialog([In] int appID);
        public virtual extern void ShowSplashScreen();
        public virtual extern void HideSplashScreen();
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCompanyPath();
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetApplicationName();
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetVersion();
    }

    /// <summary>
    /// The nonzero values are distinct powers of two, so they can be OR-ed together; for example,
    /// eNBListDriveBackup | eNBListFileBackup is 6. The enum has no Flags attribute, so ToString on
    /// such a combination prints the number rather than the names.
    /// </summary>
    public enum NBHistoryListType
    {
        eNBListNone = 0,
        eNBListDatabase = 1,
        eNBListDriveBackup = 2,
        eNBListFileBackup = 4,
        eNBListSync = 8,
        eNBListJob = 0x10,
        eNBLocalBackups = 0x20,
        eNBCacheData = 0x40,
        eNBOneClickBackups = 0x80
    }

    [ComImport, Guid("32A22EC5-3349-4AF0-BA38-6EC505B3C2EF"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class NBImageFileClass : INBImageFile, NBImageFile
    {
        [DispId(1)]
        public virtual extern int Initialize([In][MarshalAs(UnmanagedType.BStr)] string bstrJobFilePath);
        [DispId(2)]
        public virtual extern void Uninitialize();
        /// <summary>
        /// Interface marshaling hands back a typed INBDirectory wrapper directly, so unlike the
        /// IUnknown results elsewhere, no cast is needed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(3)]
        public virtual extern INBDirectory GetRoot();
    }

    [ComImport, Guid("CDCF86E2-E540-4BC5-9929-966BB451993A"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class NBKeyValueItemClass : INBKeyValueItem, NBKeyValueItem
    {
        /// <summary>
        /// Uses the same VARIANT get/set property pattern as the other classes, keyed here by
        /// NB_NBKEYVALUEITEM_PROPERTY_TYPE.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_NBKEYVALUEITEM_PROPERTY_TYPE eType);
        [DispId(2)]
        public virtual extern void SetProperty([In] NB_NBKEYVALUEITEM_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("05165E4A-3E88-4542-B772-8FCB903520F5")]
    public class NBProfileClass : INBProfile, NBProfile
    {
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(1)]
        public virtual extern object GetProperty([In] NB_PROFILE_PROPERTY_TYPE eType);
        [DispId(2)]
        public virtual extern void SetProperty([In] NB_PROFILE_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [DispId(3)]
        public virtual extern object GetCollection([In] NB_PROFILE_COLLECTION_TYPE eType);
        /// <summary>
        /// The collection crosses as IUnknown, so any COM object can be passed; the COM side
        /// decides whether it accepts the object for the given eType.
        /// </summary>
        [DispId(4)]
        public virtual extern void SetCollection([In] NB_PROFILE_COLLECTION_TYPE eType, [In][MarshalAs(UnmanagedType.IUnknown)] object pCollection);
    }
}
