/*
 * COM import of the shell's IShellFolder interface, used to parse display names into item ID
 * lists, enumerate items, bind to them, and read or set their names and attributes. Methods follow
 * the native vtable order that COM dispatch relies on, so none may be moved or removed. With
 * PreserveSig, each method returns its HRESULT as an int instead of throwing, so callers must
 * check for negative results.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace EvdaZa.ShellLib
{
    [ComImport()]
    [Guid("000214E6-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IShellFolder
    {
        /// <summary>
        /// pchEaten and pdwAttributes are in/out; the item ID list returned in ppidl is allocated
        /// by the shell and is freed by the caller through the shell allocator.
        /// </summary>
        [PreserveSig]
        int ParseDisplayName(
            IntPtr hwnd,
            IntPtr pbc,
            [In, MarshalAs(UnmanagedType.LPWStr)] string pszDisplayName,
            ref uint pchEaten,
            out IntPtr ppidl,
            ref uint pdwAttributes);

        [PreserveSig]
        int EnumObjects(
            IntPtr hwnd,
            int grfFlags,
            out IntPtr ppenumIDList);

        [PreserveSig]
        int BindToObject(
            IntPtr pidl,
            IntPtr pbc,
            [In] Guid riid,
            out IntPtr ppv);

        [PreserveSig]
        int BindToStorage(
            IntPtr pidl,
            IntPtr pbc,
            [In] Guid riid,
            out IntPtr ppv);

        [PreserveSig]
        int CompareIDs(
            [In] int lParam,
            IntPtr pidl1,
            IntPtr pidl2);

        [PreserveSig]
        int CreateViewObject(
            IntPtr hwndOwner,
            [In] Guid riid,
            out IntPtr ppv);

        /// <summary>
        /// rgfInOut carries the requested attributes in and returns those shared by all items;
        /// SizeParamIndex 0 ties the array length to cidl.
        /// </summary>
        [PreserveSig]
        int GetAttributesOf(
            uint cidl,
            [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] apidl,
            ref uint rgfInOut);

        [PreserveSig]
        int GetUIObjectOf(
            IntPtr hwndOwner,
            uint cidl,
            [In] IntPtr[] apidl,
            [In] Guid riid,
            ref uint rgfReserved,
            out IntPtr ppv);

        /// <summary>
        /// The name comes back as a STRRET whose form depends on uFlags.
        /// </summary>
        [PreserveSig]
        int GetDisplayNameOf(
            IntPtr pidl,
            uint uFlags,
            out ShellApi.STRRET pName);

        [PreserveSig]
        int SetNameOf(
            IntPtr hwnd,
            IntPtr pidl,
            [In, MarshalAs(UnmanagedType.LPWStr)] string pszName,
            uint uFlags,
            out IntPtr ppidlOut);
    }
}
