// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IQuickSlideshowPlayer: what plays a quick slideshow of the items given to its command (the
// host exports one; a view model that can play its own items implements it too).

using System.Windows.Input;

namespace Elnolin.Sdk.ViewModels
{
    public interface IQuickSlideshowPlayer
    {
        ICommand QuickSlideshowCommand { get; }
    }
}
