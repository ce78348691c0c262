// Stand-in for the native NMDataServices component's COM interop: the NMDSFoundVolumeInfo coclass, one
// volume found by the volume mapper: its path to volume and its matching score.
namespace NMDataServicesLib
{
    public class NMDSFoundVolumeInfoClass : NMDSFoundVolumeInfo
    {
        private readonly string _root;
        private readonly int _score;

        internal NMDSFoundVolumeInfoClass(string root, int score)
        {
            _root = root;
            _score = score;
        }

        public void GetData(ref string root, ref NMDS_VOLUME_MATCHING_INFO scores)
        {
            root = _root;
            scores.iScore = _score;
        }
    }
}
