#pragma warning disable 1591

namespace RenviDor
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// EventProvider Implementation for _IHistoryListEvents
	/// </summary>
	internal sealed partial class _IHistoryListEvents_EventProvider : _IHistoryListEvents_Event,IDisposable
	{
		/// <summary>
		/// This is held weakly so the provider does not keep the engine object's wrapper alive. The
		/// wrapper must still be alive when the first handler is added; otherwise Target is null
		/// and the call in Init throws.
		/// </summary>
		private System.WeakReference m_wkConnectionPointContainer;
		/// <summary>
		/// This holds one sink helper per added handler. It is created by Init and set back to null
		/// when the last handler is removed.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// This is null before the first add and again after the last remove. The add methods test
		/// it to decide whether Init must run.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
	
		public void  add_PreLoadBackups(_IHistoryListEvents_PreLoadBackupsEventHandler value)
		{
			// Add and remove share the list and the connection point, so they are serialized on
			// this instance.
			lock(this)
			{
				if((m_ConnectionPoint == null))
				{
					Init();
				}
				_IHistoryListEvents_SinkHelper ev = new _IHistoryListEvents_SinkHelper();
				int cookie = 0;
				// Each handler gets its own advised sink and cookie. Adding the same delegate
				// twice therefore advises two sinks, and it takes two removes to undo them.
				m_ConnectionPoint.Advise(ev, out cookie);
				ev.m_dwCookie = cookie;
				// Only this one delegate is set on the sink, and the sink's other events do
				// nothing while their delegates are null. A handler for a second event needs a
				// sink of its own.
				ev.m_PreLoadBackupsDelegate = value;
				m_aEventSinkHelpers.Add(ev);
			}
		}
		public void  remove_PreLoadBackups(_IHistoryListEvents_PreLoadBackupsEventHandler value)
		{
			lock(this)
			{
				if((m_aEventSinkHelpers != null))
				{
					// Count is read once. The loop breaks right after its single RemoveAt, so the
					// shifted indices are never visited.
					int size = m_aEventSinkHelpers.Count;
					int index = 0;
					for (
					; (index < size); 
					index = (index + 1))
					{
						_IHistoryListEvents_SinkHelper ev = (_IHistoryListEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Delegate equality means the same method on the same target. Only the
						// first matching sink is removed, which undoes exactly one add. If nothing
						// matches, the list and the connection point are left unchanged.
						if ((
								(ev.m_PreLoadBackupsDelegate != null) 
								&& ev.m_PreLoadBackupsDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(ev.m_dwCookie);
							// While other sinks remain, the connection point stays open. Removing
							// the last sink releases it and clears both fields, so the next add
							// calls Init again. With two adds and two removes, the release happens
							// on the second remove.
							if ((
									0 
									< m_aEventSinkHelpers.Count))
							{
								break;
							}
							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
							break;
						}
					}
				}
			}
		}
		public void  add_PostLoadBackups(_IHistoryListEvents_PostLoadBackupsEventHandler value)
		{
			lock(this)
			{
				if((m_ConnectionPoint == null))
				{
					Init();
				}
				_IHistoryListEvents_SinkHelper ev = new _IHistoryListEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(ev, out cookie);
				ev.m_dwCookie = cookie;
				ev.m_PostLoadBackupsDelegate = value;
				m_aEventSinkHelpers.Add(ev);
			}
		}
		public void  remove_PostLoadBackups(_IHistoryListEvents_PostLoadBackupsEventHandler value)
		{
			lock(this)
			{
				if((m_aEventSinkHelpers != null))
				{
					int size = m_aEventSinkHelpers.Count;
					int index = 0;
					for (
					; (index < size); 
					index = (index + 1))
					{
						_IHistoryListEvents_SinkHelper ev = (_IHistoryListEvents_SinkHelper)m_aEventSinkHelpers[index];
						if ((
								(ev.m_PostLoadBackupsDelegate != null) 
								&& ev.m_PostLoadBackupsDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(ev.m_dwCookie);
							if ((
									0 
									< m_aEventSinkHelpers.Count))
							{
								break;
							}
							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
							break;
						}
					}
				}
			}
		}
		private void  Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp = null;
			System.Guid g = default(System.Guid);
			// These bytes are the identifier of the history-list event interface. They must match
			// the engine's source interface, or FindConnectionPoint cannot return a connection
			// point.
			g = new System.Guid(new byte[] {152, 
					137, 
					133, 
					88, 
					244, 
					221, 
					242, 
					79, 
					169, 
					79, 
					48, 
					239, 
					83, 
					0, 
					37, 
					142});
			((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref g, out tmp);
			m_ConnectionPoint = tmp;
			// A fresh list is created whenever Init runs again after a full release, so sinks from
			// earlier connections are never reused.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		public  _IHistoryListEvents_EventProvider(object container)
		{
			// The cast happens here, so a container that is not an IConnectionPointContainer fails
			// at construction with InvalidCastException rather than at the first add.
			m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container)), false);
		}
		public void Dispose()
		{
			// This runs the finalization cleanup directly and then suppresses the finalizer, so
			// the cleanup does not run a second time.
			typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null); 
			System.GC.SuppressFinalize(this); 
		}
	}
	
	/// <summary>
	/// Sink helper for _INBRemoteHostEvents
	/// </summary>
	[System.Runtime.InteropServices.TypeLibType(TypeLibTypeFlags.FHidden)]
	[System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
	public sealed class _INBRemoteHostEvents_SinkHelper : _INBRemoteHostEvents
	{
		
		/// <summary>
		/// This is the cookie returned by Advise. Unadvise needs it to disconnect this particular
		/// sink.
		/// </summary>
		public int m_dwCookie;
		
		public _INBRemoteHostEvents_UpdateStatusEventHandler m_UpdateStatusDelegate;
		
		public _INBRemoteHostEvents_AddLogMsgEventHandler m_AddLogMsgDelegate;
		
		public _INBRemoteHostEvents_ShowDialogEventHandler m_ShowDialogDelegate;
		
		public void  UpdateStatus(NB_REMOTE_HOST_PROPERTY_TYPE eType)
		{
			if ((m_UpdateStatusDelegate != null))
			{
				m_UpdateStatusDelegate(eType);
			}
		}
		public void  AddLogMsg(string wszMessage, string szModule, LOG_ICON_TYPE eIconType, uint iEventID)
		{
			if ((m_AddLogMsgDelegate != null))
			{
				m_AddLogMsgDelegate(wszMessage, szModule, eIconType, iEventID);
			}
		}
		/// <summary>
		/// When no ShowDialog handler is set, eReturnVal keeps the value the caller passed in. The
		/// engine then reads that value back unchanged.
		/// </summary>
		public void  ShowDialog(NB_REMOTE_HOST_PROPERTY_TYPE eType, object vRequestData, ref NB_DLG_RESULT_TYPE eReturnVal)
		{
			if ((m_ShowDialogDelegate != null))
			{
				m_ShowDialogDelegate(eType, vRequestData, ref eReturnVal);
				return;
			}
		}
		/// <summary>
		/// Every delegate starts null, so the sink forwards only the single event its provider
		/// later assigns.
		/// </summary>
		internal  _INBRemoteHostEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_UpdateStatusDelegate = null;
			m_AddLogMsgDelegate = null;
			m_ShowDialogDelegate = null;
		}
	}
	
	/// <summary>
	/// EventProvider Implementation for _INBRemoteHostEvents
	/// </summary>
	internal sealed partial class _INBRemoteHostEvents_EventProvider : _INBRemoteHostEvents_Event,IDisposable
	{
		/// <summary>
		/// This provider uses the same scheme as the history-list provider: one advised sink per
		/// handler, with the connection point released after the last handler is removed.
		/// </summary>
		private System.WeakReference m_wkConnectionPointContainer;
		private System.Collections.ArrayList m_aEventSinkHelpers;
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
	
		public void  add_UpdateStatus(_INBRemoteHostEvents_UpdateStatusEventHandler value)
		{
			lock(this)
			{
				if((m_ConnectionPoint == null))
				{
					Init();
				}
				_INBRemoteHostEvents_SinkHelper ev = new _INBRemoteHostEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(ev, out cookie);
				ev.m_dwCookie = cookie;
				ev.m_UpdateStatusDelegate = value;
				m_aEventSinkHelpers.Add(ev);
			}
		}
		/// <summary>
		/// Each call removes the first sink holding an equal UpdateStatus delegate. When the list
		/// becomes empty, the connection point is released.
		/// </summary>
		public void  remove_UpdateStatus(_INBRemoteHostEvents_UpdateStatusEventHandler value)
		{
			lock(this)
			{
				if((m_aEventSinkHelpers != null))
				{
					int size = m_aEventSinkHelpers.Count;
					int index = 0;
					for (
					; (index < size); 
					index = (index + 1))
					{
						_INBRemoteHostEvents_SinkHelper ev = (_INBRemoteHostEvents_SinkHelper)m_aEventSinkHelpers[index];
						if ((
								(ev.m_UpdateStatusDelegate != null) 
								&& ev.m_UpdateStatusDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(ev.m_dwCookie);
							if ((
									0 
									< m_aEventSinkHelpers.Count))
							{
								break;
							}
							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
							break;
						}
					}
				}
			}
		}
		public void  add_AddLogMsg(_INBRemoteHostEvents_AddLogMsgEventHandler value)
		{
			lock(this)
			{
				if((m_ConnectionPoint == null))
				{
					Init();
				}
				_INBRemoteHostEvents_SinkHelper ev = new _INBRemoteHostEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(ev, out cookie);
				ev.m_dwCookie = cookie;
				ev.m_AddLogMsgDelegate = value;
				m_aEventSinkHelpers.Add(ev);
			}
		}
		/// <summary>
		/// Each call removes the first sink holding an equal AddLogMsg delegate. When the list
		/// becomes empty, the connection point is released.
		/// </summary>
		public void  remove_AddLogMsg(_INBRemoteHostEvents_AddLogMsgEventHandler value)
		{
			lock(this)
			{
				if((m_aEventSinkHelpers != null))
				{
					int size = m_aEventSinkHelpers.Count;
					int index = 0;
					for (
					; (index < size); 
					index = (index + 1))
					{
						_INBRemoteHostEvents_SinkHelper ev = (_INBRemoteHostEvents_SinkHelper)m_aEventSinkHelpers[index];
						if ((
								(ev.m_AddLogMsgDelegate != null) 
								&& ev.m_AddLogMsgDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(ev.m_dwCookie);
							if ((
									0 
									< m_aEventSinkHelpers.Count))
							{
								break;
							}
							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
							break;
						}
					}
				}
			}
		}
		public void  add_ShowDialog(_INBRemoteHostEvents_ShowDialogEventHandler value)
		{
			lock(this)
			{
				if((m_ConnectionPoint == null))
				{
					Init();
				}
				_INBRemoteHostEvents_SinkHelper ev = new _INBRemoteHostEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(ev, out cookie);
				ev.m_dwCookie = cookie;
				ev.m_ShowDialogDelegate = value;
				m_aEventSinkHelpers.Add(ev);
			}
		}
		/// <summary>
		/// Each call removes the first sink holding an equal ShowDialog delegate. When the list
		/// becomes empty, the connection point is released.
		/// </summary>
		public void  remove_ShowDialog(_INBRemoteHostEvents_ShowDialogEventHandler value)
		{
			lock(this)
			{
				if((m_aEventSinkHelpers != null))
				{
					int size = m_aEventSinkHelpers.Count;
					int index = 0;
					for (
					; (index < size); 
					index = (index + 1))
					{
						_INBRemoteHostEvents_SinkHelper ev = (_INBRemoteHostEvents_SinkHelper)m_aEventSinkHelpers[index];
						if ((
								(ev.m_ShowDialogDelegate != null) 
								&& ev.m_ShowDialogDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(ev.m_dwCookie);
							if ((
									0 
									< m_aEventSinkHelpers.Count))
							{
								break;
							}
							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
							break;
						}
					}
				}
			}
		}
		private void  Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp = null;
			System.Guid g = default(System.Guid);
			// These bytes are the identifier of the remote-host event interface. They must match
			// the engine's source interface, or FindConnectionPoint cannot return a connection
			// point.
			g = new System.Guid(new byte[] {46, 
					81, 
					57, 
					180, 
					96, 
					169, 
					5, 
					67, 
					184, 
					220, 
					168, 
					146, 
					222, 
					156, 
					220, 
					8});
			((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref g, out tmp);
			m_ConnectionPoint = tmp;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		public  _INBRemoteHostEvents_EventProvider(object container)
		{
			m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container)), false);
		}
		public void Dispose()
		{
			typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null); 
			System.GC.SuppressFinalize(this); 
		}
	}
	/// <summary>
	/// AssemblyInfo
	/// </summary>
	public static class Assembly
	{
		/// <summary>
		/// These are const, so their values are compiled into every assembly that reads them.
		/// Changing one means rebuilding those callers as well.
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public const string VERSION = "12.0.1.0";
		[MarshalAs(UnmanagedType.LPStr)]
		public const string COMPANY_NAME = "Ellemex AG";
		[MarshalAs(UnmanagedType.LPStr)]
		public const string LEGAL_COPYRIGHT = "Copyright (c) 2003-2012 Ellemex AG and its licensors";
		[MarshalAs(UnmanagedType.LPStr)]
		public const string DESCRIPTION = "Create backups of selected files/folders/partitions/complete hard disk to hard disk, network drive, CD/DVD or FTP.";
		[MarshalAs(UnmanagedType.LPStr)]
		public const string TITLE = "Ellemex BackItUp";
		[MarshalAs(UnmanagedType.LPStr)]
		public const string PRODUCT_NAME = "Ellemex BackItUp";
	}
	/// <summary>
	/// Format Type enum values
	/// </summary>
	public enum BACKUP_FORMAT
	{
		/// <summary>
		/// These numbers cross the COM boundary as plain integers and must match the engine's
		/// values. Do not renumber or reorder them.
		/// </summary>
		eZipSingle = 0,
		eZipCompound = 1,
		eMTF = 2,
	}
	/// <summary>
	/// BackupFilters Class
	/// </summary>
	[System.Runtime.InteropServices.Guid("D64D8F3F-84BE-4C0D-98EB-7CE3DD5F8980")]
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class BackupFiltersClass : IBackupFilters, BackupFilters
	{
		/// <summary>GetProperty</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1)]
		public virtual extern object GetProperty([In] NB_BACKUPFILTERS_PROPERTY_TYPE eType);

		/// <summary>SetProperty</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(2)]
		public virtual extern void SetProperty([In] NB_BACKUPFILTERS_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);

		/// <summary>GetCollection</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		[DispId(3)]
		public virtual extern object GetCollection([In] NB_BACKUPFILTERS_COLLECTION_TYPE eType);

		/// <summary>SetCollection</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(5)]
		public virtual extern void SetCollection([In] NB_BACKUPFILTERS_COLLECTION_TYPE eType, [In, MarshalAs(UnmanagedType.IUnknown)] object pCollection);
	}
	/// <summary>
	/// Define Compression Levels
	/// </summary>
	public enum COMPRESSION_LEVEL
	{
		/// <summary>
		/// Copying files and no compression sit below LOW, which is 0. Code comparing levels
		/// numerically has to allow for these negative values.
		/// </summary>
		COMPRESSION_COPY_FILES = -2,
		COMPRESSION_LEVEL_NONE = -1,
		COMPRESSION_LEVEL_LOW = 0,
		COMPRESSION_LEVEL_NORMAL = 1,
		/// <summary>
		/// The value 2 has no name, so (COMPRESSION_LEVEL)2 is accepted but prints as "2". HIGH is
		/// 3, not 2.
		/// </summary>
		COMPRESSION_LEVEL_HIGH = 3,
	}
	/// <summary>
	/// Available crypt algorithms
	/// </summary>
	public enum CRYPT_ALGO_TYPE
	{
		/// <summary>
		/// These values are stored and passed as integers, so their numbers must stay as the engine
		/// defines them.
		/// </summary>
		CRYPT_ALGO_NONE = 0,
		CRYPT_ALGO_OLDZIP = 1,
		CRYPT_ALGO_WINDOWS = 2,
		CRYPT_ALGO_AES = 3,
		CRYPT_ALGO_MD5 = 4,
	}
	/// <summary>
	/// Restore File Options
	/// </summary>
	public enum ConflictResolveOptions
	{
		/// <summary>
		/// The engine interprets these numbers directly, so new options must take unused values and
		/// existing ones must keep theirs.
		/// </summary>
		RO_DONOT_REPLACE = 0,
		RO_REPLACE_OLDER_FILES = 1,
		RO_ALWAYS_REPLACE = 2,
		RO_DELETE_TARGET_FOLDERS = 3,
		RO_ASK_FOR_EACH_FILE = 4,
		RO_RENAME_RESTORED_FILE = 5,
		RO_REPLACE_SOURCE_FILE = 6,
		RO_REPLACE_TARGET_FILE = 7,
	}
	/// <summary>
	/// Define drive result type
	/// </summary>
	public enum DRIVE_RESULT
	{
		/// <summary>
		/// Members are listed from high to low, and sign alone does not separate outcomes. For
		/// example, DRIVE_VOLUME_VERIFY_ERROR is positive (8).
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
		/// DRIVE_NULL has the same value as DRIVE_ERROR (-1), so the two compare equal and cannot
		/// both be case labels in one switch. ToString on -1 may return either name.
		/// </summary>
		DRIVE_NULL = -1,
	}
	/// <summary>
	/// DriveBackupItem Class
	/// </summary>
	[System.Runtime.InteropServices.Guid("B3A0BDEC-ED32-4237-ACD4-5F84F997ED75")]
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class DriveBackupItemClass : IDriveBackupItem, DriveBackupItem
	{
		/// <summary>GetProperty</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1)]
		public virtual extern object GetProperty([In] NB_DRIVEBACKUPITEM_PROPERTY_TYPE eType);

		/// <summary>SetProperty</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(2)]
		public virtual extern void SetProperty([In] NB_DRIVEBACKUPITEM_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);

		/// <summary>GetCollection</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		[DispId(3)]
		public virtual extern object GetCollection([In] NB_DRIVEBACKUPITEM_COLLECTION_TYPE eType);
	}
	/// <summary>
	/// Define E-mail authenication type
	/// </summary>
	public enum EMAIL_AUTH_TYPE
	{
		AUTH_NONE = 0,
		AUTH_CRAM_MD5 = 1,
		AUTH_LOGIN = 2,
		AUTH_PLAIN = 3,
		AUTH_NTLM = 4,
	}
	/// <summary>
	/// Define Filter types
	/// </summary>
	public enum FILTER_TYPE
	{
		/// <summary>
		/// eFilterNone (5) and eFilterAll (6) fall in the middle of the range. Their values come
		/// from the engine, not from any ordering by meaning.
		/// </summary>
		eFilterFile = 0,
		eFilterDate = 1,
		eFilterSize = 2,
		eFilterAttr = 3,
		eFilterWildcard = 4,
		eFilterNone = 5,
		eFilterAll = 6,
		eFilterPath = 7,
		eFilterCompression = 8,
	}
	/// <summary>
	/// FtpProxyServer type values
	/// </summary>
	public enum FTP_PROXY_SERVER_TYPE
	{
		eProxyFtpNone = 0,
		eProxyFtpSiteUser = 1,
		eProxyFtpUserAfterLogon = 2,
		eProxyFtpOpen = 3,
		eProxyFtpTransparent = 4,
		eProxyFtpUser1 = 5,
		eProxyFtpUser2 = 6,
		eProxyFtpUser3 = 7,
		eProxyFtpUser4 = 8,
	}
	/// <summary>
	/// Reasons for failed file
	/// </summary>
	public enum Failed_Reasons
	{
		SOURCE_NOT_EXIST = 0,
		NO_ENOUGH_SPACE = 1,
	}
	/// <summary>
	/// FIleBackupItem Class
	/// </summary>
	[System.Runtime.InteropServices.Guid("8F411B64-BB17-4C2E-A591-8DD22BB456D5")]
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class FileBackupItemClass : IFileBackupItem, FileBackupItem
	{
		/// <summary>GetProperty</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1)]
		public virtual extern object GetProperty([In] NB_FILEBACKUPITEM_PROPERTY_TYPE eType);

		/// <summary>SetProperty</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(2)]
		public virtual extern void SetProperty([In] NB_FILEBACKUPITEM_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);

		/// <summary>GetCollection</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		[DispId(3)]
		public virtual extern object GetCollection([In] NB_FILEBACKUPITEM_COLLECTION_TYPE eType);
	}
	/// <summary>
	/// Compare options
	/// </summary>
	public enum File_Compare_Option
	{
		/// <summary>
		/// The engine receives these numbers as the file-compare mode, so each member must keep its
		/// value.
		/// </summary>
		eModifiedDateTime = 0,
		eCRC = 1,
		eNTFSChangeJournal = 2,
	}
	/// <summary>
	/// HistoryList Class
	/// </summary>
	[System.Runtime.InteropServices.Guid("89CE6B2D-9D20-444A-9808-F2ECA7445092")]
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.ComSourceInterfaces("RenviDor._IHistoryListEvents\0\0")]
	[System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class HistoryListClass : IHistoryList, HistoryList, _IHistoryListEvents_Event
	{
		/// <summary>ReleaseCollection</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1)]
		public virtual extern bool ReleaseCollection([In] NBHistoryListType eListType);

		/// <summary>Delete</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(2)]
		public virtual extern bool Delete([In, MarshalAs(UnmanagedType.Interface)] ZenraRio pEngineInterface, [In, MarshalAs(UnmanagedType.Interface)] JobData pData, [In] NBDeleteType eDeleteType);

		/// <summary>ImportOldMetaData</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(3)]
		public virtual extern bool ImportOldMetaData([In, MarshalAs(UnmanagedType.Interface)] ZenraRio pEngineInterface);

		/// <summary>ImportBackUps</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(4)]
		public virtual extern NB_ERROR_CODE ImportBackUps([In, MarshalAs(UnmanagedType.Interface)] ZenraRio pEngineInterface, [In] NBHistoryListType eListType, [In, MarshalAs(UnmanagedType.Struct)] object vCreateThread);

		/// <summary>GetCollection</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		[DispId(5)]
		public virtual extern object GetCollection([In] NBHistoryListType eListType);
	}

}

#pragma warning restore 1591
