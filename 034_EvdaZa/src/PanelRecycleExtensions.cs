/*
 * Exposes two non-public WPF methods, UIElementCollection.MoveVisualChild and
 * Panel.InvalidateZState, as extension methods. Each is looked up once through reflection and then
 * invoked.
 */
using System.Reflection;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace EvdaZa
{
  internal static class PanelRecycleExtensions
  {
    static MethodInfo moveVisualChildMethod = typeof(UIElementCollection).GetMethod("MoveVisualChild", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
    static MethodInfo invalidateZStateMethod = typeof(Panel).GetMethod("InvalidateZState", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

    public static void MoveVisualChild(this UIElementCollection collection, Visual visual, Visual destination)
    {
      moveVisualChildMethod.Invoke(collection, new object[] { visual, destination });
    }

    public static void InvalidateZState(this Panel panel)
    {
      // InvalidateZState takes no arguments, so an empty argument array is passed.
      invalidateZStateMethod.Invoke(panel, new object[0]);
    }
  }
}
