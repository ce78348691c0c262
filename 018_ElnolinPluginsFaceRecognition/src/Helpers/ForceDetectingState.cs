namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    /// <summary>
    /// Progress of a forced detection of one photo.
    /// </summary>
    public enum ForceDetectingState
    {
        Started,
        Success,
        Failed
    }
}
