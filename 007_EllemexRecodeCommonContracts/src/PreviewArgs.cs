using System;
using System.Drawing;

namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// Event arguments for importing preview.
    /// </summary>
    public class PreviewArgs : EventArgs
    {
        /// <summary>
        /// Unique id of sender's job.
        /// </summary>
        public string JobId { get; set; }

        /// <summary>
        /// Frame.
        /// </summary>
        public Bitmap Frame { get; set; }
    }
}
