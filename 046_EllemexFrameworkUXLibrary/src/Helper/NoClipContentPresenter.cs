/*
 * ContentPresenter that returns null as its layout clip, so content larger than its layout slot is
 * drawn past the slot instead of being cut off.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ellemex.Framework.UXLibrary.Helper {
    // ReSharper disable once ClassNeverInstantiated.Global
    public class NoClipContentPresenter : ContentPresenter {
        protected override Geometry GetLayoutClip(Size layoutSlotSize) {
            return null;
        }
    }
}
