using System;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The media player finished setting up the playback of a source.
    /// </summary>
    public class MediaPlayerSetupEventArgs : EventArgs
    {
    }
}
