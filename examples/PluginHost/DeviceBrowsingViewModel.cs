// Example host: its device browsing (the IDeviceBrowsingViewModel that the plug-ins follow): the
// devices that the device manager (010) reports connected, whose monitor it starts; the device
// chosen in the window is the current one, and CurrentDeviceItemChanged tells of each change.

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Ellemex.DeviceManagerLibrary;

namespace PluginHost
{
    [Export(typeof(IDeviceBrowsingViewModel))]
    public class DeviceBrowsingViewModel : IDeviceBrowsingViewModel, INotifyPropertyChanged
    {
        private readonly ObservableCollection<DeviceItemViewModel> devices = new ObservableCollection<DeviceItemViewModel>();
        private IDeviceItemViewModel current;

        public DeviceBrowsingViewModel()
        {
            DeviceManager.Instance.DeviceChanged += (sender, e) => Application.Current.Dispatcher.BeginInvoke(new Action(Refresh));
            DeviceManager.Instance.ExecuteMonitor();
            Refresh();
        }

        public event EventHandler CurrentDeviceItemChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<DeviceItemViewModel> Devices
        {
            get { return devices; }
        }

        public IDeviceItemViewModel CurrentDeviceItemViewModel
        {
            get { return current; }
            set
            {
                if (current == value)
                {
                    return;
                }

                current = value;
                var propertyChanged = PropertyChanged;
                if (propertyChanged != null)
                {
                    propertyChanged(this, new PropertyChangedEventArgs("CurrentDeviceItemViewModel"));
                }

                var changed = CurrentDeviceItemChanged;
                if (changed != null)
                {
                    changed(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Lists the connected devices again; a current device that left is no longer current.
        /// </summary>
        private void Refresh()
        {
            var connected = DeviceManager.Instance.ConnectedDevices.ToList();
            foreach (var gone in devices.Where(item => !connected.Contains(item.Device)).ToList())
            {
                devices.Remove(gone);
            }

            foreach (var added in connected.Where(device => devices.All(item => item.Device != device)))
            {
                devices.Add(new DeviceItemViewModel(added));
            }

            if (current != null && !devices.Contains(current))
            {
                CurrentDeviceItemViewModel = null;
            }
        }
    }
}
