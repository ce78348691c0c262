using System;
using System.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Properties;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The crop of the title being previewed: the margins, kept to the chosen aspect ratio while an
    /// edge is dragged, and written to the title when editing is done.
    /// </summary>
    public class VideoCropVM : ViewModelBase
    {
        private IMediaItem _mediaItem;
        private CropRectD _crop = new CropRectD();
        private CropMode _cropMode;

        public VideoCropVM(IMediaItem mediaItem)
        {
            ResetMediaItem(mediaItem);
        }

        /// <summary>
        /// The picture size of the title's video.
        /// </summary>
        public Resolution SourceResolution
        {
            get
            {
                var video = _mediaItem as IVideoStream
                            ?? (_mediaItem == null ? null : _mediaItem.Descendants().OfType<IVideoStream>().FirstOrDefault());
                return video != null && video.VideoResolution != null ? video.VideoResolution : new Resolution(0, 0);
            }
        }

        /// <summary>
        /// The margins in source pixels.
        /// </summary>
        public CropRectD Crop
        {
            get { return _crop; }
            set
            {
                _crop = value ?? new CropRectD();
                ReportPropertyChanged("Crop");
            }
        }

        /// <summary>
        /// The crop mode written to the title when editing is done; Disabled takes the crop back
        /// to the whole picture.
        /// </summary>
        public CropMode CropMode
        {
            get { return _cropMode; }
            set
            {
                _cropMode = value;
                if (value == CropMode.Disabled)
                {
                    RevertToOriginal();
                }
                ReportPropertyChanged("CropMode");
            }
        }

        /// <summary>
        /// The aspect ratio the crop keeps while an edge is dragged (the title's own setting).
        /// </summary>
        public CropAspectRatio CropAspect
        {
            get { return _mediaItem == null ? CropAspectRatio.None : _mediaItem.CropAspect; }
            set
            {
                if (_mediaItem != null)
                {
                    _mediaItem.CropAspect = value;
                    ReportPropertyChanged("CropAspect");
                }
            }
        }

        /// <summary>
        /// The colour the crop selection is drawn in, kept with the options.
        /// </summary>
        public CropSelectionColor SelectionColor
        {
            get { return Settings.Default.Options.VideoEditing.CropSelectionColor; }
            set
            {
                Settings.Default.Options.VideoEditing.CropSelectionColor = value;
                ReportPropertyChanged("SelectionColor");
            }
        }

        /// <summary>
        /// Takes another title: its crop becomes the crop edited.
        /// </summary>
        public void ResetMediaItem(IMediaItem mediaItem)
        {
            _mediaItem = mediaItem;
            var crop = mediaItem != null ? mediaItem.Crop : null;
            Crop = crop == null ? new CropRectD() : new CropRectD { Left = crop.Left, Top = crop.Top, Right = crop.Right, Bottom = crop.Bottom };
            _cropMode = mediaItem != null ? mediaItem.CropMode : CropMode.Disabled;
            ReportPropertyChanged("SourceResolution");
            ReportPropertyChanged("CropMode");
            ReportPropertyChanged("CropAspect");
        }

        /// <summary>
        /// Writes the crop to the title.
        /// </summary>
        public void UpdateMediaItem()
        {
            if (_mediaItem == null)
            {
                return;
            }
            var crop = new CropRect((int)Math.Round(_crop.Left), (int)Math.Round(_crop.Top), (int)Math.Round(_crop.Right), (int)Math.Round(_crop.Bottom));
            _mediaItem.Crop = crop;
            _mediaItem.CropMode = _cropMode == CropMode.Automatic ? CropMode.Automatic : crop.IsEmpty ? CropMode.Disabled : CropMode.Custom;
        }

        /// <summary>
        /// Takes the crop back to the whole picture.
        /// </summary>
        public void RevertToOriginal()
        {
            Crop = new CropRectD();
        }

        /// <summary>
        /// Keeps the margins inside the picture and, for an aspect ratio other than the source's or
        /// none, moves the edge being dragged (or, when resizeRect is not set, the opposite edges)
        /// so that the rest of the picture has that ratio.
        /// </summary>
        public void ApplyAspectRatio(ref CropRectD rect, HorizontalEdge horEdge, VerticalEdge vertEdge, bool resizeRect)
        {
            var source = SourceResolution;
            double width = source.Horizontal;
            double height = source.Vertical;
            rect.Left = Clamp(rect.Left, width);
            rect.Right = Clamp(rect.Right, width - rect.Left - 1);
            rect.Top = Clamp(rect.Top, height);
            rect.Bottom = Clamp(rect.Bottom, height - rect.Top - 1);

            double ratio = AspectOf(_mediaItem == null ? CropAspectRatio.None : _mediaItem.CropAspect, width, height);
            if (ratio <= 0 || width <= 0 || height <= 0)
            {
                return;
            }
            double innerWidth = width - rect.Left - rect.Right;
            double innerHeight = height - rect.Top - rect.Bottom;
            if (vertEdge != VerticalEdge.None || (horEdge == HorizontalEdge.None && resizeRect))
            {
                // the height was dragged: the width follows
                double wanted = Math.Min(width, innerHeight * ratio);
                double change = innerWidth - wanted;
                if (horEdge == HorizontalEdge.Left)
                {
                    rect.Left = Clamp(rect.Left + change, width);
                }
                else if (horEdge == HorizontalEdge.Right)
                {
                    rect.Right = Clamp(rect.Right + change, width);
                }
                else
                {
                    rect.Left = Clamp(rect.Left + change / 2, width);
                    rect.Right = Clamp(rect.Right + change / 2, width);
                }
            }
            else
            {
                // the width was dragged: the height follows
                double wanted = Math.Min(height, innerWidth / ratio);
                double change = innerHeight - wanted;
                rect.Top = Clamp(rect.Top + change / 2, height);
                rect.Bottom = Clamp(rect.Bottom + change / 2, height);
            }
        }

        private static double Clamp(double value, double max)
        {
            return Math.Max(0, Math.Min(value, Math.Max(0, max)));
        }

        private static double AspectOf(CropAspectRatio aspect, double width, double height)
        {
            switch (aspect)
            {
                case CropAspectRatio.SameAsSource:
                    return height > 0 ? width / height : 0;
                case CropAspectRatio.AR4_3:
                    return 4.0 / 3.0;
                case CropAspectRatio.AR16_9:
                    return 16.0 / 9.0;
                case CropAspectRatio.AR16_10:
                    return 16.0 / 10.0;
                case CropAspectRatio.AR21_9:
                    return 21.0 / 9.0;
                default:
                    return 0;
            }
        }
    }
}
