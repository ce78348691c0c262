// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LastPlayedTimeGroupDescription: groups library items by the day it was last played, written in the given date format.

using System.ComponentModel;
using System.Globalization;

namespace Elnolin.Sdk.ViewModels
{
    public class LastPlayedTimeGroupDescription : GroupDescription
    {
        private readonly string format;

        public LastPlayedTimeGroupDescription(string format)
        {
            this.format = format;
        }

        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            var libraryItem = item as LibraryItemViewModel;
            return libraryItem == null ? null : libraryItem.LastPlayedTime.ToString(format, culture);
        }
    }
}
