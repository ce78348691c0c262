// Stand-in for the native NMDataServices component's COM interop: NMDS_VOLUME_MATCHING_INFO, the score the
// native volume mapper gives a volume descriptor compared with a volume.
namespace NMDataServicesLib
{
    public struct NMDS_VOLUME_MATCHING_INFO
    {
        public int iScore;
    }
}
