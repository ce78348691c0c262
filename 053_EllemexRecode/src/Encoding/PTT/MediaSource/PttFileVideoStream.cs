/*
 * Describes one video stream of a probed file: bit rate, frame rate, aspect ratio, resolution,
 * codec string, scan type and the license limitation id for its format, all read from the stream
 * metadata in the constructor. When the stream reports no frame rate, the constructor walks up the
 * parents to the owning PttFileMediaSource and asks the global metadata provider for the frame
 * rate of the same stream index. The scan type comes from the interlace flag the caller passes,
 * and the media source can reset it later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Ellemex.Framework;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Resolution = Ellemex.Recode.CommonContracts.Resolution;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Encoding.PTT.Helpers;
using NMTTranscoderLib;
using Ellemex.License;

namespace Ellemex.Recode.Encoding.PTT.MediaSource
{
  public class PttFileVideoStream : PttFileItem, IVideoStream
  {

    public PttFileVideoStream(IPropertyContainer streamMetaData
          , INMTranscoderItemConfigurator configurator
          , PttFileItem parent
          , PttFileItem previous
          , string uniqueId
          , bool isInterlaced
          , int streamId)
      : base(streamMetaData, configurator, parent, previous, uniqueId)
    {
      LicenseLimitation = GetLicenseLimitation();

      BitRate = streamMetaData.GetInt32Value(PredefinedPropertyKey.Bitrate);
      FrameRate = streamMetaData.GetDoubleValue(PredefinedPropertyKey.FrameRate);
      // A zero frame rate triggers a second lookup that stops at the first PttFileMediaSource
      // ancestor. It requests only the FrameRate property for that source path, passing the file's
      // last write time, and reads stream streamId from the result. If nothing is found or any
      // step throws, FrameRate stays 0 and the error goes only to debug output.
      if(FrameRate == 0)
      {
        try
        {
          for(IItem p = parent; p != null; p = p.Parent)
            if (p is PttFileMediaSource)
            {
              MediaPath path = new MediaPath((p as PttFileMediaSource).SourcePath, false);
              IObjectMetadata mediaSource = SmmHelper.GetInstance().GlobalMetadataProvider.GetMetadata(path
                , new List<IPropertyKey>() { PropertyKeyFactory.Create(PredefinedPropertyKey.FrameRate) }
                , path.TryGetLastWriteTimeUtc());
              if (mediaSource == null)
                break;
              IPropertyContainer streamMetaDataEx = mediaSource.GetStreamMetadata(streamId);
              FrameRate = streamMetaDataEx.GetDoubleValue(PredefinedPropertyKey.FrameRate);
              break;
            }
        }
        catch (Exception ex)
        {
          Debug.WriteLine(ex.Message);
        }
      }

      AspectRatio = streamMetaData.GetDoubleValue(PredefinedPropertyKey.AspectRatio);
      // The resolution falls back to 0 x 0 whenever reading the dimension throws
      // ArgumentException.
      try
      {
        var keyResolution = Framework.SmmBasics.PropertyKeyFactory.Create(PredefinedPropertyKey.Resolution);
        var res = this.StreamMetaData.GetDimension(keyResolution);
        VideoResolution = new Resolution(res.Width, res.Height);
      }
      catch (ArgumentException)
      {
        VideoResolution = new Resolution(0, 0);
      }

      Codec = streamMetaData.GetStringValue(PredefinedPropertyKey.StreamFormat);
      ScanType = StreamMetaData.GetInt32Value(PredefinedPropertyKey.Interlaced) != 0 ? VideoScanType.Interlaced : VideoScanType.Progressive;
      // all streams are progressive exept the streams from mediasources that are interlaced
      ScanType = isInterlaced ? VideoScanType.Interlaced : VideoScanType.Progressive;
    }

    public int BitRate
    {
      get;
      private set;
    }

    public double FrameRate
    {
      get;
      private set;
    }

    public double AspectRatio
    {
      get;
      private set;
    }

    public Resolution VideoResolution
    {
      get;
      private set;
    }

    public string Codec
    {
      get;
      private set;
    }

    /// <summary>
    /// Has a public setter so the media source can overwrite it with its analysis result after
    /// construction.
    /// </summary>
    public VideoScanType ScanType
    {
      get;
      set;
    }

    public LicenseLimitationId LicenseLimitation
    {
      get;
      private set;
    }

    /// <summary>
    /// Maps the stream format string to a license limitation id; any format not listed returns
    /// Unknown, which the media source skips when it collects limitations.
    /// </summary>
    private LicenseLimitationId GetLicenseLimitation()
    {
      switch (this.StreamMetaData.GetStringValue(PredefinedPropertyKey.StreamFormat))
      {
        case "VC1":
          return LicenseLimitationId.VC1ENCODING;
        case "MPEG4_H264":
          return LicenseLimitationId.AVCENCODING;
        case "MPEG4_H263":
          return LicenseLimitationId.NEROAACCODECH263;
        case "MPEG1":
          return LicenseLimitationId.MPEG1ENCODING;
        case "MPEG2":
          return LicenseLimitationId.MPEG2ENCODING;
        case "MPEG4_P2":
        case "MPEG4_H261":
          return LicenseLimitationId.NEROAACCODECXVID;
        case "VP6":
          return LicenseLimitationId.VIDEOVP6ENCODING;
        case "WMV":
          return LicenseLimitationId.WMV9ENCODING;

        default:
          return LicenseLimitationId.Unknown;
      }
    }
  }
}
