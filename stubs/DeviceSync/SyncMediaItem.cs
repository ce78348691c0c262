// Stand-in for the suite's device sync engine (DeviceSync), which the first commit lacks.
// SyncMediaItem: one file of a sync run: a library file of a playlist the device syncs, its media
// kind (what ItemTransferConfirm decides on) and the name it gets on the device.

using System;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Elnolin.DeviceOperations;

namespace DeviceSync
{
    public sealed class SyncMediaItem : IOperatingMediaItem
    {
        public SyncMediaItem(Uri sourceUri, string fileName, MediaKind mediaKind)
        {
            SourceUri = sourceUri;
            FileName = fileName;
            MediaKind = mediaKind;
        }

        public Uri SourceUri { get; private set; }

        public string FileName { get; private set; }

        public MediaKind MediaKind { get; private set; }
    }
}
