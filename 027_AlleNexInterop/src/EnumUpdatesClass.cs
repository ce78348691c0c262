/*
 * Managed proxy for a native update enumerator whose extern methods forward to the COM object;
 * unlike AutoUpdateClass, it carries no creatable flag.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace AlleNex.Interop
{
	[ComImport]
	[Guid("CD02F19F-FC94-4B38-9963-E0586F540D61")]
	[ClassInterface(ClassInterfaceType.None)]
	public class EnumUpdatesClass : IEnumUpdates, EnumUpdates
	{
		/// <summary>
		/// rgelt is a single Update reference rather than an array, and pceltFetched reports how
		/// many items were returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void Next([In] uint celt, [MarshalAs(UnmanagedType.Interface)] out Update rgelt, out uint pceltFetched);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void Skip([In] uint celt);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void Reset();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void Clone([MarshalAs(UnmanagedType.Interface)] ref EnumUpdates ppenum);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetSystemComponents([MarshalAs(UnmanagedType.BStr)] out string groupname, out uint size);
	}
}
