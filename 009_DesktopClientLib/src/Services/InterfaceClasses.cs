/*
 * Declares read-only COM-visible views of an Android SD card and of files, plus a cursor over file
 * objects.
 */
using System;
using System.Runtime.InteropServices;

namespace DesktopClientLib.Services
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAndroidSDCard
    {
        String MountPoint { get; }
        String State { get; }
        ulong AvailableSpace { get; }
        ulong FreeSpace { get; }
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileObject
    {
        Boolean IsDirectory { get; }
        String Name { get; }
        String Path { get; }
        Int64 Size { get; }
        Int64 CreatedTime { get; }
        Int64 ModifiedTime { get; }
    }

    /// <summary>
    /// No count or index is exposed, so a client reads the list only through MoveNext and
    /// CurrentFileObject.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileObjectList
    {
        IFileObject CurrentFileObject { get; }
        Boolean MoveNext();
    }
}
