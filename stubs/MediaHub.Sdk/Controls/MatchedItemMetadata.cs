// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MatchedItemMetadata: an entry of a search box's suggestion list: its text and, if it has one, its
// icon.

namespace Elnolin.Sdk.Controls
{
    public class MatchedItemMetadata
    {
        public string Name { get; set; }

        public bool HasIcon { get; set; }

        public object Icon { get; set; }
    }
}
