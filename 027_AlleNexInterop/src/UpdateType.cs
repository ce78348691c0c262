namespace AlleNex.Interop
{
    /// <summary>
    /// Update type
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// Available updates list
        /// </summary>
        UPDATETYPE_AVAILABLE = 1,
        /// <summary>
        /// Downloaded updates list
        /// </summary>
        UPDATETYPE_DOWNLOADED,
        /// <summary>
        /// Rejected updates list
        /// </summary>
        UPDATETYPE_REJECTED,
        /// <summary>
        /// Already installed updates list
        /// </summary>
        UPDATETYPE_HISTORY,
        /// <summary>
        /// New, not installed updates list
        /// </summary>
        UPDATETYPE_NEW,
        /// <summary>
        /// Unknown updates list
        /// </summary>
        UPDATETYPE_UNKNOWN,
        /// <summary>
        /// Beta versions list
        /// </summary>
        UPDATETYPE_BETA,
        /// <summary>
        /// Count marker one past BETA, not a real list.
        /// </summary>
        UPDATETYPE_LAST
    }
}
