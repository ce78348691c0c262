/*
 * COM-visible factory contract that builds an IMediaPath from a full path, a Uri, or a volume
 * descriptor plus a path on it, flagged as directory or not.
 */
using System.Runtime.InteropServices;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    [ComVisible(true)]
    [Guid("3DD0483E-1BAD-4908-B2C3-44BD281512F9")]
    public interface IMediaPathFactory
    {
        IMediaPath CreateFromFullPath(string path, bool isDirectory);

        IMediaPath CreateFromUri(System.Uri uri, bool isDirectory);

        IMediaPath CreateFromVolumeDescriptorAndPath(IVolumeDescriptor volumeDescriptor, string pathOnVolume, bool isDirectory);

        IMediaPath CreateFromWindowsPath(IVolumeDescriptor volume, string pathOnVolume, bool isDirectory);
    }
}
