// The Windows UPnP device finder coclass (UPNPLib.UPnPDeviceFinder, CLSID E2085F28-FEB7-404A-B8E7-E659BDEAAA02, in
// upnp.dll), declared as the type library import declares a coclass, beside the hand-declared interfaces it
// implements. Creating it creates the system's device finder; where that class cannot be created (no upnp.dll, no
// COM), the creation throws and DeviceFinder.Start goes on without UPnP.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UPNPLib
{
	[ComImport, Guid("E2085F28-FEB7-404A-B8E7-E659BDEAAA02"), ClassInterface(ClassInterfaceType.None)]
	public class UPnPDeviceFinder : IUPnPDeviceFinder
	{
		[DispId(1610744812)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int CreateAsyncFind(
			[In] [MarshalAs(UnmanagedType.BStr)] string bstrTypeURI,
			[In] uint dwFlags,
			[In] [MarshalAs(UnmanagedType.IUnknown)] object punkDeviceFinderCallback);

		[DispId(1610744813)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void StartAsyncFind([In] int lFindData);

		[DispId(1610744814)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void CancelAsyncFind([In] int lFindData);
	}
}
