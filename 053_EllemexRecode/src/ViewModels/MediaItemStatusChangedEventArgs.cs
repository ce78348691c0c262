using System;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    ///Info of MediaItemBaseVM status event
    /// </summary>
    public class MediaItemStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Whether can resume
        /// </summary>
        public bool CanResume { get; set; }

        /// <summary>
        /// The triggered MediaItemBaseVM
        /// </summary>
        public object ContextData { get; set; }
    }
}
