// Stand-in for InTheHand.Net.Sockets.BluetoothDeviceInfo of 32feet.NET 3.x, which NuGet does not
// serve here. No stack means no device is discovered and no service record can be read.
using System;
using InTheHand.Net.Bluetooth;

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        public BluetoothAddress DeviceAddress { get; private set; }

        public string DeviceName { get; private set; }

        public uint ClassOfDevice { get; private set; }

        public ServiceRecord[] GetServiceRecords(Guid service)
        {
            return new ServiceRecord[0];
        }
    }
}
