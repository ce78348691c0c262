// Stand-in for the native NMDataServices component's COM interop: the media object metadata that the
// metadata accessor hands out; its general part is the property container it was made with.
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSMediaObjectMetaData : INMCFMediaObjectMetaData
    {
        private readonly NMDSPropertyContainer _general;

        public NMDSMediaObjectMetaData(NMDSPropertyContainer general)
        {
            _general = general;
        }

        public INMCFPropertyContainer GetGeneralMetaData()
        {
            return _general;
        }
    }
}
