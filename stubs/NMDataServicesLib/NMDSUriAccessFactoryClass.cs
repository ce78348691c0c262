// Stand-in for the native NMDataServices component's COM interop: the NMDSUriAccessFactory coclass.
// Of the native accessors only the metadata accessor of a local file ("NMDS.Accessor.GetObjectMetaData"
// on a path that exists) is stood in for (see NMDSObjectMetaDataAccessor). Every other URI and
// accessor fails with the COM error of an unregistered component, so UriAccessFactory answers null
// for them.
using System.IO;

namespace NMDataServicesLib
{
    public class NMDSUriAccessFactoryClass : INMDSUriAccessFactory
    {
        public object OpenUriAs(string uri, string accessorName)
        {
            if (accessorName == "NMDS.Accessor.GetObjectMetaData" && File.Exists(uri))
                return new NMDSObjectMetaDataAccessor(uri);
            throw NMDataServicesNotAvailable.Create();
        }
    }
}
