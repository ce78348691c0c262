// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ViewSetting: the stored settings of one view: the columns its items are sorted by and its
// thumbnail size.

using System.ComponentModel;

namespace Elnolin.Sdk.ViewModels
{
    public class ViewSetting
    {
        public ViewSetting()
        {
            SortDescriptions = new SortDescriptionCollection();
        }

        public SortDescriptionCollection SortDescriptions { get; private set; }

        public double ThumbnailSize { get; set; }
    }
}
