namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// What the face browsing view shows: nothing yet, the main browsing (entered from the
    /// sidebar), the stacks of persons, a person's faces or photos, a group's photos, the empty
    /// description page or the licence page.
    /// </summary>
    public enum FaceItemViewMode
    {
        Undefined,
        FaceMainBrowsing,
        FaceStack,
        FaceThumbnail,
        FacePhotos,
        FacesGroupPhoto,
        Description,
        FaceLicenseMessage
    }
}
