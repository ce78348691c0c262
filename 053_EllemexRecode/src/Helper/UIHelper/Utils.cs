/*
 * Finds the first visual descendant of type T with a depth-first search: each child is tested, and
 * if it is not a T its own subtree is searched before the next sibling; null means no match.
 */
using System.Windows.Media;

namespace Ellemex.Recode.Helper.UIHelper
{
    public static class Utils
    {
        public static T FindChild<T>(System.Windows.Media.Visual visual) where T : System.Windows.Media.Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                var child = VisualTreeHelper.GetChild(visual, i) as System.Windows.Media.Visual;

                T resultChild = child as T ?? FindChild<T>(child);
                
                child = resultChild;
                if (child is T)
                {
                    return child as T;
                }
            }

            return null;
        }
    }
}
