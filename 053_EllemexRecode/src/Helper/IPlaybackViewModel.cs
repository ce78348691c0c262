/*
 * Contract for a playback view model that exposes its controller and takes a WPF Panel to host
 * rendering.
 */
using System.Windows.Controls;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Helper
{
    public interface IPlaybackViewModel
    {
        GenericPlaybackController Controller
        {
            get;
        }

        void SetRenderingSurfaceContainer(Panel panel);

        /// <summary>
        /// startPaused defaults to true, so a caller that omits it gets a paused start.
        /// </summary>
        void StartPlayback(IMediaSource mediaSource, bool startPaused = true);
    }
}
