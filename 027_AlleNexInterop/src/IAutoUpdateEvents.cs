/*
 * Declares a five-method callback interface through which state changes, progress start, steps and
 * finish, and error codes arrive as uint values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("4240DA9E-A036-4AF5-B58A-516BF2307E06")]
    public interface IAutoUpdateEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStateChanged(
            [In] uint oldstate,
            [In] uint newstate);

        /// <summary>
        /// The first argument shares its name with the ProgressType enum, whose values run from 0
        /// to 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgressInit(
            [In] uint ProgressType,
            [In] uint min,
            [In] uint max,
            [In] uint current);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgressFinish();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgress(
            [In] uint value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnError(
            [In] uint code);
    }
}
