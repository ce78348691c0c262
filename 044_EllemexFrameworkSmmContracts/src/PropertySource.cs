using System;
using System.Runtime.InteropServices;


namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// COM-visible; ExtractedFromFile is value 0, the default for an unset field.
    /// </summary>
    [ComVisible(true)]
    [Guid("ACC27589-3499-4A1A-9EB4-6D6C735E8205")]
    public enum PropertySource
    {
        /// <summary>
        /// Properties that have been extracted from the multimedia file
        /// </summary>
        ExtractedFromFile,

        /// <summary>
        /// Properties that have nothing to do with the contents of the multimedia file.
        /// Examples include cover-flow art, playback-information etc.
        /// </summary>
        Independent,

        /// <summary>
        /// Unknown source, i.e. properties for which the metadata system is unable to
        /// determine whether they are extracted from the multimedia file
        /// </summary>
        Unknown,

        /// <summary>
        /// No source recorded for the property.
        /// </summary>
        None
    }
}
