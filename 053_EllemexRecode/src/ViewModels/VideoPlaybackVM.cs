using System.ComponentModel;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// Preview of a video or audio file of a conversion job, with crop and trim (and, as BDPlaybackVM,
    /// of a Blu-ray or AVCHD title of a rip job).
    /// </summary>
    public class VideoPlaybackVM : MasterPlaybackVM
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
        /// The titles are chosen in the job, not by the player (a file has none).
        /// </summary>
        protected override void SkipToTitleEventHandler(object sender, PlaybackSkipToTitleEventArgs args)
        {
        }

        /// <summary>
        /// The job list the preview goes back to.
        /// </summary>
        protected virtual string JobListView
        {
            get
            {
                return MediaSource != null && MediaSource.SourceType == MediaSourceType.AudioFile
                    ? "MainViewMode.AudioTranscodingJobs"
                    : "MainViewMode.VideoTranscodingJobs";
            }
        }

        protected override void OnPlaybackDone()
        {
            base.OnPlaybackDone();
            // leave preview screen if play back has been finished
            Locator.Instance.MasterVM.TrySelectView(JobListView);
        }

        /// <summary>
        /// The first child (a file's video stream, a disc's first title) is played; an audio file plays the source.
        /// </summary>
        protected override void MediaSourceChanged()
        {
            CurrentlyPlayingTitle = MediaSource == null ? null : (MediaSource.FirstChild as IMediaItem ?? MediaSource);
            ReportPropertyChanged("Title");
        }
    }
}
