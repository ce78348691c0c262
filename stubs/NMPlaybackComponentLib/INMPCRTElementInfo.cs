// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTElementInfo: the values describing one element (language, audio format, channels).
namespace NMPlaybackComponentLib
{
    public interface INMPCRTElementInfo
    {
        object GetValue(NMPC_ELEMENTINFO_VALUE_TYPE valueType);
    }
}
