// Stands in for the native burn engine's interop (BurnAPILib): the engine's entry point.
namespace BurnAPILib
{
    /// <summary>
    /// The drives the engine can use.
    /// </summary>
    public interface IBurnAPI
    {
        int GetDeviceCount();
        IOpticalDevice GetDevice(int Index);
    }
}
