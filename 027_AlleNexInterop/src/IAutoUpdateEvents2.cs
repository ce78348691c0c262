/*
 * Declares a second callback interface that repeats the five callbacks of IAutoUpdateEvents under
 * names ending in 2, and adds GetClientContext, which hands back two ints through out parameters.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("8A70BD05-5C5B-4CA2-B190-1C267678B4D0")]
    public interface IAutoUpdateEvents2
    {
        /// <summary>
        /// An implementer must assign both out values; the pair matches the argument order of
        /// IAutoUpdate2.SetClientContext.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetClientContext(
            out int nCompatLevel,
            out int nGeneration);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStateChanged2(
            [In] uint oldstate,
            [In] uint newstate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgressInit2(
            [In] uint ProgressType,
            [In] uint min,
            [In] uint max,
            [In] uint current);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgressFinish2();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgress2(
            [In] uint value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnError2(
            [In] uint code);
    }
}
