// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionSerialization: option: saves and loads the analysis state of a transcoder to and from a stream.
using System.Runtime.InteropServices.ComTypes;
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionSerialization
    {
        void Serialize(IStream stream, string serializationType);
        void Deserialize(IStream stream, string serializationType);
    }
}
