// Stand-in for the native NMDataServices component's COM interop: the coclass of the native media
// metadata readers. They are not installed: creating it fails like an unregistered class, which the callers
// already handle (no metadata is read).
using System.Runtime.InteropServices.ComTypes;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    public class NMDSMetaDataFactorySMCClass : INMDSMetaDataFactoryRegistry2
    {
        public NMDSMetaDataFactorySMCClass()
        {
            throw NMDataServicesNotAvailable.Create();
        }

        public void ExtractMetaDataFromStream(INMCFConstStringList requests, IStream stream, INMCFMediaObjectMetaData metaData)
        {
            throw NMDataServicesNotAvailable.Create();
        }
    }
}
