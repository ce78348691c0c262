using System;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    ///Info of playback status event
    /// </summary>
    public class PlaybackStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set when the playback view is being left.
        /// </summary>
        public bool IsPlaybackViewExit { get; set; }
        
        public bool IsResumePlayback { get; set; }
        
        public string DiscPath { get; set; }
    }
}
