// Stands in for the native burn engine's interop (BurnAPILib): the copy compilation's own member.
namespace BurnAPILib
{
    public interface ICopyCompilation
    {
        void SetSourceDrive(IOpticalDevice SourceDrive);
    }
}
