// Stand-in for InTheHand.Net.BluetoothAddress of 32feet.NET 3.x (InTheHand.Net.Personal), which
// NuGet does not serve here. Parses and prints the 48-bit address; only the members DesktopClientLib calls.
using System;
using System.Globalization;

namespace InTheHand.Net
{
    public sealed class BluetoothAddress
    {
        private readonly long address;

        private BluetoothAddress(long address)
        {
            this.address = address;
        }

        /// <summary>Accepts 12 hex digits, optionally separated by ':' or '-'.</summary>
        public static BluetoothAddress Parse(string bluetoothString)
        {
            if (bluetoothString == null)
            {
                throw new ArgumentNullException("bluetoothString");
            }
            string hex = bluetoothString.Trim().Replace(":", "").Replace("-", "");
            long value;
            if (hex.Length != 12 || !long.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
            {
                throw new FormatException("bluetoothString is not a valid Bluetooth address.");
            }
            return new BluetoothAddress(value);
        }

        public override string ToString()
        {
            return address.ToString("X12", CultureInfo.InvariantCulture);
        }
    }
}
