/*
 * Describes one video stream, filled from configurator metadata at construction. The codec key is
 * mapped to a display string, and aspect ratio, resolution, frame rate, bit rate and scan type are
 * read. When no metadata exists, all properties keep their defaults, and VideoResolution stays
 * unset.
 */
using System;
using System.Text;
using NMCoFoundationLib;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Encoding
{
    internal class PttBdVideoStream : PttBdItem, IVideoStream
    {
        #region Construction

        public PttBdVideoStream(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous, int internalIndex)
            : base(_configurator, parent, previous, internalIndex)
        {
            
            INMCFConstStringVariantDictionary metaInfo = _configurator.GetItemMetaInformation();
            if (metaInfo != null)
            {
                // Both parts are read as integers and then held as doubles, so the division below
                // keeps its fraction.
                double AspectX = Convert.ToInt32(metaInfo.GetValue("BdItem.MetaData.Video.AspectX"));
                double AspectY = Convert.ToInt32(metaInfo.GetValue("BdItem.MetaData.Video.AspectY"));
                    
                // For example, 16 and 9 give about 1.778. A zero or missing AspectY gives 0
                // instead of a division by zero.
                AspectRatio = (AspectY != 0) ? AspectX / AspectY : 0;
                
                Codec = _converterEncoding.Convert(metaInfo.GetValue("BdItem.MetaData.Video.Codec") as string);
                FrameRate = Convert.ToDouble(metaInfo.GetValue("BdItem.MetaData.Video.FrameRate"));
                int width = Convert.ToInt32(metaInfo.GetValue("BdItem.MetaData.Video.Width"));
                int height = Convert.ToInt32(metaInfo.GetValue("BdItem.MetaData.Video.Height"));
                VideoResolution = new Resolution(width, height);
                BitRate = Convert.ToInt32(metaInfo.GetValue("BdItem.MetaData.Video.BitRate"));
                // Any nonzero Interlaced value counts as interlaced; zero or missing counts as
                // progressive.
                ScanType = Convert.ToInt32(metaInfo.GetValue("BdItem.MetaData.Video.Interlaced")) != 0 ? VideoScanType.Interlaced : VideoScanType.Progressive;
            }
        }

        #endregion

        #region Public Properties

        public int BitRate { get; protected set; }
        public double FrameRate { get; protected set; }
        public Resolution VideoResolution { get; protected set; }
        public string Codec { get; protected set; }
        public VideoScanType ScanType { get; protected set; }
        public double AspectRatio { get; protected set; }
        #endregion Public Properties

        #region string to type converters

        /// <summary>
        /// Maps codec keys to short display names; the localized "idsUnknown" string is what the
        /// converter is constructed with. The static field is built once per process.
        /// </summary>
        private static PttStringToTypeConverter<string> _converterEncoding = new PttStringToTypeConverter<string>(StringLoader.LoadString("idsUnknown"))
        {
            {"BdItem.MetaData.Video.Codec.H264", "H264"},
            {"BdItem.MetaData.Video.Codec.Mpeg2", "MPEG2"},
            {"BdItem.MetaData.Video.Codec.MVC", "MVC"}
        };
        #endregion
    }
}
