/*
 * Creatable COM collection of VARIANT items whose count and indexes are unsigned 64-bit values. At
 * reads an item, Add inserts one by value, Remove drops one by index and Clear empties the
 * collection, all in native code.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F95C38E4-FBA7-464E-8026-F4A98128FD64")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class NBCollectionClass : INBCollection, NBCollection
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern ulong GetCount();

        /// <summary>
        /// At returns the item as a boxed VARIANT object, so callers cast it to the type they
        /// stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object At([In] ulong uIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Add([In][MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void Remove([In] ulong uIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void Clear();
    }
}
