using System;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// Tells the job the name a task wrote its output under when the planned name was taken.
    /// </summary>
    public class RenameTargetArgs : EventArgs
    {
        /// <summary>
        /// The name used instead of the planned one; null when the planned name was used.
        /// </summary>
        public string RenamedTo { get; set; }
    }
}
