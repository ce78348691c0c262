namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    /// <summary>
    /// Where FaceRecognitionController.Initialize stands with the face scanner.
    /// </summary>
    public enum FaceScannerInitializeState
    {
        Undefined,
        Processing,
        Success,
        Failed
    }
}
