// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTPlayback: runtime control: play, pause, stop and their states.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTPlayback
    {
        bool CanPlay();
        bool CanPause();
        bool CanStop();
        bool IsPlaying();
        bool IsPaused();
        bool IsStopped();
        void Play();
        void Pause();
        void Stop();
    }
}
