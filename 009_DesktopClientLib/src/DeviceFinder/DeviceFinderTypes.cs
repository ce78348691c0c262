/*
 * Declares the COM-visible contracts of device discovery. A finder is started with a port, a type
 * value, an adb path and a listener. Found devices come back through the listener as IDevice
 * objects, and removals and SD-card changes come back as uuid strings.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace DesktopClientLib.DeviceFinder
{
    /// <summary>
    /// Device Type is ComVisible because there's a C++ Debug Assertion Failed (Runtime Library) when being used via a Interop method parameter
    /// </summary>
    [ComVisible(true)]
    public enum DeviceType
    {
        /// <summary>
        /// Each value is a separate bit, so a set of types can be held as their bitwise OR:
        /// wifi_device | usb_device is 0x03.
        /// </summary>
        wifi_device = 0x01,
        usb_device = 0x02,
        bluetooth_device = 0x04,
        neroconnect_device = 0x08
    }

    /// <summary>
    /// InterfaceIsIUnknown exposes these to COM as IUnknown-based interfaces, not IDispatch, so COM
    /// clients bind early through the vtable.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDevice
    {
        DeviceType Type { get; }
        String Uri { get; }
        String Uuid { get; }
        String FriendlyName { get; }
        String Manufacturer { get; }
        String ModelDescription { get; }
        String ModelName { get; }
        String ModelNumber { get; }
        String SerialNumber { get; }
        String IconUrl { get; }
        String Producet { get; }
        String Brand { get; }
        String OSVersion { get; }
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface OnDeviceChangeListener
    {
        void OnDeviceAdded(IDevice device);
        /// <summary>
        /// Identifies the device only by its uuid string, not by the IDevice object that was passed
        /// to OnDeviceAdded.
        /// </summary>
        void OnDeviceRemoved(String deviceUuid);
        void OnSearchCompleted();
        void OnDeviceSDCardChanged(String deviceUuid, Boolean bCardMountedOnPC);
    }

    /// <summary>
    /// Internal and not COM-visible, unlike the public types here.
    /// </summary>
    internal enum DeviceStackType
    {
        upnpStackType,
        bluetoothStackType
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDeviceFinder
    {
        void Start(int iWebDefaultPort, ulong lDeviceTypes, String sExplicitADBPath, OnDeviceChangeListener listener);
        void Stop();
        void SearchDevices(ulong expectedDeviceTypes);
        void Abort();
        String ConnectToDevice(IDevice device);
        void DisconnectFromDevice(IDevice device);
        Boolean SetADBPath(String sAbsoluteADBPath);
    }

    public delegate void MediaWatcherEventHandler(Boolean bAdding);
}
