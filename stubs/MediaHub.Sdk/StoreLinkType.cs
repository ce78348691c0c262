// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// StoreLinkType: how IAppStore.NavigateTo opens a store topic: StartPage posts the topic to the
// store's home page; CurrentStartPage opens the topic's own web link; the tags name the store
// page (default, tutorial, registration) the topic is shown with.

namespace Elnolin.Sdk
{
    public enum StoreLinkType
    {
        StartPage,
        CurrentStartPage,
        StoreDefaultTag,
        TutorialTag,
        RegisterDialog,
    }
}
