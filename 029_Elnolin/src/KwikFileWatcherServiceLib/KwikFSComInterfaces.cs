using System;
using System.Runtime.InteropServices;

namespace KwikFileWatcherServiceLib
{
	/// <summary>
	/// These are COM imports over IUnknown. Member order fixes the vtable slots, so members must
	/// not be reordered, inserted or removed.
	/// </summary>
	[ComImport, Guid("FC8706D3-14DC-4EC0-AF5F-B7A01D330748"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IKwikFSWatcherFactory
	{
		/// <summary>
		/// appToken is marshalled as a BSTR. logCb may be omitted.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IKwikFSWatcher GetObject([MarshalAs(UnmanagedType.BStr), In] string appToken, [In, Optional, MarshalAs(UnmanagedType.Interface)] IKwikFSWatcherLog logCb);
	}
	
	[ComImport, Guid("3DC8CDC9-96D4-4952-BD0D-5B5CC0EA104D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IKwikFSWatcher
	{
		void AddWatchedFolder([MarshalAs(UnmanagedType.BStr), In] string path);
		int GetWatchedFoldersCount();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetWatchedFolder([In] int i);
		void RemoveWatchedFolder([MarshalAs(UnmanagedType.BStr), In] string path);
		[return: MarshalAs(UnmanagedType.Interface)]
		IKwikFSWatcherChangeIterator QueryNewChanges();
		void Start();
	}
	
	[ComImport, Guid("92E3348C-951F-47B7-9348-7E002C72E719"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IKwikFSWatcherChangeIterator
	{
		[return: MarshalAs(UnmanagedType.Interface)]
		IKwikFSChangeItem Next();
	}
	
	[ComImport, Guid("8838E84D-9586-4F4C-BF17-7BED911DEDDF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IKwikFSChangeItem
	{
		KwikFSChangeType ChangeType
		{
			get;
		}

		string path
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		string OldPath
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
	
	/// <summary>
	/// Values are implicit, 0 to 3 in declaration order. Reordering them changes which native code
	/// each name maps to.
	/// </summary>
	public enum KwikFSChangeType
	{
		FSChangeCreated,
		FSChangeDeleted,
		FSChangeRenamed,
		FSChangeRenamedAssumed
	}
}
