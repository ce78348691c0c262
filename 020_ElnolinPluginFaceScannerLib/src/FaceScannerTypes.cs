namespace Elnolin.Plugin.FaceScannerLib
{
    /// <summary>
    /// Task type.
    /// </summary>
    internal enum TaskType
    {
        /// <summary>
        /// Unknown type.
        /// </summary>
        UnKnown = 0,
        /// <summary>
        /// Face detect task.
        /// </summary>
        DetectFace,
        /// <summary>
        /// Force face detect task.
        /// </summary>
        ForceDetectFace,
        /// <summary>
        /// Face identify task.
        /// </summary>
        IdentifyFace
    }

    /// <summary>
    /// Initialize result type.
    /// </summary>
    public enum InitializeResultType
    {
        /// <summary>
        /// Undefined.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Success.
        /// </summary>
        Success = 1,
        /// <summary>
        /// Failure.
        /// </summary>
        Error = 2
    }
}
