namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// The AutoPlay event a list of players is for.
    /// </summary>
    public enum AutoPlayType
    {
        /// <summary>
        /// A folder (or drive) with video files arrived.
        /// </summary>
        Folder
    }
}
