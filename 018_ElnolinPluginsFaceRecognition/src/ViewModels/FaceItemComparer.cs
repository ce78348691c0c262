using System.Collections.Generic;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// Face items are the same photo when they are on the same file.
    /// </summary>
    public class FaceItemComparer : IEqualityComparer<FaceItemViewModel>
    {
        public bool Equals(FaceItemViewModel x, FaceItemViewModel y)
        {
            return ReferenceEquals(x, y) || (x != null && y != null && x.FileKey == y.FileKey);
        }

        public int GetHashCode(FaceItemViewModel obj)
        {
            return obj == null ? 0 : obj.FileKey.GetHashCode();
        }
    }
}
