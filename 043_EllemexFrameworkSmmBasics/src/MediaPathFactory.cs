/*
 * COM-visible factory behind IMediaPathFactory. Each method hands its arguments to a MediaPath
 * constructor or to CreateFromWindowsPath, so argument checks and MediaPathException all come from
 * MediaPath.
 */
using System;
using System.Runtime.InteropServices;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Provides factory methods for MediaPath objects
    /// </summary>
    [ComVisible(true)]
    [Guid("9B9EC9CA-BAC0-4986-8DC6-CD620436BA2E")]
    public class MediaPathFactory : IMediaPathFactory
    {
        public IMediaPath CreateFromVolumeDescriptorAndPath(IVolumeDescriptor volumeDescriptor, string pathOnVolume, bool isDirectory)
        {
            return new MediaPath(volumeDescriptor, pathOnVolume, isDirectory);
        }

        /// <summary>
        /// Creates MediaPath from a absolute unified path
        /// </summary>
        public IMediaPath CreateFromFullPath(string path, bool isDirectory)
        {
            // The path must be an absolute Windows path; it is turned into a Uri and its volume
            // resolved, or MediaPathException is thrown.
            IMediaPath mediaPath = new MediaPath(path, isDirectory);
            return mediaPath;
        }

        public IMediaPath CreateFromWindowsPath(IVolumeDescriptor volume, string pathOnVolume, bool isDirectory)
        {
            // Unlike CreateFromVolumeDescriptorAndPath, this converts backslashes and escapes
            // characters such as spaces before the path is checked.
            return MediaPath.CreateFromWindowsPath(volume, pathOnVolume, isDirectory);
        }

        public IMediaPath CreateFromUri(Uri uri, bool isDirectory)
        {
            return new MediaPath(uri, isDirectory);
        }
    }
}
