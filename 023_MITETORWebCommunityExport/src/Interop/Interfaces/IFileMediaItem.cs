/*
 * A COM-visible, IUnknown-based description of one media file passed across the interop boundary:
 * its name, text, thumbnail stream and duration. Only NeedsTranscoding can be written back.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace MITETOR.WebCommunity.Export.Interop.Interfaces
{
    [Guid("e619933c-fb2b-4908-acea-7643e928ec08")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileMediaItem
    {
        string FileName { get; }

        string Title { get; }

        string Description { get; }

        IStream Thumbnail { get; }

        long Duration { get; }

        bool NeedsTranscoding { get; set; }
    }
}
