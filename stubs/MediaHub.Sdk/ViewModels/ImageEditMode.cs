// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ImageEditMode: how the host's image editor opens the items given to it (Normal: for viewing;
// ShowModificationDialog: straight into editing).

namespace Elnolin.Sdk.ViewModels
{
    public enum ImageEditMode
    {
        Normal,
        ShowModificationDialog
    }
}
