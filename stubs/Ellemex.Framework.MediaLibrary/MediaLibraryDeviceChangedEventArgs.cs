// Stand-in for the suite's media library, absent from the first commit: the drive that was
// connected to or disconnected from the library.
using System;

namespace Ellemex.Framework.MediaLibrary
{
    public class MediaLibraryDeviceChangedEventArgs : EventArgs
    {
        public Drive Drive { get; set; }
    }
}
