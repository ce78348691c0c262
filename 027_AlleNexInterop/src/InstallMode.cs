namespace AlleNex.Interop
{
    /// <summary>
    /// Install mode
    /// </summary>
    public enum InstallMode
    {
        /// <summary>
        /// Only show notifications and wait for user
        /// </summary>
        INSTALLMODE_MANUAL,
        /// <summary>
        /// Download new available updates
        /// </summary>
        INSTALLMODE_DOWNLOAD,
        /// <summary>
        /// Download and install new available updates
        /// </summary>
        INSTALLMODE_AUTO
    };
}
