using System;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Encoding
{
    /// <summary>
    /// Chooses the picture size of the output from the profile and the source.
    /// </summary>
    public static class ResolutionHelper
    {
        /// <summary>
        /// Sets the encoder's width and height: the profile's size (the source's size when the
        /// profile keeps it). When the profile keeps the source's aspect ratio (BestFit), the
        /// picture is made to fit into the profile's size with the source's shape; the sizes are
        /// even, and the encoder takes its nearest supported values.
        /// </summary>
        public static void SetCorrectedResolution(IEncoder encoder, RecodeBaseProfile profile, IVideoStream videoStream)
        {
            var source = videoStream != null ? videoStream.VideoResolution : null;
            int width = profile.ResolutionX;
            int height = profile.ResolutionY;
            if ((width <= 0 || height <= 0) && source != null)
            {
                width = source.Horizontal;
                height = source.Vertical;
            }
            if (width <= 0 || height <= 0)
            {
                return;
            }

            if (profile.AspectRatioID.ID == AspectSelection.BestFit && source != null && source.Horizontal > 0 && source.Vertical > 0)
            {
                double sourceAspect = videoStream.AspectRatio > 0 ? videoStream.AspectRatio : (double)source.Horizontal / source.Vertical;
                if ((double)width / height > sourceAspect)
                {
                    width = (int)Math.Round(height * sourceAspect);
                }
                else
                {
                    height = (int)Math.Round(width / sourceAspect);
                }
            }

            encoder.Video.Width.SetBestMatchingSupportedValue(width & ~1);
            encoder.Video.Height.SetBestMatchingSupportedValue(height & ~1);
        }
    }
}
