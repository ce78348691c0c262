// Stands in for the native burn engine's interop (BurnAPILib): the file system settings of a data compilation.
namespace BurnAPILib
{
    public interface IFSSettings
    {
        string VolumeName { get; set; }
    }
}
