#pragma warning disable 1591

namespace RenviDor
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    

    /// <summary>
    /// COM coclass for the remote host. All members are runtime-implemented and dispatch to the
    /// registered COM object by DispId, so DispIds and signatures must stay as the type library
    /// declares them.
    /// </summary>
    [ComImport, Guid("86780CDE-AE10-48C2-AA18-008A8593819D"), ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("RenviDor._INBRemoteHostEvents\0\0")]
    public class NBRemoteHostClass : INBRemoteHost, NBRemoteHost, _INBRemoteHostEvents_Event
    {
        // Methods
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetProperty([In] NB_REMOTE_HOST_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);
        /// <summary>
        /// Returns the property as a VARIANT unboxed to object; callers must cast to the type the
        /// engine stores for that property kind.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_REMOTE_HOST_PROPERTY_TYPE eType);
        /// <summary>
        /// The collection is passed as a raw IUnknown, so any COM object the engine accepts may be
        /// given; passing a managed object that is not COM-visible fails at marshalling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void SetCollection([In] NB_REMOTE_HOST_COLLECTION_TYPE eType, [In, MarshalAs(UnmanagedType.IUnknown)] object pCollection);
        /// <summary>
        /// The returned IUnknown must be queried for the expected interface by cast, because no
        /// typed interface is declared here.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_REMOTE_HOST_COLLECTION_TYPE eType);
        /// <summary>
        /// Runs the operation selected by the enum value; its effect depends on properties and
        /// collections set beforehand.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Execute([In] NB_REMOTE_HOST_OPERATION_TYPE eType);
    
    }
    

    /// <summary>
    /// COM coclass for a reason record, which exposes only a type and a value, both as VARIANTs.
    /// </summary>
    [ComImport, Guid("5CF09344-2F2E-4186-8920-99B04D53BEC3"), ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class NBReasonClass : INBReason, NBReason
    {
        // Methods
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetType();
        /// <summary>
        /// The value's runtime type varies with the reason type, so read GetType before
        /// interpreting it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetValue();
    
    }

    public enum NB_FILEBACKUPITEM_COLLECTION_TYPE
    {
        /// <summary>
        /// Ordinals in these enums are implicit and sent as integers to the engine, so inserting or
        /// reordering members shifts every later value.
        /// </summary>
        NB_FILEBACKUPITEM_COLLECTION_PARENT,
        NB_FILEBACKUPITEM_COLLECTION_CHILD,
        NB_FILEBACKUPITEM_COLLECTION_NEXT,
        NB_FILEBACKUPITEM_COLLECTION_FOLDER,
        NB_FILEBACKUPITEM_COLLECTION_FILE,
    }

    

    public enum NB_FILEBACKUPITEM_PROPERTY_TYPE
    {
        NB_FILEBACKUPITEM_PROPERTY_NAME,
        NB_FILEBACKUPITEM_PROPERTY_PATH,
        NB_FILEBACKUPITEM_PROPERTY_WINNAME,
        NB_FILEBACKUPITEM_PROPERTY_DOSNAME,
        NB_FILEBACKUPITEM_PROPERTY_TARGETPATH,
        NB_FILEBACKUPITEM_PROPERTY_DISKID,
        NB_FILEBACKUPITEM_PROPERTY_BACKUP_NAME,
        NB_FILEBACKUPITEM_PROPERTY_BACKUP_GUID,
        NB_FILEBACKUPITEM_PROPERTY_BACKUP_DATE,
        NB_FILEBACKUPITEM_PROPERTY_ACTUALSIZE,
        NB_FILEBACKUPITEM_PROPERTY_COMPRESSSIZE,
        NB_FILEBACKUPITEM_PROPERTY_BACKUPFOLDER,
        NB_FILEBACKUPITEM_PROPERTY_DISKLABEL,
        NB_FILEBACKUPITEM_PROPERTY_ATTRIBUTES,
        NB_FILEBACKUPITEM_PROPERTY_BACKUPDATE,
        NB_FILEBACKUPITEM_PROPERTY_CREATEDDATE,
        NB_FILEBACKUPITEM_PROPERTY_MODIFIEDDATE,
        NB_FILEBACKUPITEM_PROPERTY_FILECRC,
        NB_FILEBACKUPITEM_PROPERTY_POSINARCHIVE,
        NB_FILEBACKUPITEM_PROPERTY_PATHID,
        NB_FILEBACKUPITEM_PROPERTY_SIZEONDISK,
        NB_FILEBACKUPITEM_PROPERTY_JOLIETNAME,
        NB_FILEBACKUPITEM_PROPERTY_RESTOREPATH,
        NB_FILEBACKUPITEM_PROPERTY_HASNEXT,
        NB_FILEBACKUPITEM_PROPERTY_HASCHILD,
        NB_FILEBACKUPITEM_PROPERTY_SAVEDONCD,
        NB_FILEBACKUPITEM_PROPERTY_SPLITTEDFILE,
        NB_FILEBACKUPITEM_PROPERTY_SPLITTEDPART,
        NB_FILEBACKUPITEM_PROPERTY_ISCOMPRESSED,
        NB_FILEBACKUPITEM_PROPERTY_SAVEDCHECK,
        NB_FILEBACKUPITEM_PROPERTY_UNICODE,
        NB_FILEBACKUPITEM_PROPERTY_BACKUPFAILED,
        NB_FILEBACKUPITEM_PROPERTY_ISENCRYPTED,
        NB_FILEBACKUPITEM_PROPERTY_SOURCEFTP,
        NB_FILEBACKUPITEM_PROPERTY_DUMMYFILE,
        NB_FILEBACKUPITEM_PROPERTY_BACKEDUP,
        NB_FILEBACKUPITEM_PROPERTY_SAVEDONFTP,
        NB_FILEBACKUPITEM_PROPERTY_USESHADOWCOPY,
        NB_FILEBACKUPITEM_PROPERTY_MOUNTPOINT,
        NB_FILEBACKUPITEM_PROPERTY_PATHLIST,
        NB_FILEBACKUPITEM_PROPERTY_LINUXFILEPATH,
        NB_FILEBACKUPITEM_PROPERTY_NTFSHARDLINKDUMMY,
        NB_FILEBACKUPITEM_PROPERTY_NTFSHARDLINKSOURCE,
        NB_FILEBACKUPITEM_PROPERTY_SOURCEONLINESTORAGE,
        NB_FILEBACKUPITEM_PROPERTY_TARGETONLINESTORAGE,
        /// <summary>
        /// Values jump from 44 to 56 here; explicit numbers must match the engine, so new members
        /// go after 58 or at unused numbers only.
        /// </summary>
        NB_FILEBACKUPITEM_PROPERTY_CHECKED = 56,
        NB_FILEBACKUPITEM_PROPERTY_FILESCOUNT = 57,
        NB_FILEBACKUPITEM_PROPERTY_FOLDERSCOUNT = 58,
    }
    

    public enum NB_BACKUP_PATCH_PROPERTY
    {
        NB_BACKUP_PATCH_PROPERTY_ISVALID,
        NB_BACKUP_PATCH_PROPERTY_ORIGINALPATH,
        NB_BACKUP_PATCH_PROPERTY_AMENDINGPATH,
        NB_BACKUP_PATCH_PROPERTY_CLEAR,
    }
    

    public enum NB_DLG_RESULT_TYPE
    {
        /// <summary>
        /// Starts at 1, so a zero value is not a valid result.
        /// </summary>
        NB_DLG_RESULT_OK = 1,
        NB_DLG_RESULT_CANCEL,
        NB_DLG_RESULT_ABORT,
        NB_DLG_RESULT_RETRY,
        NB_DLG_RESULT_IGNORE,
        NB_DLG_RESULT_YES,
        NB_DLG_RESULT_NO,
        NB_DLG_RESULT_CLOSE,
        NB_DLG_RESULT_HELP,
        NB_DLG_RESULT_TRYAGAIN,
        NB_DLG_RESULT_CONTINUE,
        NB_DLG_RESULT_YESTOALL,
        NB_DLG_RESULT_PEER_DENY,
        NB_DLG_RESULT_PEER_ACCEPT,
        NB_DLG_RESULT_PEER_ALWAYS_ACCEPT,
        NB_DLG_RESULT_USER_LOGIN_OK,
        NB_DLG_RESULT_USER_LOGIN_CANCEL,
        /// <summary>
        /// Explicit 25 leaves a gap after USER_LOGIN_CANCEL (17); the gap is not a range of valid
        /// results.
        /// </summary>
        NB_DLG_RESULT_APPLY = 25,
    }
    

    public enum NB_BACKUPFILTERS_COLLECTION_TYPE
    {
        NB_BACKUPFILTERS_COLLECTION_EXTENSIONS,
        NB_BACKUPFILTERS_COLLECTION_FILTERPROFILE,
    }
    

    public enum NB_BACKUPFILTERS_PROPERTY_TYPE
    {
        NB_BACKUPFILTERS_PROPERTY_BACKUPFILTERSTYPE,
        NB_BACKUPFILTERS_PROPERTY_STANDARDTYPE,
        NB_BACKUPFILTERS_PROPERTY_NAME,
        NB_BACKUPFILTERS_PROPERTY_SIZE,
    }
    

    public enum NB_INSTANCE_MANAGER_COLLECTION_TYPE
    {
        /// <summary>
        /// Starts at 1 so that zero is not a defined collection.
        /// </summary>
        NB_INSTANCE_MANAGER_COLLECTION_BACKITUP_WINDOW = 1,
    }
    

    public enum NB_INSTANCE_MANAGER_PROPERTY_TYPE
    {
        /// <summary>
        /// Starts at 1; EXTERNAL_DEVICE_FOUND follows as 2.
        /// </summary>
        NB_INSTANCE_MANAGER_PROPERTY_DRIVE_PROCESS_RUNNING = 1,
        NB_INSTANCE_MANAGER_PROPERTY_EXTERNAL_DEVICE_FOUND,
    }
    

    public enum NB_IMAGEREADE_RESTORE_FLAG
    {
        /// <summary>
        /// The misspelled member name is part of the public surface; renaming it breaks callers
        /// that refer to it by name.
        /// </summary>
        NBIR_RESOTRE_FLAG_NEED_RESTORE = 1,
        NBIR_RESTORE_FLAG_MANUAL_SET,
    }
    

    public enum NB_DRIVEBACKUPITEM_COLLECTION_TYPE
    {
        NB_DRIVEBACKUPITEM_COLLECTION_DRIVE,
    }
    

    public enum NB_DRIVEBACKUPITEM_PROPERTY_TYPE
    {
        NB_DRIVEBACKUPITEM_PROPERTY_LETTER,
        NB_DRIVEBACKUPITEM_PROPERTY_LABEL,
        NB_DRIVEBACKUPITEM_PROPERTY_ACTUALSIZE,
        NB_DRIVEBACKUPITEM_PROPERTY_COMPRESSSIZE,
        NB_DRIVEBACKUPITEM_PROPERTY_SECTORS,
        NB_DRIVEBACKUPITEM_PROPERTY_STARTSECTOR,
        NB_DRIVEBACKUPITEM_PROPERTY_FILESYSTEMTYPE,
        NB_DRIVEBACKUPITEM_PROPERTY_DISCNUMBER,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITIONTYPE,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITIONNUMBER,
        NB_DRIVEBACKUPITEM_PROPERTY_USEDSECTORNUMBER,
        NB_DRIVEBACKUPITEM_PROPERTY_DISK,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITION,
        NB_DRIVEBACKUPITEM_PROPERTY_EXTENDED,
        NB_DRIVEBACKUPITEM_PROPERTY_UNALLOCATED,
        NB_DRIVEBACKUPITEM_PROPERTY_PRIMARY,
        NB_DRIVEBACKUPITEM_PROPERTY_LOGICAL,
        NB_DRIVEBACKUPITEM_PROPERTY_CHECKED,
        NB_DRIVEBACKUPITEM_PROPERTY_FILE_SYSTEM_IN_USE,
        NB_DRIVEBACKUPITEM_PROPERTY_WRITE_TO_DISK,
        NB_DRIVEBACKUPITEM_PROPERTY_ITEM_DISABLED,
        NB_DRIVEBACKUPITEM_PROPERTY_ITEM_UNICODE,
        NB_DRIVEBACKUPITEM_PROPERTY_CHECKED_FOR_RESTORE,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITION_IS_ACTIVE,
        NB_DRIVEBACKUPITEM_PROPERTY_MPI_FLAG_WSEC_COUNT,
        NB_DRIVEBACKUPITEM_PROPERTY_DYNAMIC_DISK,
        NB_DRIVEBACKUPITEM_PROPERTY_GPT_PROTECTIVE_PARTITION,
        NB_DRIVEBACKUPITEM_PROPERTY_MPI_FIT_TO_TARGET_DISABLED,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITION_EXT2_EXT3,
        NB_DRIVEBACKUPITEM_PROPERTY_DYNAMIC_VOLUME,
        NB_DRIVEBACKUPITEM_PROPERTY_DISK_MODEL,
        NB_DRIVEBACKUPITEM_PROPERTY_DISK_VENDOR,
        NB_DRIVEBACKUPITEM_PROPERTY_TOTAL_SECTORS,
        NB_DRIVEBACKUPITEM_PROPERTY_FAT_12,
        NB_DRIVEBACKUPITEM_PROPERTY_FAT_16,
        NB_DRIVEBACKUPITEM_PROPERTY_IS_REMOVABLE_DISK,
        NB_DRIVEBACKUPITEM_PROPERTY_ENDSECTOR,
        NB_DRIVEBACKUPITEM_PROPERTY_EXFAT,
        NB_DRIVEBACKUPITEM_PROPERTY_IS_OS_PARTITION,
        NB_DRIVEBACKUPITEM_PROPERTY_CHECKED_FOR_BACKUP,
        NB_DRIVEBACKUPITEM_PROPERTY_NO_DATA_TO_BACKUP,
        NB_DRIVEBACKUPITEM_PROPERTY_BACKUP_DATA_SIZE,
        NB_DRIVEBACKUPITEM_PROPERTY_IS_ACTIVE,
        NB_DRIVEBACKUPITEM_PROPERTY_SYMBOLINK,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITION_IS_EFI_SYSTEM,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITION_IS_GPT_BASIC_DATA,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITION_IS_GPT_BIOS_BOOT_PARTITION,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITION_IS_GPT_MS_RESERVED_PARTITION,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITION_IS_GPT_MS_RECOVERY_PARTITION,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITION_BYTES_PER_SECTOR,
        NB_DRIVEBACKUPITEM_PROPERTY_PARTITION_IS_SUPPORT_FIT_TO_TARGET,
    }
    

    public enum NB_ENGINE_BRANDING_ID
    {
        /// <summary>
        /// UNDEFINED (0) differs from NONE (4); the default zero value means no branding was set,
        /// not that no brand applies.
        /// </summary>
        NB_ENGINE_BRANDING_UNDEFINED,
        NB_ENGINE_BRANDING_NEROMULTIMEDIASUITE10,
        NB_ENGINE_BRANDING_NEROBACKITUPANDBURN,
        NB_ENGINE_BRANDING_NEROVISIONXTRA,
        NB_ENGINE_BRANDING_NONE,
    }
    

    public enum NB_ENGINE_COLLECTION_TYPE
    {
        NB_ENGINE_COLLECTION_FILTER_NONE,
        NB_ENGINE_COLLECTION_FILTER_FILE,
        NB_ENGINE_COLLECTION_FILTER_DATE,
        NB_ENGINE_COLLECTION_FILTER_SIZE,
        NB_ENGINE_COLLECTION_FILTER_ATTRIBUTE,
        NB_ENGINE_COLLECTION_FILTER_WILDCARD,
        NB_ENGINE_COLLECTION_FILTER_PATH,
        NB_ENGINE_COLLECTION_FILTER_COMPRESSION,
        NB_ENGINE_COLLECTION_FTP_PROFILE,
        NB_ENGINE_COLLECTION_PROXY_PROFILE,
        NB_ENGINE_COLLECTION_EMAIL_PROFILE,
        NB_ENGINE_COLLECTION_EMAIL_EVENT_PROFILE,
    }
    

    public enum NB_ENGINE_PRODUCT_INSTALLATION_TYPE
    {
        /// <summary>
        /// Member spellings stand as declared; callers match them by name.
        /// </summary>
        NB_ENGINE_PRODUCT_INSTALLATION_UNKNOW,
        NB_ENGINE_PRODUCT_INSTALLATION_RETAIL,
        NB_ENGINE_PRODUCT_INSTALLATION_TRAIL,
        NB_ENGINE_PRODUCT_INSTALLATION_ESSENTIALS,
        NB_ENGINE_PRODUCT_INSTALLATION_AUTOBACKUP_ESSENTIALS,
    }
    

    public enum NB_ENGINE_PROPERTY_TYPE
    {
        NB_ENGINE_PROPERTY_TASKSCHEDULER,
        NB_ENGINE_PROPERTY_TASKSCHEDULER_ELEVATED,
        NB_ENGINE_PROPERTY_APPLICATION_TITLE,
        NB_ENGINE_PROPERTY_APPLICATION_LANGUAGE,
        NB_ENGINE_PROPERTY_PRODUCT_NAME,
        NB_ENGINE_PROPERTY_UNIT_VERSION,
        NB_ENGINE_PROPERTY_RESCUE_AGENT_PATH,
        NB_ENGINE_PROPERTY_ELLEMEX_EXPRESS_PATH,
        NB_ENGINE_PROPERTY_SET_SERIAL_PATH,
        NB_ENGINE_PROPERTY_PRODUCT_INSTALLATION_TYPE,
        NB_ENGINE_PROPERTY_HELPFILE_PATH,
        NB_ENGINE_PROPERTY_BRAND_ID,
        NB_ENGINE_PROPERTY_SUB_BRAND_ID,
        NB_ENGINE_PROPERTY_IS_SHOW_GETTINGSTARTED,
        NB_ENGINE_PROPERTY_IS_NETWORK_AVAILABLE,
        NB_ENGINE_PROPERTY_RUN_AS_ADMINISTRATORS,
    }
    

    public enum NB_ENGINE_SUB_BRAND_ID
    {
        /// <summary>
        /// UNDEFINED is explicitly 0 and NONE is 1, so a default-initialized value reads as
        /// undefined.
        /// </summary>
        NB_ENGINE_SUB_BRAND_UNDEFINED = 0,
        NB_ENGINE_SUB_BRAND_NONE,
        NB_ENGINE_SUB_BRAND_TRIAL,
        NB_ENGINE_SUB_BRAND_ESSENTIALS,
        NB_ENGINE_SUB_BRAND_LITE,
    }
    
    

    public enum NB_FEATURE_USAGE_TYPE
    {
        NB_FEATURE_USAGE_ADVERTISEMENT,
        NB_FEATURE_USAGE_CONSUME,
        NB_FEATURE_USAGE_RESTRICTION,
    }
    

    public enum NB_Disc_Type
    {
        eNBDiscUndefined,
        eNBCD,
        eNBDVD,
        eNBDVDR9,
        eNBBluRay,
        eNBHD_DVD,
        eNBHD_DVDRAM,
        eNBHD_DVDDL,
        eNBMiniCD,
    }
    

    public enum NB_ERROR_CODES
    {
        /// <summary>
        /// These are HRESULT values with the failure bit set (0x80040201 to 0x80040204 as
        /// unsigned), returned as the error code of failing COM calls. COMException.HResult can be
        /// compared directly with them.
        /// </summary>
        E_PROPERTY_NOT_FOUND = -2147220991,
        /// <summary>
        /// Raised when the VARIANT type given to SetProperty does not match what the property
        /// holds.
        /// </summary>
        E_PROPERTY_TYPE_MISMATCH = -2147220990,
        E_COLLECTION_NOT_FOUND = -2147220989,
        E_COLLECTION_INVALID = -2147220988,
    }
    

    public enum NB_ERROR_CODE
    {
        /// <summary>
        /// EC_UNKNOWN is 0, so success is 1, not 0; do not test results as zero for success.
        /// </summary>
        EC_UNKNOWN,
        EC_SUCCESS,
        EC_FAILED,
        EC_INVALID_FILE_PATH,
        EC_INVALID_BACKUP_FILE,
        EC_INVALID_PASSWORD,
        EC_FIRST_ARCHIVE_NEED,
        EC_LAST_ARCHIVE_NEED,
        EC_DIRTY_BACKUP,
    }
    

    public enum NB_JOBDATA_COLLECTION_TYPE
    {
        NB_JOBDATA_COLLECTION_PROFILES,
        NB_JOBDATA_COLLECTION_FILTERS,
        NB_JOBDATA_COLLECTION_SCSIDEVICES,
        NB_JOBDATA_COLLECTION_SOURCEPROFILE,
        NB_JOBDATA_COLLECTION_TARGETPROFILE,
        NB_JOBDATA_COLLECTION_SOURCEPATH,
        NB_JOBDATA_COLLECTION_TARGETPATH,
        NB_JOBDATA_COLLECTION_NTFSCHANGEJOURNAL,
        NB_JOBDATA_COLLECTION_DEVICESPEED,
        NB_JOBDATA_COLLECTION_FILEBACKUPITEM,
        NB_JOBDATA_COLLECTION_DRIVEBACKUPITEM,
        NB_JOBDATA_COLLECTION_SCRIPT,
        NB_JOBDATA_COLLECTION_TREEFLAGS,
        NB_JOBDATA_COLLECTION_EMAIL_PROFILE,
        /// <summary>
        /// Jumps from 13 to 15; 14 is not assigned, and later members continue from 16.
        /// </summary>
        NB_JOBDATA_COLLECTION_TARGET_DB_ITEMS = 15,
        NB_JOBDATA_COLLECTION_SELECTEDFILES,
        NB_JOBDATA_COLLECTION_DIRECTORY_TREE,
        NB_JOBDATA_COLLECTION_DEFAULT_SOURCEPATH,
        NB_JOBDATA_COLLECTION_DEFAULT_TARGETPATH,
        NB_JOBDATA_COLLECTION_REASONS,
    }
    

    public enum NBSyncType
    {
        /// <summary>
        /// eNBSyncNone is 0, the default for an uninitialized field.
        /// </summary>
        eNBSyncNone,
        eNBSyncSynchronize,
        eNBSyncEcho,
        eNBSyncSubscribe,
        eNBSyncContribute,
        eNBSyncCombine,
    }
    
}


#pragma warning restore 1591
