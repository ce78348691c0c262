// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ViewSettingCollection: the view settings of a group of views (named, e.g. "FacesView"): the
// thumbnail size each view was last set to (DefaultThumbnailSize until then), kept for the session.

using System.Collections.Generic;

namespace Elnolin.Sdk.Helper
{
    public class ViewSettingCollection
    {
        private readonly Dictionary<string, double> thumbnailSizes = new Dictionary<string, double>();

        public ViewSettingCollection(string name)
        {
        }

        public double DefaultThumbnailSize { get; set; }

        public double GetThumbnailSize(string viewName)
        {
            double size;
            return thumbnailSizes.TryGetValue(viewName, out size) ? size : DefaultThumbnailSize;
        }

        public void SetThumbnailSize(string viewName, double size)
        {
            thumbnailSizes[viewName] = size;
        }
    }
}
