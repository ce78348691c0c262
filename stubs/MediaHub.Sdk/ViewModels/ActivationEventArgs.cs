// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ActivationEventArgs: the data of IAppStore's serial number (in)activation events.

using System;
using Ellemex.License;

namespace Elnolin.Sdk.ViewModels
{
    public class ActivationEventArgs : EventArgs
    {
        public ActivationEventArgs(IAbstractSerialNumber serialNumber)
        {
            SerialNumber = serialNumber;
        }

        /// <summary>
        /// The serial number that was activated or inactivated.
        /// </summary>
        public IAbstractSerialNumber SerialNumber { get; private set; }
    }
}
