/*
 * Exposes a COM dual interface for an image file, opened from a job file path passed as a BSTR,
 * whose root directory comes back as an INBDirectory.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("88C7CA37-BCA5-4AA4-BAD6-F4D31439B2C6")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface INBImageFile
  {
    /// <summary>
    /// Without PreserveSig, a failing HRESULT is thrown as an exception, and this int is the
    /// method's retval value.
    /// </summary>
    [DispId(1)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    int Initialize([In] [MarshalAs(UnmanagedType.BStr)] string bstrJobFilePath);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void Uninitialize();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(3)]
    INBDirectory GetRoot();
  }
}
