// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionCallbackRegistry: option: registers a callback object (INMTCallback…) and gives its cookie.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionCallbackRegistry
    {
        int Register(object callback);
        void Unregister(int cookie);
    }
}
