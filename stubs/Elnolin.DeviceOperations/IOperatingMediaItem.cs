// Stand-in for the host application's device operations (Elnolin.DeviceOperations), which the first commit lacks.
// IOperatingMediaItem: a media item a device operation is transferring, with its kind.

using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Elnolin.DeviceOperations
{
    public interface IOperatingMediaItem
    {
        MediaKind MediaKind { get; }
    }
}
