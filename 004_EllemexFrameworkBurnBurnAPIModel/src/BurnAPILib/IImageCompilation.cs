// Stands in for the native burn engine's interop (BurnAPILib): the image compilation's own members.
namespace BurnAPILib
{
    public interface IImageCompilation
    {
        void SetImageFilename(string ImageFileName);
        void GetCDTextDiscInformation(out string Artist, out string Title);
        void GetCDTextTrackInformation(uint TrackIndex, out string Artist, out string Title);
        BurnAPIMediaType[] GetMediaType();
    }
}
