/*
 * Declares the exceptions of the ADB layer. Each subclass only narrows the type of ADBException
 * and carries a message, so catching ADBException catches every one of them.
 */
using System;

namespace DesktopClientLib.ADB
{
    public class ADBException : System.Exception
    {
        public ADBException(String message)
            : base(message)
        {

        }
    }

    /// <summary>
    /// Thrown by the ADBDevice constructor for a null, empty or blank serial number.
    /// ADBTool.GetDevice rethrows it as a plain ADBException, and GetADBDevices drops it.
    /// </summary>
    public class InvalidSerialNumber : ADBException
    {
        public InvalidSerialNumber(String message) : base(message) { }
    }

    public class CannotBindSocket : ADBException
    {
        public CannotBindSocket(String message) : base(message) { }
    }

    public class UnknownDeviceError : ADBException
    {
        public UnknownDeviceError(String message) : base(message) { }
    }

    public class UninstallApplicationFailed : ADBException
    {
        public UninstallApplicationFailed(String message) : base(message) { }
    }

    public class InstallApplicationFailed : ADBException
    {
        public InstallApplicationFailed(String message) : base(message) { }
    }

    public class UnableToConnect : ADBException
    {
        public UnableToConnect(String message) : base(message) { }
    }

    public class UnableToDisconnect : ADBException
    {
        public UnableToDisconnect(String message) : base(message) { }
    }

}
