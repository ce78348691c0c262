using System;
using System.Runtime.InteropServices;


namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// Flags: the values combine bitwise, and None, which is 0, means no option set.
    /// </summary>
    [Flags]
    [ComVisible(true)]
    [Guid("76B31272-62B4-497E-8464-33B065FCF458")]
    public enum ThumbnailExtraction
    {
        None = 0,

        /// <summary>
        /// Allow it to run out of process and therefore more secure and stable.
        /// </summary>
        OutOfProcess = 1,

        /// <summary>
        /// Bit value 2, meant to combine with the other options.
        /// </summary>
        CreateOnly = 2,


        /// <summary>
        /// If the existing Thumbnail is outdated, its age, or doesn't exist, keep it.
        /// </summary>
        DoNotCreate = 4,

        /// <summary>
        /// Extract no matter what the age of the existing Thumbnail is.
        /// </summary>
        IgnoreTimestamp = 8,

        /// <summary>
        /// An existing thumbnail counts as current whatever its age.
        /// </summary>
        Forced = 16
    }
}
