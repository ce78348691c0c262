// Stand-in for InTheHand.Net.Sockets.BluetoothClient of 32feet.NET 3.x, which NuGet does not serve
// here. There is no Bluetooth stack: discovery finds no device and a connect fails with the
// SocketException a radio-less machine gives, which the callers already handle.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace InTheHand.Net.Sockets
{
    public class BluetoothClient
    {
        public bool Connected
        {
            get { return false; }
        }

        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            return new BluetoothDeviceInfo[0];
        }

        /// <summary>Completes at once on the thread pool; EndConnect then reports the failure.</summary>
        public IAsyncResult BeginConnect(BluetoothAddress remoteAddress, Guid service, AsyncCallback requestCallback, object state)
        {
            Task task = Task.Factory.StartNew(s => { }, state);
            if (requestCallback != null)
            {
                task.ContinueWith(t => requestCallback(t));
            }
            return task;
        }

        public void EndConnect(IAsyncResult asyncResult)
        {
            throw new SocketException((int)SocketError.NetworkDown);
        }

        public NetworkStream GetStream()
        {
            throw new InvalidOperationException("The Bluetooth client is not connected.");
        }

        public void Close()
        {
        }
    }
}
