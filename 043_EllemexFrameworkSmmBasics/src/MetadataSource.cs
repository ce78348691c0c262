namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Describes the origin of a metadata value.
    /// </summary>
    /// <remarks>
    /// This enum is basically attached to the old version of metadata dictionary.
    /// </remarks>
    public enum MetadataSource
    {
        /// <summary>
        /// Values are set explicitly so stored numbers stay stable.
        /// </summary>
        General = 0,
        Stream = 1,
    }
}
