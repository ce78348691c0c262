// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IAppStore: the application's store, exported by the App Store plug-in (001 AppStoreViewModel).

using System;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk
{
    public interface IAppStore
    {
        event EventHandler<ActivationEventArgs> SerialNumberActivated;

        event EventHandler<ActivationEventArgs> SerialNumberInactivated;
    }
}
