// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// OptionTab: the base of a page (a tab) of the host's options dialog; its DataContext is the
// page's IOptionsDialog view model, which the dialog tells to Apply or Revert. IsDefaultSelected:
// whether the dialog opens on this page.

using System.Windows.Controls;

namespace Elnolin.Sdk.ViewModels
{
    public class OptionTab : UserControl
    {
        public virtual bool IsDefaultSelected
        {
            get { return false; }
        }
    }
}
