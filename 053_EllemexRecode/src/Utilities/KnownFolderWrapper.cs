using System;
using System.Runtime.InteropServices;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// The user's known folders (music and video libraries).
    /// </summary>
    public static class KnownFolderWrapper
    {
        /// <summary>
        /// The path of the known folder; false when the system has none.
        /// </summary>
        public static bool GetKnownFolder(NativeMethods.KnownFolder folder, out string path)
        {
            path = null;
            var id = folder == NativeMethods.KnownFolder.Music
                ? new Guid("4BD8D571-6D19-48D3-BE97-422220080E43")
                : new Guid("18989B1D-99B5-455B-841C-AB7C74E4DDFC");
            try
            {
                IntPtr buffer;
                NativeMethods.SHGetKnownFolderPath(id, 0, IntPtr.Zero, out buffer);
                path = Marshal.PtrToStringUni(buffer);
                Marshal.FreeCoTaskMem(buffer);
                return !string.IsNullOrEmpty(path);
            }
            catch (COMException)
            {
                return false;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
        }
    }
}
