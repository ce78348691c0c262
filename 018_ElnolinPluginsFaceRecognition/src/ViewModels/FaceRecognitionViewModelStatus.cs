/*
 * Declares enums for combinable thumbnail update bits, unnamed face states and query update modes.
 */
using System;
using System.Windows;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    [Flags]
    enum ThumbnailFlags
    {
        /// <summary>
        /// Being zero, Dirty means no update bits are set.
        /// </summary>
        Dirty = 0,
        UpdateSmall = (1 << 0),
        UpdateNormal = (1 << 1),
    }

    public enum UnnamedFaceState
    {
        Undefined = -1,
        Confirmed = 0,
        Suggested = 1,
    }

    public enum UpdateQueryMode
    {
        Default = 0,
        Force = 1,
    }
}
