/*
 * A DVD variant of the video encoder that pins width, height and frame rate to fake properties
 * holding 0 and the codec to Mpeg2, leaving every other setting to PttVideoEncoder.
 */
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.Encoding.PTT
{
    internal class PttDvdVideoEncoder : PttVideoEncoder
    {
        #region Constructor

        public PttDvdVideoEncoder(PttEncoder encoder) : base(encoder)
        {
        }

        #endregion

        #region Properties
        public override IEncoderProperty<int> Width
        {
            get { return new PttEncodingPropertyFake<int>(0); }
        }

        public override IEncoderProperty<int> Height
        {
            get { return new PttEncodingPropertyFake<int>(0); }
        }

        public override IEncoderProperty<double> Framerate
        {
            get { return new PttEncodingPropertyFake<double>(0); }
        }

        /// <summary>
        /// The inherited AspectRatio reads this override, so its codec is Mpeg2 and the H.264 ratio
        /// snapping never runs.
        /// </summary>
        public override IEncoderProperty<VideoEncoding> Encoding
        {
            get { return new PttEncodingPropertyFake<VideoEncoding>(VideoEncoding.Mpeg2); }
        }

        #endregion
    }
}
