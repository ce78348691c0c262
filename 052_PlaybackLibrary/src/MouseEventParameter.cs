using System.Windows;

namespace PlaybackLibrary
{
    /// <summary>
    /// A mouse event on the rendering window and where it happened, in pixels of that window.
    /// </summary>
    public class MouseEventParameter
    {
        public MouseEvent mouseEvent;

        public Point position;
    }
}
