// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderConfiguratorTimeline: source configurator: timelines given as XML streams.
using System.Runtime.InteropServices.ComTypes;
namespace NMTTranscoderLib
{
    public interface INMTranscoderConfiguratorTimeline
    {
        int GetTimelineCount();
        void AddTimeline(int index, IStream timeline);
    }
}
