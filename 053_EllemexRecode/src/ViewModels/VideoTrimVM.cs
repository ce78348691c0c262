using System;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The trim of the title being previewed: where it starts and ends, written to the title when
    /// editing is done.
    /// </summary>
    public class VideoTrimVM : ViewModelBase
    {
        private IMediaItem _mediaItem;
        private TimeSpan _start;
        private TimeSpan _end;
        private TimeSpan _duration;

        public VideoTrimVM(IMediaItem mediaItem)
        {
            ResetMediaItem(mediaItem);
        }

        /// <summary>
        /// The length of the title being played.
        /// </summary>
        public TimeSpan Duration
        {
            get { return _duration; }
            set
            {
                _duration = value;
                if (_end <= TimeSpan.Zero || _end > value)
                {
                    End = value;
                }
                ReportPropertyChanged("Duration");
            }
        }

        public TimeSpan Start
        {
            get { return _start; }
            set
            {
                _start = value < TimeSpan.Zero ? TimeSpan.Zero : value;
                ReportPropertyChanged("Start");
            }
        }

        public TimeSpan End
        {
            get { return _end; }
            set
            {
                _end = value;
                ReportPropertyChanged("End");
            }
        }

        /// <summary>
        /// Takes another title: its trim becomes the trim edited.
        /// </summary>
        public void ResetMediaItem(IMediaItem mediaItem)
        {
            _mediaItem = mediaItem;
            var trim = mediaItem != null ? mediaItem.Trim : null;
            Start = trim != null ? trim.Start : TimeSpan.Zero;
            End = trim != null && trim.End >= TimeSpan.Zero ? trim.End : _duration;
        }

        /// <summary>
        /// Writes the trim to the title; an end at the title's end is stored as "no end" (-1).
        /// </summary>
        public void UpdateMediaItem()
        {
            if (_mediaItem == null)
            {
                return;
            }
            _mediaItem.Trim = new TrimRange
            {
                Start = _start,
                End = (_end <= TimeSpan.Zero || _end >= _duration) ? TimeSpan.FromTicks(-1) : _end
            };
        }

        /// <summary>
        /// Takes the trim back to the whole title.
        /// </summary>
        public void RevertToOriginal()
        {
            Start = TimeSpan.Zero;
            End = _duration;
        }
    }
}
