using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elnolin.Plugins.FaceRecognition.Controls
{
    /// <summary>
    /// The frame drawn around a face.
    /// </summary>
    public class FaceRectangle : Border
    {
        public FaceRectangle()
        {
            this.BorderBrush = Brushes.White;
            this.BorderThickness = new Thickness(2);
            this.IsHitTestVisible = false;
        }
    }
}
