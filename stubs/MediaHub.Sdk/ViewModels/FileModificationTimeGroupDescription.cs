// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// FileModificationTimeGroupDescription: groups library items by the day its file was last changed, written in the given date format.

using System.ComponentModel;
using System.Globalization;

namespace Elnolin.Sdk.ViewModels
{
    public class FileModificationTimeGroupDescription : GroupDescription
    {
        private readonly string format;

        public FileModificationTimeGroupDescription(string format)
        {
            this.format = format;
        }

        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            var libraryItem = item as LibraryItemViewModel;
            return libraryItem == null ? null : libraryItem.FileModificationTime.ToString(format, culture);
        }
    }
}
