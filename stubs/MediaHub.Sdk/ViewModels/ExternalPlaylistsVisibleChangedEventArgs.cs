// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExternalPlaylistsVisibleChangedEventArgs: the new (unapplied) value of the "show external
// playlists" option.

using System;

namespace Elnolin.Sdk.ViewModels
{
    public class ExternalPlaylistsVisibleChangedEventArgs : EventArgs
    {
        public ExternalPlaylistsVisibleChangedEventArgs(bool value)
        {
            this.Value = value;
        }

        public bool Value { get; private set; }
    }
}
