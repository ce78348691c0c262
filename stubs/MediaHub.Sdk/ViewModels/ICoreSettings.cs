// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ICoreSettings: the host's own user settings, exported by the host.

namespace Elnolin.Sdk.ViewModels
{
    public interface ICoreSettings
    {
        bool ShowStartPage { get; set; }
    }
}
