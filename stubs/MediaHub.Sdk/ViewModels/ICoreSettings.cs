// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ICoreSettings: the host's own user settings, exported by the host; PropertyChanged reports each
// change (e.g. "HideOfflineFiles").

using System.ComponentModel;

namespace Elnolin.Sdk.ViewModels
{
    public interface ICoreSettings : INotifyPropertyChanged
    {
        bool ShowStartPage { get; set; }

        bool HideOfflineFiles { get; set; }

        bool IsPhotoVideoMarkedAvailable { get; set; }
    }
}
