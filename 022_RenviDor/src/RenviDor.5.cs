namespace RenviDor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Keys passed to the engine's preference get/set calls. Values are fixed by the native engine,
    /// not by order here, so each member keeps its explicit number; the sequence has gaps and is
    /// not sorted, so never renumber or insert by position.
    /// </summary>
    public enum NB_PREFERENCES_PROPERTY_TYPE
    {
        NB_PREFERENCES_PROPERTY_DIRPATH = 1,
        NB_PREFERENCES_PROPERTY_TEMP_PATH = 2,
        NB_PREFERENCES_PROPERTY_SERIAL = 3,
        NB_PREFERENCES_PROPERTY_FILES = 4,
        NB_PREFERENCES_PROPERTY_SIMULATE = 5,
        NB_PREFERENCES_PROPERTY_IMAGERECORDER = 6,
        NB_PREFERENCES_PROPERTY_MAXDRIVESPEED = 7,
        NB_PREFERENCES_PROPERTY_EXPLORERMENUS = 8,
        NB_PREFERENCES_PROPERTY_MSGBOXFLAGS = 9,
        NB_PREFERENCES_PROPERTY_TOOLTIPS = 10,
        NB_PREFERENCES_PROPERTY_NTFSWRITEABLE = 11,
        NB_PREFERENCES_PROPERTY_LANGUAGE = 12,
        /// <summary>
        /// Jumps from 12 to 0x11; numbers 13 to 16 have no member here, so casting one of them
        /// yields a key with no name.
        /// </summary>
        NB_PREFERENCES_PROPERTY_SHUTDOWNTYPE = 0x11,
        NB_PREFERENCES_PROPERTY_FILESPLITMINSIZEFORDISC = 0x12,
        NB_PREFERENCES_PROPERTY_IMAGEREADER = 0x13,
        /// <summary>
        /// Decimal 20 sits among hex values; it still equals 0x14 and falls between 0x13 and 0x16.
        /// </summary>
        NB_PREFERENCES_PROPERTY_NEROAPISERIAL = 20,
        NB_PREFERENCES_PROPERTY_EULAACCEPTED = 0x16,
        NB_PREFERENCES_PROPERTY_RESULT = 0x17,
        NB_PREFERENCES_PROPERTY_USEUPDATEDPREF = 0x19,
        NB_PREFERENCES_PROPERTY_WARNMINSIZE = 0x1a,
        NB_PREFERENCES_PROPERTY_SIZEWARNING = 0x1b,
        NB_PREFERENCES_PROPERTY_SAMELOCALFILE = 30,
        NB_PREFERENCES_PROPERTY_BACKUPLOCALFILE = 0x1f,
        NB_PREFERENCES_PROPERTY_SECURITY_ATTRIBUTES = 0x20,
        NB_PREFERENCES_PROPERTY_HARD_LINKS = 0x21,
        NB_PREFERENCES_PROPERTY_ALTERNATE_STREAMS = 0x22,
        NB_PREFERENCES_PROPERTY_EA_ATTRIBUTES = 0x23,
        NB_PREFERENCES_PROPERTY_OBJECT_ID_ATTRIBUTES = 0x24,
        NB_PREFERENCES_PROPERTY_SYMBOLIC_LINKS = 0x25,
        NB_PREFERENCES_PROPERTY_LOGTYPE = 0x26,
        NB_PREFERENCES_PROPERTY_LOGNEROAPI = 0x27,
        NB_PREFERENCES_PROPERTY_OVERWRITELOG = 40,
        NB_PREFERENCES_PROPERTY_LOGFILENAME = 0x2a,
        NB_PREFERENCES_PROPERTY_SPLITFTPARCHIVESIZE = 0x2c,
        NB_PREFERENCES_PROPERTY_ENABLEFTPHOSTS = 0x2d,
        NB_PREFERENCES_PROPERTY_ENABLEPROXY = 0x2e,
        NB_PREFERENCES_PROPERTY_PROXYTYPE = 0x2f,
        NB_PREFERENCES_PROPERTY_CACHEFILESPATH = 0x30,
        NB_PREFERENCES_PROPERTY_DATABASEENABLE = 0x31,
        NB_PREFERENCES_PROPERTY_DATABASEPATH = 50,
        NB_PREFERENCES_PROPERTY_NEROAPI = 0x33,
        NB_PREFERENCES_PROPERTY_CHANGELANGUAGE = 0x34,
        NB_PREFERENCES_PROPERTY_SUCCESS = 0x4e,
        NB_PREFERENCES_PROPERTY_SUCCESSPATH = 0x4f,
        NB_PREFERENCES_PROPERTY_ERROR = 80,
        NB_PREFERENCES_PROPERTY_ERRORPATH = 0x51,
        NB_PREFERENCES_PROPERTY_WAITDISC = 0x52,
        NB_PREFERENCES_PROPERTY_WAITDISCPATH = 0x53,
        NB_PREFERENCES_PROPERTY_JOBSTART = 0x54,
        NB_PREFERENCES_PROPERTY_JOBSTARTPATH = 0x55,
        NB_PREFERENCES_PROPERTY_EMAIL_ENABLE = 0x56,
        NB_PREFERENCES_PROPERTY_OVERWRITE = 0x57,
        NB_PREFERENCES_PROPERTY_SHOW_RESTORE_TASK_DIALOG = 0x58,
        NB_PREFERENCES_PROPERTY_CHECK_AUTOMATIC_UPDATES = 0x59,
        NB_PREFERENCES_PROPERTY_SHOW_SAVESTATE_TASK_DIALOG = 90,
        NB_PREFERENCES_PROPERTY_SHOW_ABORT_TASK_DIALOG = 0x5b,
        NB_PREFERENCES_PROPERTY_SHOW_BOOTABLE_DISC_TASK_DIALOG = 0x5c,
        NB_PREFERENCES_PROPERTY_SHOW_SYNC_STANDALONE_TASK_DIALOG = 0x5d,
        NB_PREFERENCES_PROPERTY_SHOW_FILEBACKUP_TASK_DIALOG = 0x5e,
        NB_PREFERENCES_PROPERTY_SHOW_DRIVEBACKUP_TASK_DIALOG = 0x5f,
        NB_PREFERENCES_PROPERTY_SHOW_DRIVERESTORE_TASK_DIALOG = 0x60,
        NB_PREFERENCES_PROPERTY_SHOW_FILERESTORE_TASK_DIALOG = 0x61,
        NB_PREFERENCES_PROPERTY_SHOW_SYNCBACKUP_TASK_DIALOG = 0x62,
        NB_PREFERENCES_PROPERTY_SHOW_ALL_MESSAGES = 0x63,
        NB_PREFERENCES_PROPERTY_SHOW_VERIFYBACKUP_TASK_DIALOG = 100,
        NB_PREFERENCES_PROPERTY_SAVESTATE = 0x65,
        NB_PREFERENCES_PROPERTY_MAX_JOB_COUNT = 0x66,
        NB_PREFERENCES_PROPERTY_RESET_TO_DEFAULT_SETTINGS = 0x67,
        NB_PREFERENCES_PROPERTY_SHOW_ADVERTISING_DIALOG = 0x68,
        NB_PREFERENCES_PROPERTY_SETUPWINDOW = 0x69,
        NB_PREFERENCES_PROPERTY_SHOW_NBAGENT_AUTOBACKUP = 0x6a,
        NB_PREFERENCES_PROPERTY_IMPORTOLDMETADATA = 0x6b,
        NB_PREFERENCES_PROPERTY_SHOW_DRIVEBACKUP_WARNING_INUSE = 0x6c,
        /// <summary>
        /// Out of order: 110 is 0x6e, one above ONE_CLICK_BACKUP_TYPE (0x6d) below it. Reordering
        /// members does not change either value.
        /// </summary>
        NB_PREFERENCES_PROPERTY_SHOW_ONE_CLICK_BACKUP_TARGET_WARNING = 110,
        NB_PREFERENCES_PROPERTY_ONE_CLICK_BACKUP_TYPE = 0x6d
    }

    /// <summary>
    /// Selects which profile list the engine returns. The filter kinds run 0 to 7 and the transfer,
    /// proxy and mail profiles follow at 8 to 11.
    /// </summary>
    public enum NB_PROFILE_COLLECTION_TYPE
    {
        NB_PROFILE_COLLECTION_FILTER_NONE = 0,
        NB_PROFILE_COLLECTION_FILTER_FILE = 1,
        NB_PROFILE_COLLECTION_FILTER_DATE = 2,
        NB_PROFILE_COLLECTION_FILTER_SIZE = 3,
        NB_PROFILE_COLLECTION_FILTER_ATTRIBUTE = 4,
        NB_PROFILE_COLLECTION_FILTER_WILDCARD = 5,
        NB_PROFILE_COLLECTION_FILTER_PATH = 6,
        NB_PROFILE_COLLECTION_FILTER_COMPRESSION = 7,
        NB_PROFILE_COLLECTION_FTP_PROFILE = 8,
        NB_PROFILE_COLLECTION_PROXY_PROFILE = 9,
        NB_PROFILE_COLLECTION_EMAIL_PROFILE = 10,
        NB_PROFILE_COLLECTION_EMAIL_EVENT_PROFILE = 11
    }

    /// <summary>
    /// One key set serves every profile kind listed above, so only some keys apply to a given
    /// profile; which ones is decided by the engine. Values are explicit and must keep matching the
    /// native side.
    /// </summary>
    public enum NB_PROFILE_PROPERTY_TYPE
    {
        NB_PROFILE_PROPERTY_ACTIVE_PROFILE_TYPE = 0,
        NB_PROFILE_PROPERTY_HOSTADDRESS = 1,
        NB_PROFILE_PROPERTY_HOSTNAME = 2,
        NB_PROFILE_PROPERTY_PASSWORD = 3,
        NB_PROFILE_PROPERTY_PORTNUMBER = 4,
        NB_PROFILE_PROPERTY_ROOTFOLDER = 5,
        NB_PROFILE_PROPERTY_SERVERTYPE = 6,
        NB_PROFILE_PROPERTY_USERNAME = 7,
        NB_PROFILE_PROPERTY_ANONYMOUS = 8,
        NB_PROFILE_PROPERTY_MODIFIED = 9,
        NB_PROFILE_PROPERTY_PASSIVEMODE = 10,
        NB_PROFILE_PROPERTY_TOTAL_RECONNECT_ATTEMPTS = 11,
        NB_PROFILE_PROPERTY_RETRY_DELAY = 12,
        NB_PROFILE_PROPERTY_FILTERNAME = 13,
        NB_PROFILE_PROPERTY_FILTERTYPE = 14,
        NB_PROFILE_PROPERTY_STANDARDFILTERTYPE = 15,
        NB_PROFILE_PROPERTY_EXTENSION_LIST = 0x10,
        NB_PROFILE_PROPERTY_PATH_LIST = 0x11,
        NB_PROFILE_PROPERTY_SIZEFILTERTYPE = 0x12,
        NB_PROFILE_PROPERTY_DATEFILTERTYPE = 0x13,
        NB_PROFILE_PROPERTY_DATEFILTEROPTION = 20,
        NB_PROFILE_PROPERTY_FROMDAY = 0x15,
        NB_PROFILE_PROPERTY_FROMMONTH = 0x16,
        NB_PROFILE_PROPERTY_FFROMYEAR = 0x17,
        NB_PROFILE_PROPERTY_TODAY = 0x18,
        NB_PROFILE_PROPERTY_TOMONTH = 0x19,
        NB_PROFILE_PROPERTY_TOYEAR = 0x1a,
        NB_PROFILE_PROPERTY_PPREVMONTH = 0x1b,
        NB_PROFILE_PROPERTY_PREVDAY = 0x1c,
        NB_PROFILE_PROPERTY_SZFILTERSIZE = 0x1d,
        NB_PROFILE_PROPERTY_READONLY = 30,
        NB_PROFILE_PROPERTY_HIDDEN = 0x1f,
        NB_PROFILE_PROPERTY_ARCHIVE = 0x20,
        NB_PROFILE_PROPERTY_SYSTEM = 0x21,
        NB_PROFILE_PROPERTY_INCLUDEREADONLY = 0x22,
        NB_PROFILE_PROPERTY_INCLUDEHIDDEN = 0x23,
        NB_PROFILE_PROPERTY_INCLUDEARCHIVE = 0x24,
        NB_PROFILE_PROPERTY_INCLUDESYSTEM = 0x25,
        NB_PROFILE_PROPERTY_PATTERNSTRING = 0x26,
        NB_PROFILE_PROPERTY_FILTERDESC = 0x27,
        NB_PROFILE_PROPERTY_STANDARDFILTERNAME = 40,
        NB_PROFILE_PROPERTY_STANDARDFILTERTYPE_STRING = 0x29,
        NB_PROFILE_PROPERTY_INCLUDED = 0x2a,
        NB_PROFILE_PROPERTY_EMAIL_PROFILE_NAME = 0x2b,
        NB_PROFILE_PROPERTY_EMAIL_PROFILE_DESC = 0x2c,
        NB_PROFILE_PROPERTY_EMAIL_AUTH_TYPE = 0x2d,
        NB_PROFILE_PROPERTY_EMAIL_EVENT_LIST = 0x2e,
        NB_PROFILE_PROPERTY_EMAIL_FROM = 0x2f,
        NB_PROFILE_PROPERTY_EMAIL_FLAG_SSL = 0x30,
        NB_PROFILE_PROPERTY_EMAIL_EVENT_ID = 0x31,
        NB_PROFILE_PROPERTY_EMAIL_EVENT_SUBJECT = 50,
        NB_PROFILE_PROPERTY_EMAIL_EVENT_RECIPIENTS_TO_LIST = 0x33,
        NB_PROFILE_PROPERTY_EMAIL_EVENT_RECIPIENTS_CC_LIST = 0x34,
        NB_PROFILE_PROPERTY_EMAIL_EVENT_FLAG_LOGFILE = 0x35,
        NB_PROFILE_PROPERTY_PROXY_SERVER_TYPE = 0x36,
        NB_PROFILE_PROPERTY_PROXY_IS_AUTHENTICATION = 0x37,
        NB_PROFILE_PROPERTY_PROXY_GET_FOR_URL_LIST = 0x38,
        NB_PROFILE_PROPERTY_PROXY_SET_FOR_URL = 0x39,
        NB_PROFILE_PROPERTY_FTP_SERVER_TYPE = 0x3a,
        NB_PROFILE_PROPERTY_EMAIL_FLAG_MAPI = 0x3b
    }

    public enum NB_REMOTE_HOST_COLLECTION_TYPE
    {
        /// <summary>
        /// Only member, so its value is 0.
        /// </summary>
        NB_REMOTE_HOST_COLLECTION_ITEM
    }

    /// <summary>
    /// No explicit values: members take 0, 1, 2 and so on in declaration order. Inserting or moving
    /// a member shifts every value after it and breaks the match with the engine.
    /// </summary>
    public enum NB_REMOTE_HOST_OPERATION_TYPE
    {
        NB_REMOTE_HOST_OPERATION_NONE,
        NB_REMOTE_HOST_OPERATION_INIT,
        NB_REMOTE_HOST_OPERATION_OPEN_CONNECTION,
        NB_REMOTE_HOST_OPERATION_CLOSE_CONNECTION,
        NB_REMOTE_HOST_OPERATION_ENUM_ITEMS,
        NB_REMOTE_HOST_OPERATION_CREATE_FOLDER,
        NB_REMOTE_HOST_OPERATION_SEND_TEST_EMAIL
    }

    /// <summary>
    /// Also numbered by position from 0. Despite the enum name, it mixes request keys with result
    /// and prompt values (the OPERATION_SUCCEEDED and SHOW_..._DLG members), so order matters for
    /// all of them.
    /// </summary>
    public enum NB_REMOTE_HOST_PROPERTY_TYPE
    {
        NB_REMOTE_HOST_PROPERTY_NONE,
        NB_REMOTE_HOST_PROPERTY_FILE_VIEW,
        NB_REMOTE_HOST_PROPERTY_FOLDER_VIEW,
        NB_REMOTE_HOST_PROPERTY_ITEM_PATH,
        NB_REMOTE_HOST_PROPERTY_PROFILE,
        NB_REMOTE_HOST_PROPERTY_GET_ITEM_LIST,
        NB_REMOTE_HOST_OPERATION_SUCCEEDED,
        NB_REMOTE_HOST_OPERATION_FAILED,
        NB_REMOTE_HOST_PROPERTY_EMAIL_PROFILE,
        NB_REMOTE_HOST_PROPERTY_EMAIL_SUCCEEDED,
        NB_REMOTE_HOST_PROPERTY_EMAIL_FAILED,
        NB_REMOTE_HOST_SHOW_SSH_NEW_HOST_DLG,
        NB_REMOTE_HOST_SHOW_SSH_CHANGED_HOST_DLG,
        NB_REMOTE_HOST_NB_SHOW_CERT_VERF_DLG,
        NB_REMOTE_HOST_PROPERTY_EMAIL_FAILED_BEHIND_PROXY
    }

    /// <summary>
    /// Numbered by position: 0, 1, 2.
    /// </summary>
    public enum NB_SCRIPT_PROPERTY_TYPE
    {
        NB_SCRIPT_PROPERTY_SCRIPTTYPE,
        NB_SCRIPT_PROPERTY_SCRIPTEXECUTIONTIME,
        NB_SCRIPT_PROPERTY_SCRIPT
    }

    /// <summary>
    /// Only member, so its value is 0.
    /// </summary>
    public enum NB_SCSIDEVICEINFO_COLLECTION_TYPE
    {
        NB_SCSIDEVICEINFO_COLLECTION_SPEED
    }

    /// <summary>
    /// Numbered by position from 0, so each member's value depends on how many precede it; the
    /// RESERVED members hold places and must stay even though nothing here names them.
    /// </summary>
    public enum NB_SCSIDEVICEINFO_PROPERTY_TYPE
    {
        NB_SCSIDEVICEINFO_PROPERTY_NAME,
        NB_SCSIDEVICEINFO_PROPERTY_HOSTADAPTERNAME,
        NB_SCSIDEVICEINFO_PROPERTY_HOSTADAPTERNUMBER,
        NB_SCSIDEVICEINFO_PROPERTY_DEVICEID,
        NB_SCSIDEVICEINFO_PROPERTY_DEVICETYPE,
        NB_SCSIDEVICEINFO_PROPERTY_DRIVELETTER,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_ALLOWED,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_DAO,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_READ_CD_TEXT,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_VARIABLE_PAUSES_IN_TAO,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_DAO_WRITE_CD_TEXT,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_IMAGE_RECORDER,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_UNDETECTED,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_IDE_BUS,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_SCSI_BUS,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_BUF_UNDERRUN_PROT,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_RESERVED,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_RESERVED2,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_ALLOW_CHANGE_BOOKTYPE,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_DVDPLUSVR_SUPPORTED,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_OVERBURN_SUPPORTED,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_RESERVED3,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_BURN_30MM_AT_LEAST,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_RESERVED4,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_ULTRARAW_96,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_RESERVED5,
        NB_SCSIDEVICEINFO_PROPERTY_CAPABILITY_LAYER_JUMP_SUPPORTED,
        NB_SCSIDEVICEINFO_PROPERTY_USED,
        NB_SCSIDEVICEINFO_PROPERTY_WRITEABLE,
        NB_SCSIDEVICEINFO_PROPERTY_ISUSED,
        NB_SCSIDEVICEINFO_PROPERTY_IS_IMAGE_RECORDER
    }

    /// <summary>
    /// Starts at 0x10000 and keeps its own numbering, separate from the zero-based device-info keys
    /// above.
    /// </summary>
    public enum NB_SCSIDEVICESPEED_PROPERTY_TYPE
    {
        NB_SCSIDEVICESPEED_PROPERTY_XSPEED = 0x10000,
        NB_SCSIDEVICESPEED_PROPERTY_KBSPEED = 0x10001,
        NB_SCSIDEVICESPEED_PROPERTY_DVD_SPEED = 0x10002,
        NB_SCSIDEVICESPEED_PROPERTY_DDCD_SPEED = 0x10003,
        NB_SCSIDEVICESPEED_PROPERTY_CD_SPEED = 0x10004,
        NB_SCSIDEVICESPEED_PROPERTY_BLURAY_SPEED = 0x10005,
        NB_SCSIDEVICESPEED_PROPERTY_HDDVD_SPEED = 0x10006
    }

    /// <summary>
    /// Creatable COM class wrapper. All members are InternalCall externs forwarded to the native
    /// object; the DispId on each must match the type library.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("5032275B-D9B1-4196-843E-0FC2AA2591A4"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class NTFSChangeJournalClass : INTFSChangeJournal, NTFSChangeJournal
    {
        /// <summary>
        /// The result is a VARIANT unboxed to object, so callers must cast to the type the key
        /// implies.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_NTFSCHANGEJOURNAL_PROPERTY_TYPE eType);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void SetProperty([In] NB_NTFSCHANGEJOURNAL_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);
        /// <summary>
        /// Returns a bare IUnknown; callers must cast it to the collection interface they expect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_NTFSCHANGEJOURNAL_COLLECTION_TYPE eType);
    }

    /// <summary>
    /// COM wrapper for the online-service component; same get/set/collection pattern plus queries
    /// and an error text.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("CF182870-8EB6-4DF4-B6B6-BD6C254AD7F3"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class OnlineServiceClass : IOnlineService, OnlineService
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_ONLINE_SERVICE_PROPERTY_TYPE eType);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void SetProperty([In] NB_ONLINE_SERVICE_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_ONLINE_COLLECTION_TYPE eType);
        /// <summary>
        /// Collection goes in as IUnknown, so any COM object marshals here; whether it is the right
        /// kind is checked only by the native side.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetCollection([In] NB_ONLINE_COLLECTION_TYPE eType, [In, MarshalAs(UnmanagedType.IUnknown)] object pCollection);
        /// <summary>
        /// Returns a bool; GetLastErrorMsg is the way shown here to get a reason when it is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern bool ExecuteQuery([In] NB_ONLINE_QUERY_TYPE eType);
        /// <summary>
        /// Returned as a BSTR and converted by the marshaller to a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastErrorMsg();
    }

    /// <summary>
    /// COM wrapper holding one online-service data record, with property access only.
    /// </summary>
    [ComImport, Guid("ED243787-EFA0-4298-85E4-E523BDBF0BE1"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class OnlineServiceDataClass : IOnlineServiceData, OnlineServiceData
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_ONLINE_SERVICE_DATA_PROPERTY_TYPE eType);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetProperty([In] NB_ONLINE_SERVICE_DATA_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);
    }

    /// <summary>
    /// Explicit values start at 0 for "none"; values 3 to 5 separate the SOCKS variants.
    /// </summary>
    public enum PROXY_SERVER_TYPE
    {
        eProxyNone = 0,
        eProxyFtp = 1,
        eProxyHttp = 2,
        eProxySocksV4 = 3,
        eProxySocksV4A = 4,
        eProxySocksV5 = 5
    }
    /// <summary>
    /// Whether proxy settings are kept locally (0) or taken from the system (1).
    /// </summary>
    public enum PROXY_TYPE
    {
        eProxyTypeLocal = 0,
        eProxyTypeSystem = 1
    }

    /// <summary>
    /// COM wrapper for partition management. The class offers Initialize, Initialize2 and
    /// Uninitialize; the order the engine needs among them and the other calls is not shown here.
    /// </summary>
    [ComImport, Guid("0D30097C-0909-4C29-9383-E549956F5667"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class PartitionManagerClass : IPartitionManager, PartitionManager
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Initialize();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Uninitialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_PARTITION_MANAGER_PROPERTY_TYPE eType);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetProperty([In] NB_PARTITION_MANAGER_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_PARTITION_MANAGER_COLLECTION_TYPE eType);
        /// <summary>
        /// Result comes back as DRIVE_RESULT through ComAliasName rather than as an exception, so
        /// callers must inspect it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        [return: ComAliasName("RenviDor.DRIVE_RESULT")]
        public virtual extern DRIVE_RESULT Create([In, MarshalAs(UnmanagedType.Interface)] JobData pIJobData, [In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pISrcDriveItem, [In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pITrgDriveItem);
        /// <summary>
        /// DispId 8 is declared before Commit's 7; dispatch goes by DispId, not by member order, so
        /// the numbers must not be swapped to match.
        /// </summary>
        [return: ComAliasName("RenviDor.DRIVE_RESULT")]
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern DRIVE_RESULT Delete([In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pIDriveItem, [In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pIPartitionItem);
        /// <summary>
        /// DispId 7, though declared after Delete; see above.
        /// </summary>
        [return: ComAliasName("RenviDor.DRIVE_RESULT")]
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern DRIVE_RESULT Commit();
        /// <summary>
        /// Takes the same arguments as Create and returns a DRIVE_RESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        [return: ComAliasName("RenviDor.DRIVE_RESULT")]
        public virtual extern DRIVE_RESULT CanCreate([In, MarshalAs(UnmanagedType.Interface)] JobData pIJobData, [In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pISrcDriveItem, [In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pITrgDriveItem);
        /// <summary>
        /// A second initialize entry point, DispId 10. How it differs from Initialize is decided by
        /// the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern bool Initialize2();
    }
}
