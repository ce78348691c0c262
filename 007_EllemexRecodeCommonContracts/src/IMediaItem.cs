using System;


namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// Trim duration range.
    /// </summary>
    public class TrimRange
    {
        /// <summary>
        /// Trim start time.
        /// </summary>
        public TimeSpan Start = TimeSpan.Zero;

        /// <summary>
        /// Trim end time.
        /// </summary>
        public TimeSpan End = TimeSpan.FromTicks(-1);
    }

    /// <summary>
    /// Crop.
    /// </summary>
    public class CropRect
    {
        /// <summary>
        /// Crop left.
        /// </summary>
        public int Left;

        /// <summary>
        /// Crop top.
        /// </summary>
        public int Top;

        /// <summary>
        /// Crop right.
        /// </summary>
        public int Right;

        /// <summary>
        /// Crop bottom.
        /// </summary>
        public int Bottom;

        /// <summary>
        /// CropRect Constructor
        /// </summary>
        public CropRect()
        {
            // A default crop is all zeros, so IsEmpty is true.
            Left = 0;
            Top = 0;
            Right = 0;
            Bottom = 0;
        }

        /// <summary>
        /// CropRect Constructor
        /// </summary>
        public CropRect(int left, int top, int right, int bottom)
        {
            // Values are stored without checks. Negative or oversized margins are accepted here,
            // and whoever applies the crop must deal with them.
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Whether crop is null.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Empty only when all four margins are exactly zero. Any nonzero margin, including
                // a negative one, makes the crop non-empty.
                return Left == 0
                        && Top == 0
                        && Right == 0
                        && Bottom == 0;
            }
        }
    }

    /// <summary>
    /// Media item. Has duration, trim, crop etc... Can looks like DVD source, title and chapter. 
    /// To emphasize ability to trim and crop (and now extend) the name 'item' is chosen.
    /// </summary>
    public interface IMediaItem : IItem
    {
        /// <summary>
        /// Duration in seconds.
        /// </summary>
        long Duration { get; }

        /// <summary>
        /// Trim range.
        /// </summary>
        TrimRange Trim { get; set; }

        /// <summary>
        /// Crop rect.
        /// </summary>
        CropRect Crop { get; set; }

        /// <summary>
        /// Get auto-detected crop rect.
        /// </summary>
        CropRect GetAutoDetectedCrop();

        /// <summary>
        /// Aspect ratio of crop.
        /// </summary>
        CropAspectRatio CropAspect { get; set; }

        /// <summary>
        /// Crop mode.
        /// </summary>
        CropMode CropMode { get; set; }
    }

    /// <summary>
    /// Crop aspect ratio.
    /// </summary>
    public enum CropAspectRatio
    {
        /// <summary>
        /// Same as source.
        /// </summary>
        [LocalizableDescriptionAttribute("idsSameAsSource")]
        SameAsSource,

        /// <summary>
        /// None.
        /// </summary>
        [LocalizableDescriptionAttribute("idsNone")]
        None,

        /// <summary>
        /// Aspect ratio 4:3.
        /// </summary>
        [System.ComponentModel.Description("4:3")]
        AR4_3,

        /// <summary>
        /// Aspect ratio 16:9.
        /// </summary>
        [System.ComponentModel.Description("16:9")]
        AR16_9,

        /// <summary>
        /// Aspect ratio 16:10.
        /// </summary>
        [System.ComponentModel.Description("16:10")]
        AR16_10,

        /// <summary>
        /// Aspect ratio 21:9.
        /// </summary>
        [System.ComponentModel.Description("21:9")]
        AR21_9
    }

    /// <summary>
    /// Crop mode.
    /// </summary>
    public enum CropMode
    {
        /// <summary>
        /// Crop mode is Disabled.
        /// </summary>
        [LocalizableDescriptionAttribute("idsDisabled")]
        Disabled,

        /// <summary>
        /// Crop mode is automatic detection.
        /// </summary>
        [LocalizableDescriptionAttribute("idsAutomatic")]
        Automatic,

        /// <summary>
        /// Crop mode is manual.
        /// </summary>
        [LocalizableDescriptionAttribute("idsCustom")]
        Custom
    }
}
