/*
 * Image that returns no layout clip geometry, so the picture can render outside the area that
 * layout gives it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ellemex.Framework.UXLibrary.Helper {
    // ReSharper disable once ClassNeverInstantiated.Global
    public class NoClipImage : Image {
        protected override Geometry GetLayoutClip(Size layoutSlotSize) {
            return null;
        }
    }
}
