namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    /// <summary>
    /// What a FaceOperations.FaceChanged or PersonChanged event reports.
    /// </summary>
    public enum FaceDataChangedType
    {
        FaceCreated,
        FaceModified,
        FaceConfirmed,
        FaceDeleted,
        FaceReset,
        UnnamedFaceNamed,
        PersonAdded,
        PersonModified,
        PersonRenamed,
        PersonMerged,
        PersonDeleted
    }
}
