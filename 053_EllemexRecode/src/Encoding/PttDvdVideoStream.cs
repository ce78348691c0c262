/*
 * Describes one DVD video stream; every property reads the PTT configurator's metadata on access,
 * with nothing cached.
 */
using System.Text;
using NMTTranscoderLib;
using Ellemex.Recode.Helper;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Encoding
{
    class PttDvdVideoStream : PttDvdItem, IVideoStream
    {
        public PttDvdVideoStream(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous) : 
            base(_configurator, parent, previous) { }

        #region IVideoStream Members

        public int BitRate { get { return PttConfigurator.GetMetaInfoIntValue("DvdItem.MetaData.Video.BitRate"); } }
        public double FrameRate { get { return PttConfigurator.GetMetaInfoDoubleValue("DvdItem.MetaData.Video.FrameRate"); } }
        
        public Resolution VideoResolution
        {
            get { return new Resolution(PttConfigurator.GetMetaInfoIntValue("DvdItem.MetaData.Video.Width"),
                                        PttConfigurator.GetMetaInfoIntValue("DvdItem.MetaData.Video.Height")); }
        }
        public string Codec { get { return PttConfigurator.GetMetaInfoStringValue("DvdItem.MetaData.Video.Codec"); } }

        public VideoScanType ScanType
        {
            get 
            {
                // Only an interlaced flag of exactly 0 counts as progressive; any other value, 1
                // or -1 alike, reports interlaced.
                if (PttConfigurator.GetMetaInfoIntValue("DvdItem.MetaData.Video.Interlaced") == 0)
                    return VideoScanType.Progressive;
                return VideoScanType.Interlaced;
            }
        }
        public double AspectRatio
        {
            get
            {
                // Read as integers but stored as doubles so the division below is not truncated:
                // 16 and 9 give about 1.778, where integer division would give 1.
                double aspectX = PttConfigurator.GetMetaInfoIntValue("DvdItem.MetaData.Video.AspectX");
                double aspectY = PttConfigurator.GetMetaInfoIntValue("DvdItem.MetaData.Video.AspectY");
                // A zero denominator returns 0 instead of dividing, which for doubles would give
                // infinity or NaN.
                if (aspectY == 0) 
                    return 0;
                return aspectX/aspectY;
            }
        }

        #endregion
    }
}
