// Stand-in for the host's indexing manager of the local media library (Elnolin.IndexingManager),
// which the first commit lacks. MediaLibraryUpgrade brings the given contents of the library up to
// date on a background thread, recording each finished content (UpgradeInfoHelp), then raises
// MediaLibraryUpgraded; CancelMediaLibraryUpgrade stops it before the next content.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.IndexingManager
{
    public sealed class MediaLibraryIndexingManager
    {
        private static readonly MediaLibraryIndexingManager instance = new MediaLibraryIndexingManager();
        private volatile bool cancelled;

        private MediaLibraryIndexingManager()
        {
        }

        public static MediaLibraryIndexingManager Instance
        {
            get { return instance; }
        }

        public event EventHandler MediaLibraryUpgraded;

        public void MediaLibraryUpgrade(IEnumerable<UpgradeContent> contents)
        {
            var pending = contents.ToList();
            cancelled = false;
            ThreadPool.QueueUserWorkItem(state =>
            {
                foreach (var content in pending)
                {
                    if (cancelled)
                    {
                        return;
                    }

                    UpgradeInfoHelp.OnContentUpgraded(MediaLibraries.LocalLibrary, content);
                }

                var handler = MediaLibraryUpgraded;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            });
        }

        public void CancelMediaLibraryUpgrade()
        {
            cancelled = true;
        }
    }
}
