// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTNavigation: runtime control: menu button navigation.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTNavigation
    {
        bool NavigationCanSelectRelative();
        void NavigationSelectRelativeButton(NMPC_NAVIGATION_DIRECTION direction, out bool selected);
        int NavigationGetCurrentSelection();
        void NavigationActivateSelectedButton();
        int NavigationGetButtonsCount();
        bool NavigationCanSelectAtPosition();
        void NavigationSelectAtPosition(int x, int y);
        void NavigationActivateAtPosition(int x, int y);
        void NavigationActivateByNumber(int number);
    }
}
