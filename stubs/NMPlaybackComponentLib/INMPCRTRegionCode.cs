// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTRegionCode: runtime control: drive and disc region codes.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTRegionCode
    {
        int GetDriveRegionCodesCount();
        int GetDriveRegionCode(int index);
        int GetDiscRegionCodesCount();
        int GetDiscRegionCode(int index);
        void GetDriveRegionCounter(out int counter);
        bool IsRegionCodeCompatible();
        void ChangeDriveRegionCode(int oldRegionCode, int newRegionCode);
    }
}
