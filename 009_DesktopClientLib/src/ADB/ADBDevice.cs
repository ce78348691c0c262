using System;

namespace DesktopClientLib.ADB
{
    /// <summary>
    /// Handle for one device, known by its serial number. All work is delegated to the ADBTool
    /// passed in.
    /// </summary>
    public class ADBDevice
    {
        #region fields
        private const String ADB_ARGUMENT_INSTALL = "install";
        private const String ADB_ARGUMENT_UNINSTALL = "uninstall";
        private const String ADB_ARGUMENT_CONNECT = "connect";
        private const String ADB_ARGUMENT_DISCONNECT = "disconnect";

        public const String PROTOCOL_TCP = "tcp";
        public const String PROTOCOL_UDP = "udp";

        private String mSerialNumber { get; set; }
        private ADBTool mAdbTool;
        #endregion
        #region Constructor

        public ADBDevice(String serialNumber, ADBTool adbTool)
        {
            if (adbTool == null)
            {
                throw new ADBException("adbTool is null");
            }
            // Null, empty or whitespace-only serials are rejected, so every constructed device has
            // a non-blank serial.
            if (serialNumber == null || serialNumber.Trim().Length == 0)
            {
                mSerialNumber = "";
                throw new InvalidSerialNumber("Serial number is empty");
            }
            mSerialNumber = serialNumber;
            mAdbTool = adbTool;
        }

        #endregion
        #region Methods

        public String GetSerialNumber()
        {
            return mSerialNumber;
        }

        /// <summary>
        /// Forward a port to the ADB device
        /// </summary>
        /// <param name="remotePort"></param>
        /// <param name="protocol"></param>
        /// <exception cref="ADBException"> ADBTool is undefined 
        /// or: The protocol is undefined 
        /// or: Cannot bind to the socket
        /// </exception>
        /// <returns>local port number which was forwarded to a ADB device.</returns>
        public int ForwardPort(int remotePort, String protocol)
        {
            // Returns -1 when the tool is not running, and also when a forwarding through the
            // helper server fails.
            return mAdbTool.ForwardPort(mSerialNumber, remotePort, protocol);
        }

        #endregion

    }
}
