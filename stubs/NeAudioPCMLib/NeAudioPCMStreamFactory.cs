// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// NeAudioPCMStreamFactory: the coclass interface of the PCM stream factory.
using System.Runtime.InteropServices;
namespace NeAudioPCMLib
{
    [ComImport, Guid("5C7E2B1A-3D4F-4E6A-8B9C-0D1E2F3A4B01"), CoClass(typeof(NeAudioPCMStreamFactoryClass))]
    public interface NeAudioPCMStreamFactory : INeAudioPCMStreamFactory
    {
    }
}
