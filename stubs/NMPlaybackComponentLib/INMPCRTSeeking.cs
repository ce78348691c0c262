// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTSeeking: runtime control: duration, position and seeking, in 100 ns units.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTSeeking
    {
        bool CanSeek();
        long GetDuration();
        long GetCurrentPosition();
        void GetSeekRange(out long begin, out long end);
        void Seek(long position);
    }
}
