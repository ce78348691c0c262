/*
 * Wraps a display name and a Guid string, and derives an icon path from that Guid through
 * FaceOperations.
 */
using Elnolin.Plugins.FaceRecognition.Helpers;

namespace Elnolin.Plugins.FaceRecognition.Controls
{
    public class ItemDataContext
    {
        public ItemDataContext()
        {

        }

        public string Name
        {
            get;
            set;
        }

        public string Guid
        {
            get;
            set;
        }

        /// <summary>
        /// Recomputed on every read from the current Guid, so changing Guid changes the next Icon
        /// value; nothing is cached.
        /// </summary>
        public string Icon
        {
            get
            {
                return FaceOperations.GetFaceImageFilePath(this.Guid);
            }
        }
    }
}
