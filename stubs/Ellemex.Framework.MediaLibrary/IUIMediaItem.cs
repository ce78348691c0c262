// Stand-in for the suite's media library, absent from the first commit: IUIMediaItem, a media item
// as the views show it; only what its callers read (its URI and picture size).
using System;

namespace Ellemex.MediaLibrary
{
    public interface IUIMediaItem
    {
        Uri Uri { get; }

        int Width { get; }

        int Height { get; }
    }
}
