// Stand-in for the host application's device operations (Elnolin.DeviceOperations), which the first commit lacks.
// DeviceTask: a running operation on a device (copy, upload, move, sync): the kind of device it
// works on, what it does, and how to cancel it.

using Ellemex.DeviceManagerLibrary;
using Elnolin.Sdk.Enums;

namespace Elnolin.DeviceOperations
{
    public abstract class DeviceTask
    {
        public abstract DeviceType DeviceItemType { get; }

        public abstract OperationType OperationType { get; }

        public abstract void Cancel();
    }
}
