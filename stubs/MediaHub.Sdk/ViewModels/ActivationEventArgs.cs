// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ActivationEventArgs: the data of IAppStore's serial number (in)activation events.

using System;

namespace Elnolin.Sdk.ViewModels
{
    public class ActivationEventArgs : EventArgs
    {
    }
}
