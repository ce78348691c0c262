// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPC_ELEMENTINFO_VALUE_TYPE: the values an element info gives.
namespace NMPlaybackComponentLib
{
    public enum NMPC_ELEMENTINFO_VALUE_TYPE
    {
        NMPC_ELEMENTINFO_VALUE_TYPE_LANGUAGE_ID,
        NMPC_ELEMENTINFO_VALUE_TYPE_LANGUAGE_EXTENSION,
        NMPC_ELEMENTINFO_VALUE_TYPE_AUDIO_FORMAT,
        NMPC_ELEMENTINFO_VALUE_TYPE_AUDIO_CHANNEL_COUNT
    }
}
