/*
 * View modes for face items; Undefined is 0, the default value.
 */
namespace MiniHub.ViewModels
{
    public enum FaceItemViewMode
    {
        Undefined = 0,
        FaceStack,
        FaceThumbnail,
    }
}
