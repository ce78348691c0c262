namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// Scan type
    /// </summary>
	public enum VideoScanType
	{
        /// <summary>
        /// Unknown
        /// </summary>
		Unknown,

        /// <summary>
        /// Progressive 
        /// </summary>
		Progressive,

        /// <summary>
        /// Interlaced
        /// </summary>
		Interlaced
	}
}
