// Stand-in for the suite's media library, absent from the first commit: a save of the library added
// or deleted face rows.
using System;

namespace Ellemex.Framework.MediaLibrary
{
    public class FaceChangedEventArgs : EventArgs
    {
    }
}
