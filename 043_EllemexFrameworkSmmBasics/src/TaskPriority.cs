namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Defines the priority of even types
    /// </summary>
    /// <remarks>Warnning:This class is obsolute, we will remove it gradually.</remarks>
    public enum TaskPriority
    {
        /// <summary>
        /// Invalid is 0 so an unset priority is never a real one.
        /// </summary>
        Invalid = 0,
        /// <summary>
        /// Values rise from ApplicationIdle upward; inserting a member renumbers everything after
        /// it.
        /// </summary>
        Lowest,
        ApplicationIdle,
        Background,
        Low,
        BelowNormal,
        UserTagParsing,
        FolderTagParsing,
        FaceDetection,
        FaceIdentification,
        ThumbnailExtraction,
        ThumbnailUpgrade,
        BackgroundScanning,
        IndexDrives,
        BackgroundDeleting,
        FolderWatching,
        BlockBelowSmmSynchronize,
        SmmSynchronize,
        Import,
        Custom,
        ForceFaceDetection,
        Render,
        Foreground,

        /// <summary>
        /// Highest is an alias for the last member and must follow it if more are appended.
        /// </summary>
        Highest = Foreground
    }
}
