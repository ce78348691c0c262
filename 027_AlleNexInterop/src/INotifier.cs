/*
 * Declares a one-method COM interface, Notify, which passes a uint resource id into the object and
 * gets no result back.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("22119BCF-6B71-48F3-94BB-2537EA728DF9")]
    public interface INotifier
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Notify(
            [In] uint resid);
    }
}
