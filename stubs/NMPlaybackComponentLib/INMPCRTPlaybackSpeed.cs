// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTPlaybackSpeed: runtime control: playback speed.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTPlaybackSpeed
    {
        bool CanSetPlaybackSpeed(double speed);
        void SetPlaybackSpeed(double speed);
        double GetCurrentPlaybackSpeed();
        bool CanChangeForwardsSpeed();
        bool CanChangeBackwardsSpeed();
        double GetNearestPossiblePlaybackSpeed(double speed);
        void GetPlaybackSpeedRanges(out double backwardMin, out double backwardMax, out double forwardMin, out double forwardMax);
    }
}
