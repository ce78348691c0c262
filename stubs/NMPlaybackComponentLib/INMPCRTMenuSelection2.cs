// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTMenuSelection2: runtime control: menus of the disc, selecting them and resuming from them.
using NMCoFoundationLib;

namespace NMPlaybackComponentLib
{
    public interface INMPCRTMenuSelection2
    {
        bool IsInMenu();
        bool CanSelectMenu(string menu);
        void SelectMenu(string menu);
        bool CanResume();
        void Resume();
        INMCFConstStringList GetMenuList();
    }
}
