using System.ComponentModel;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// Preview of a Blu-ray or AVCHD title of a rip job.
    /// </summary>
    public sealed class BDPlaybackVM : MasterPlaybackVM
    {
        public override GenericPlaybackController CreateVideoPlaybackController(RenderingTargetType renderingType, double volume, bool isMuted)
        {
            return new GenericPlaybackController(renderingType, volume, isMuted);
        }

        /// <summary>
        /// The title followed is the job's selected item.
        /// </summary>
        protected override void CurrentlyPlayingTitleChanged()
        {
            ReportPropertyChanged("Title");
        }

        protected override void CurrentJobPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem")
            {
                var selectedItem = ((MediaContentJobVM)_currentJobViewModel).SelectedItem as IMediaItem;
                if (selectedItem != null)
                {
                    CurrentlyPlayingTitle = selectedItem;
                }
            }
        }

        /// <summary>
        /// The titles are chosen in the job, not by the player.
        /// </summary>
        protected override void SkipToTitleEventHandler(object sender, PlaybackSkipToTitleEventArgs args)
        {
        }

        protected override void OnPlaybackDone()
        {
            base.OnPlaybackDone();
            // leave preview screen if play back has been finished
            Locator.Instance.MasterVM.TrySelectView("MainViewMode.BDDiscRippingJobs");
        }

        /// <summary>
        /// The first title of the disc is played first.
        /// </summary>
        protected override void MediaSourceChanged()
        {
            CurrentlyPlayingTitle = MediaSource == null ? null : (MediaSource.FirstChild as IMediaItem ?? MediaSource);
            ReportPropertyChanged("Title");
        }
    }
}
