// Stand-in for the native NMDataServices component's COM interop: the NMDSUriAccessFactory coclass.
// Of the native accessors only the metadata accessor of a local file ("NMDS.Accessor.GetObjectMetaData"
// on a file that exists, named by its path or its file URI) is stood in for (see
// NMDSObjectMetaDataAccessor), and the directories of the device connector's mass-storage namespace
// "usb://" (see NMDSMassStorageDirectory). Every other URI and accessor fails with the COM error of an
// unregistered component, so UriAccessFactory answers null for them.
using System;
using System.IO;

namespace NMDataServicesLib
{
    public class NMDSUriAccessFactoryClass : INMDSUriAccessFactory
    {
        public object OpenUriAs(string uri, string accessorName)
        {
            if (uri.StartsWith("usb://", StringComparison.OrdinalIgnoreCase))
                return NMDSMassStorageDirectory.Open(uri, accessorName);
            Uri fileUri;
            string path = Uri.TryCreate(uri, UriKind.Absolute, out fileUri) && fileUri.IsFile ? fileUri.LocalPath : uri;
            if (accessorName == "NMDS.Accessor.GetObjectMetaData" && File.Exists(path))
                return new NMDSObjectMetaDataAccessor(path);
            throw NMDataServicesNotAvailable.Create();
        }
    }
}
