// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ItemImportTimeGroupDescription: groups library items by the day it was added to the library, written in the given date format.

using System.ComponentModel;
using System.Globalization;

namespace Elnolin.Sdk.ViewModels
{
    public class ItemImportTimeGroupDescription : GroupDescription
    {
        private readonly string format;

        public ItemImportTimeGroupDescription(string format)
        {
            this.format = format;
        }

        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            var libraryItem = item as LibraryItemViewModel;
            return libraryItem == null ? null : libraryItem.ItemImportTime.ToString(format, culture);
        }
    }
}
