// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// SortDescriptionsHelper: the sort columns stored in a view's setting, copied into a collection
// (none when there is no setting).

using System.ComponentModel;

namespace Elnolin.Sdk.ViewModels
{
    public static class SortDescriptionsHelper
    {
        public static void InitializeSortDescriptionsBySetting(SortDescriptionCollection sortDescriptions, ViewSetting viewSetting)
        {
            if (viewSetting == null)
            {
                return;
            }

            foreach (var description in viewSetting.SortDescriptions)
            {
                sortDescriptions.Add(description);
            }
        }

        public static SortDescriptionCollection CreateSortDescriptionsByViewSetting(ViewSetting viewSetting)
        {
            var result = new SortDescriptionCollection();
            InitializeSortDescriptionsBySetting(result, viewSetting);
            return result;
        }
    }
}
