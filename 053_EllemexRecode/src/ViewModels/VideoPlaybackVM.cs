using System.ComponentModel;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// Preview of a video or audio file of a conversion job, with crop and trim.
    /// </summary>
    public sealed class VideoPlaybackVM : MasterPlaybackVM
    {
        public override GenericPlaybackController CreateVideoPlaybackController(RenderingTargetType renderingType, double volume, bool isMuted)
        {
            return new GenericPlaybackController(renderingType, volume, isMuted);
        }

        /// <summary>
        /// A file has one title: the title followed is the job's selected item.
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
        /// A file has no titles to skip to.
        /// </summary>
        protected override void SkipToTitleEventHandler(object sender, PlaybackSkipToTitleEventArgs args)
        {
        }

        protected override void OnPlaybackDone()
        {
            base.OnPlaybackDone();
            // leave preview screen if play back has been finished
            Locator.Instance.MasterVM.TrySelectView(
                MediaSource != null && MediaSource.SourceType == MediaSourceType.AudioFile
                    ? "MainViewMode.AudioTranscodingJobs"
                    : "MainViewMode.VideoTranscodingJobs");
        }

        /// <summary>
        /// The file's video stream (its first child) is played; an audio file plays the source.
        /// </summary>
        protected override void MediaSourceChanged()
        {
            CurrentlyPlayingTitle = MediaSource == null ? null : (MediaSource.FirstChild as IMediaItem ?? MediaSource);
            ReportPropertyChanged("Title");
        }
    }
}
