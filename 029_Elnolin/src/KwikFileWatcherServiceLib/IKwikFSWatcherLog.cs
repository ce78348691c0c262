using System.Runtime.InteropServices;

namespace KwikFileWatcherServiceLib
{
	// Callback through which the service reports its log lines; nothing here implements it.
	[ComImport, Guid("5D3A1B7E-2C44-4F0B-9E61-8A7C0F2D94B3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IKwikFSWatcherLog
	{
	}
}
