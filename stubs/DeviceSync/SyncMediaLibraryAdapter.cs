// Stand-in for the suite's device sync engine (DeviceSync), which the first commit lacks.
// SyncMediaLibraryAdapter: the sync engine's link to the device media library; the plug-in
// disposes it when the application shuts down.

using System;

namespace DeviceSync
{
    public sealed class SyncMediaLibraryAdapter : IDisposable
    {
        private static readonly SyncMediaLibraryAdapter instance = new SyncMediaLibraryAdapter();

        private SyncMediaLibraryAdapter()
        {
        }

        public static SyncMediaLibraryAdapter Instance
        {
            get { return instance; }
        }

        public void Dispose()
        {
        }
    }
}
