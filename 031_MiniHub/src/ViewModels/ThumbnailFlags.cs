/*
 * Bit flags for thumbnail updates; Dirty is 0, meaning no update bit is set.
 */
using System;

namespace MiniHub.ViewModels
{
    [Flags]
    enum ThumbnailFlags
    {
        Dirty = 0,
        UpdateSmall = 1,
        UpdateNormal = 2
    }
}
