using System;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The player moved to another title (a DVD's title set changed), or whether it can skip changed.
    /// </summary>
    public class PlaybackSkipToTitleEventArgs : EventArgs
    {
        public PlaybackSkipToResultType ResultType { get; private set; }

        /// <summary>
        /// The unique id of the title now played; "ID-Reset" when a new title set started.
        /// </summary>
        public string NewTitleId { get; private set; }
    }
}
