/*
 * Maps the COM class for a single update: new UpdateClass() creates the native object from the
 * Guid below, and each extern method forwards to its IUpdate implementation. ClassInterface None
 * means no extra class interface is generated, so callers work through IUpdate.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComImport]
    [Guid("4D6722E4-9473-4740-9079-3CF83F134C4E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class UpdateClass : IUpdate, Update
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetType(out uint type);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetId(out Guid id);

        /// <summary>
        /// Parameter kinds must match IUpdate.GetUpdateInfo exactly: appid is out, and the other
        /// seven are ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetUpdateInfo(
            out uint appid, [In][Out]ref Guid productcode, [In][Out]ref Guid upgradecode, 
            [In][Out]ref uint versionupper, [In][Out]ref uint versionlower, 
            [In][Out]ref uint flags, [In][Out]ref uint size, [In][Out]ref uint selected);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Select(
            [In] uint enable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void IsSelected(out uint selected);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetName(
            [MarshalAs(UnmanagedType.BStr)] out string name);
    }
}
