// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTElementSelection: a selectable list of elements (titles, chapters, angles, streams).
namespace NMPlaybackComponentLib
{
    public interface INMPCRTElementSelection
    {
        int GetElementCount();
        int GetCurrentElement();
        string GetElementDescription(int index);
        INMPCRTElementInfo GetElementInfo(int index);
        INMPCRTElementSelection GetElementSelection(int index);
        bool CanSelectElement(int index);
        void SelectElement(int index);
        bool CanSelectNextElement();
        void SelectNextElement();
        bool CanSelectPrevElement();
        void SelectPrevElement();
        bool CanSetElementState(int index);
        bool GetElementState(int index);
        void SetElementState(int index, bool active);
    }
}
