// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMProfileFactoryGeneric: the coclass interface of the profile factory.
using System.Runtime.InteropServices;
namespace NMTTranscoderLib
{
    [ComImport, Guid("3B0D6F0E-8C1E-4C55-9A38-4E1A7B3F0D03"), CoClass(typeof(NMProfileFactoryGenericClass))]
    public interface NMProfileFactoryGeneric
    {
        INMTranscoderProfileGeneric CreateProfileByType(string profileType);
        INMTranscoderProfileGeneric CreateProfileByXml(string xmlData);
    }
}
