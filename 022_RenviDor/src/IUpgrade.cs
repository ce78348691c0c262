/*
 * Upgrade and expiry checks for an application identified by an int appID, plus splash-screen
 * calls; the splash is shown and hidden by two separate calls, with no state kept on this side.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("25147A5E-9366-4766-AD8F-CC07998E23F6")]
    public interface IUpgrade
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void ShowUpgrade();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        bool HasExpired([In] int appID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void ShowExpiredAdvertiseDialog([In] int appID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void ShowSplashScreen();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void HideSplashScreen();
    }
}
