// Stand-in for the suite's media library, absent from the first commit: the notifications of the
// shared media services about library changes made by other processes (the host's indexing
// service). That service is not here, so ExternalMediaLibraryUpdate is never raised.
using System;

namespace Ellemex.MediaLibrary
{
    public sealed class SmmNotificationHandler
    {
        private static readonly SmmNotificationHandler instance = new SmmNotificationHandler();

        private SmmNotificationHandler()
        {
        }

        public static SmmNotificationHandler Instance
        {
            get { return instance; }
        }

        public event EventHandler ExternalMediaLibraryUpdate;
    }
}
