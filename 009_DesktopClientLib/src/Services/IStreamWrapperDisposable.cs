/*
 * Exposes a single Dispose call to COM clients through an IUnknown-only interface, with no
 * IDispatch late binding.
 */
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace DesktopClientLib.Services
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStreamWrapperDisposable
    {
        void Dispose();
    }
}
