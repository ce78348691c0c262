using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Views.Overlays
{
    /// <summary>
    /// Base of the overlays that show a job's source with a preview player. While the overlay is
    /// shown, its "Player" panel is the rendering surface of the overlay's playback view model;
    /// closing the overlay stops the preview.
    /// </summary>
    public class OverlayViewBase : UserControl
    {
        public OverlayViewBase()
        {
            Loaded += OnOverlayLoaded;
            Unloaded += OnOverlayUnloaded;
        }

        /// <summary>
        /// The playback view model that plays the preview of this overlay; each overlay names its
        /// own.
        /// </summary>
        protected virtual MasterPlaybackVM PlaybackVM
        {
            get { return null; }
        }

        private void OnOverlayLoaded(object sender, RoutedEventArgs e)
        {
            var player = FindName("Player") as Panel;
            if (player != null && PlaybackVM != null)
            {
                PlaybackVM.SetRenderingSurfaceContainer(player);
            }
        }

        private void OnOverlayUnloaded(object sender, RoutedEventArgs e)
        {
            if (PlaybackVM != null)
            {
                PlaybackVM.StopCurrentPlayback();
                PlaybackVM.InvalidateRenderingSurfaceContainer();
            }
        }
    }
}
