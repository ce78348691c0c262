// Stand-in for InTheHand.Net.Bluetooth.ServiceRecord of 32feet.NET 3.x, which NuGet does not serve
// here. DesktopClientLib only counts the records a device reports; without a stack there are none.
namespace InTheHand.Net.Bluetooth
{
    public class ServiceRecord
    {
    }
}
