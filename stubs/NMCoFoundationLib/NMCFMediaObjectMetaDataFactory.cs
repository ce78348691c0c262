// Stand-in for the native NMCoFoundation component's COM interop: NMCFMediaObjectMetaDataFactory, the
// coclass interface of the factory of media object metadata containers.
using System.Runtime.InteropServices;

namespace NMCoFoundationLib
{
    [ComImport, Guid("6E0B7D21-4C3A-4F5B-9D8E-1A2B3C4D5E01"), CoClass(typeof(NMCFMediaObjectMetaDataFactoryClass))]
    public interface NMCFMediaObjectMetaDataFactory
    {
        INMCFMediaObjectMetaData CreateContainer();
    }
}
