// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTD3D9SurfaceRendering: runtime control: the reference resolution of surface rendering.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTD3D9SurfaceRendering
    {
        void SetReferenceResolution(tagSIZE resolution);
    }
}
