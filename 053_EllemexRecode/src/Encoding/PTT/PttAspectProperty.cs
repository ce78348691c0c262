/*
 * Maps a pixel-aspect choice onto a PTT video property container. Setting Value picks a frame
 * placement on a companion frame-placement property, then requests an X:Y ratio in the container's
 * AspectRatioX and AspectRatioY integers. The ratio comes from the container's own Width and
 * Height. For H.264 the ratio is snapped to 4:3 or 16:9 when AspectRatioX offers those values.
 * SupportedValues derives the offered choices from the frame placements the container supports.
 * The constructor assigns SquarePixels through the setter, so creating an instance already
 * attempts to write square-pixel settings into the container.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Ellemex.Recode.CommonContracts.Encoding;

#endregion

namespace Ellemex.Recode.Encoding.PTT
{
    /// <summary>
    /// This is the PTT implementation for the AspectSelection property
    /// which decides on the pixel aspect ratio of the final video.
    /// </summary>
    internal class PttAspectProperty : EncoderPropertyBase<AspectSelection>
    {
        private NMTTranscoderLib.INMProfilePropertyContainer _container;
        private IEncoderProperty<VideoEncoding> _codec;
        /// <summary>
        /// This property has the same name as its enum type, so the enum members below are written
        /// fully qualified. It is built on the same container as this property.
        /// </summary>
        private IEncoderProperty<FramePlacement> FramePlacement { get; set; }

        private AspectSelection _value = AspectSelection.SquarePixels;

        public PttAspectProperty(NMTTranscoderLib.INMProfilePropertyContainer container, IEncoderProperty<VideoEncoding> codec)
        {
            // The setter reads the frame placement, container and codec, so all three are assigned
            // before Value below.
            FramePlacement = PttEncoderPropertyFactory.CreateFramePlacementProperty(container);
            _codec = codec;
            _container = container;
            // These are set before Value so the setter's IsSupported and !IsReadOnly check passes
            // and the initial write goes through.
            this.IsSupported = true;
            this.IsReadOnly = false;
            this.Restriction = PropertyRestriction.Infinite;
            this.Value = AspectSelection.SquarePixels;
        }

        public override AspectSelection Value
        {
            get { return _value; }
            set
            {
                // If the property is unsupported or read-only, the assignment is dropped and
                // _value keeps its old value.
                if (this.IsSupported && !this.IsReadOnly)
                {
                    PttIntProperty xProperty = new PttIntProperty(_container, "NMT.VideoProperty.AspectRatioX");
                    PttIntProperty yProperty = new PttIntProperty(_container, "NMT.VideoProperty.AspectRatioY");

                    _value = value;

                    if (FramePlacement.IsSupported && !FramePlacement.IsReadOnly)
                    {
                        // Set frame placement if possible
                        if (value == AspectSelection.Squeezed)
                        {
                            // Squeeze frame
                            FramePlacement.SetValueIfSupported(Recode.CommonContracts.Encoding.FramePlacement.Stretch);
                        }
                        else
                        {
                            // Default to square pixels
                            FramePlacement.SetValueIfSupported(Recode.CommonContracts.Encoding.FramePlacement.Square);
                        }
                    }

                    if (value == AspectSelection.SquarePixels)
                    {
                        xProperty.SetValueIfSupported(0);
                        yProperty.SetValueIfSupported(0);
                    }
                    else
                    {
                        PttIntProperty width = new PttIntProperty(_container, "NMT.VideoProperty.Width");
                        PttIntProperty height = new PttIntProperty(_container, "NMT.VideoProperty.Height");
                        int w = width.Value;
                        int h = height.Value;
                        // Other codecs write the raw frame size as the ratio, so 720x576 becomes
                        // 720:576.
                        if (_codec.Value == VideoEncoding.H_264)
                        {
                            double aspect = (double)w/(double)h;
                            // This is large enough that, when 4 is not offered, 16:9 wins whenever
                            // 16 is offered.
                            double difference = 100;

                            List<int> validValues = new List<int>(xProperty.SupportedValues);

                            if (validValues.Contains(4))
                            {
                                // 4:3
                                w = 4;
                                h = 3;
                                difference = Math.Abs(((double)w/(double)h) - aspect);
                            }

                            // Example: 1280x720 gives 1.778; 4:3 differs by 0.444 and 16:9 by
                            // about 0, so 16:9 wins. 720x576 gives 1.25; 4:3 differs by 0.083 and
                            // 16:9 by 0.528, so 4:3 stays. With neither value offered, the raw
                            // size is kept.
                            if (validValues.Contains(16) && Math.Abs((16.0/9.0) - aspect) < difference)
                            {
                                // 16:9
                                w = 16;
                                h = 9;
                            }
                        }
                        xProperty.SetValueIfSupported(w);
                        yProperty.SetValueIfSupported(h);
                    }
                }
            }
        }
        public override SupportedValueRange<AspectSelection> SupportedRange
        {
            get
            {
                // The choices are discrete and come from SupportedValues, so no range is given.
                return null;
            }
        }
        public override IEnumerable<AspectSelection> SupportedValues
        {
            get
            {
                yield return AspectSelection.SquarePixels;
                // Stretch is offered when Square placement is supported, and Squeezed when Stretch
                // placement is, matching the setter's mapping.
                if (FramePlacement.IsSupported)
                {
                    foreach(FramePlacement p in FramePlacement.SupportedValues)
                    {
                        if (p == Recode.CommonContracts.Encoding.FramePlacement.Square)
                        {
                            // Stretch video anamorphic
                            yield return AspectSelection.Stretch;
                        }
                        else if (p == Recode.CommonContracts.Encoding.FramePlacement.Stretch)
                        {
                            // Squeeze video anamorphic
                            yield return AspectSelection.Squeezed;
                        }
                    }
                }
            }
        }

        public override bool SetValueIfSupported(AspectSelection value)
        {
            // Rejected values return false and leave _value and the container unchanged.
            bool success = this.SupportsValue(value);
            if (success)
            {
                this.Value = value;
            }
            return success;
        }
    }
}
