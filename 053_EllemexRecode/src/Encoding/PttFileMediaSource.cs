/*
 * Builds the item tree for one media file and answers license, profile, size and audio-only
 * questions about it. Create probes the file for metadata and a thumbnail, constructs the root
 * item, then applies an optional analysis result for interlacing, telecine, field order and
 * cropping. The constructor adds a stream container named "Title" plus its index for each child of
 * the root configurator, and fills each one with audio, video and subtitle items built from the
 * file's stream metadata. License checks collect the limitation ids of the audio and video
 * streams. IsAudioOnly pushes the audio-only option into the configurators and toggles the
 * non-audio items under the first title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Drawing;
using System.ComponentModel;

using Ellemex.Framework;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Recode;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding.PTT;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Encoding.PTT.Helpers;
using Ellemex.Recode.Encoding.PTT.MediaSource;


namespace Ellemex.Recode.Encoding
{
  public class PttFileMediaSource : PttFileItem, IMediaSource
  {
    private long _compressedSize;
    private bool _isAudioOnly;

    public string SourcePath { get; private set; }
    public bool IsInterlaced { get; private set; }
    public bool IsTelecined { get; private set; }
    public bool IsTopFieldFirst { get; private set; }
    public CropRect CropRectangle { get; private set; }
    /// <summary>
    /// Returns null when the file yields no metadata or no streams, or when construction throws;
    /// the exception is only written to debug output.
    /// </summary>
    public static PttFileMediaSource Create(NMTTranscoderLib.INMTranscoder transcoder
      , string path, FileAnalysis analysis)
    {
      PttFileMediaSource src = null;
      Bitmap bitmap = null;
      IObjectMetadata mediaSource = MetadataHelper.GetFileMetaDataAndThumbnail(path, MetadataHelper.PropertySets.All, out bitmap);
      if (mediaSource != null && mediaSource.StreamCount > 0)
      {
        try
        {
          src = new PttFileMediaSource(mediaSource, transcoder, path, bitmap);
          // The streams were built while IsInterlaced was still false, so they start as
          // progressive; with an analysis, the scan type of every video descendant is rewritten
          // from the analysis result.
          if (analysis != null)
          {
            src.IsInterlaced = analysis.IsInterlaced;
            src.IsTelecined = analysis.IsTelecined;
            src.IsTopFieldFirst = analysis.IsTopFieldFirst;
            src.CropRectangle = analysis.CropRectangle;

            foreach (var vidStream in src.Descendants().Where(s => s is PttFileVideoStream).Select(s => s as PttFileVideoStream))
            {
              vidStream.ScanType = src.IsInterlaced ? VideoScanType.Interlaced : VideoScanType.Progressive;
            }
          }
        }
        catch (Exception ex)
        {
          Debug.WriteLine(ex.Message);
        }
      }
      return src;
    }

    public Uri Uri { get; private set; }

    #region construction

    /// <summary>
    /// The root item uses the metadata of stream 0 and the transcoder's root configurator, with id
    /// "Root" and no parent or previous sibling. new Uri throws for a relative path and
    /// FileInfo.Length throws for a missing file; either one makes Create return null.
    /// </summary>
    private PttFileMediaSource(IObjectMetadata retrievedMetaData, NMTTranscoderLib.INMTranscoder transcoder, string path, Bitmap thumbnail)
      : base(retrievedMetaData.GetStreamMetadata(0), transcoder.GetRootItemConfigurator(), null, null, "Root")
    {
      RetrievedMetaData = retrievedMetaData;
      Transcoder = transcoder;
      Thumbnail = thumbnail;
      Uri = new Uri(path);
      SourcePath = path;
      Size = new FileInfo(path).Length;

      this.AddFirstChild(this, this.PttConfigurator);
      
      // Duration, and the name when the container gives none, are taken from the first title
      // container once all children exist.
      Duration = (FirstChild as PttFileItem).Duration;

      Name = string.IsNullOrEmpty(FirstChild.Name) ? Path.GetFileNameWithoutExtension(SourcePath) : FirstChild.Name; // Use filename without extension as source name if container doesn't provide any title

    }
    #endregion

    /// <summary>
    /// Gathers the distinct non-Unknown limitation ids of the video streams and then the audio
    /// streams; with selectedItemsOnly, only enabled streams count. The queries run lazily, on each
    /// enumeration.
    /// </summary>
    public IEnumerable<Ellemex.License.LicenseLimitationId> GetSourceCodecLimitations(bool selectedItemsOnly)
    {
      var audioLimits = this
          .Descendants()
          .Where(a => (a is PttFileAudioStream) && (!selectedItemsOnly || a.Enabled) && ((a as PttFileAudioStream).LicenseLimitation != Ellemex.License.LicenseLimitationId.Unknown))
          .Select(a => (a as PttFileAudioStream).LicenseLimitation);
      var videoLimits = this
          .Descendants()
          .Where(a => (a is PttFileVideoStream) && (!selectedItemsOnly || a.Enabled) && ((a as PttFileVideoStream).LicenseLimitation != Ellemex.License.LicenseLimitationId.Unknown))
          .Select(a => (a as PttFileVideoStream).LicenseLimitation);

      return videoLimits.Concat(audioLimits).Distinct();
    }

    /// <summary>
    /// Checks every stream, selected or not, and returns false at the first limitation that the
    /// license handler does not report as LimOK; a file with no limitations is allowed.
    /// </summary>
    public bool IsAllowedByLicense()
    {
      foreach (var l in this.GetSourceCodecLimitations(false))
        if (l != Ellemex.License.LicenseLimitationId.Unknown && EncoderLicenseHandling.CheckLimitationID(l, true) != RecodeLimitationState.LimOK)
          return false;
      return true;
    }

    /// <summary>
    /// Copies the profile of each title's PttEncoder onto that title. Titles without such an
    /// encoder or profile keep their current profile, and a null container changes nothing.
    /// </summary>
    public virtual void SetEncoderProfile(IEncoderContainer encoderContainer)
    {
      if (encoderContainer != null)
      {
        foreach (PttItem titleOrS in this.MediaTitles(true))
				{
          PttEncoder encoder = encoderContainer[titleOrS] as PttEncoder;
					if (encoder != null && encoder.Profile != null)
						titleOrS.SetProfile(encoder.Profile);
				}
      }
    }

    /// <summary>
    /// Any failure while getting the estimate reports a size of 0, which still raises the change
    /// notification.
    /// </summary>
    public void UpdateEstimatedSize()
    {
      try
      {
				CompressedSize = this.PttConfigurator.GetItemOptions().GetEstimatedSize();
      }
      catch (Exception e)
      {
        Debug.WriteLine(e.ToString());
        CompressedSize = 0;
      }
    }

    /// <summary>
    /// Raises a property change on every set, even when the value is unchanged.
    /// </summary>
    public long CompressedSize
    {
      get { return _compressedSize; }
      protected set
      {
        _compressedSize = value;
        this.OnPropertyChanged("CompressedSize");
      }
    }

    public static readonly string RootTitleName = "Title";

    /// <summary>
    /// Creates a PttFileStreamContainer for each child of the root configurator, pairing child j
    /// with stream metadata j and the id "Title" plus j, and links each container to the previous
    /// one through last. Each container is then filled by AddChildren and enabled.
    /// </summary>
    private void AddFirstChild(PttFileItem item, NMTTranscoderLib.INMTranscoderItemConfigurator configurator)
    {
      if (item == null)
        return;

      int i = configurator.GetChildItemCount();
      PttFileItem last = null;
      for (int j = 0; j < i; j++)
      {
        string streamId = configurator.GetChildItemId(j);
        var cfg = configurator.GetChildItemConfigurator(streamId);

        IPropertyContainer streamMetaData = this.RetrievedMetaData.GetStreamMetadata(j);
        PttFileStreamContainer streamItem = new PttFileStreamContainer(streamMetaData, cfg, item, last, RootTitleName + j);
        if (streamItem != null)
        {
          AddChildren(streamItem, streamItem.PttConfigurator);
          streamItem.EnableAll(true);
          last = streamItem;
        }
      }
    }

    /// <summary>
    /// Adds one item per stream in the file's metadata under the given container, pairing stream i
    /// with the container's child configurator i. Stream types other than VIDEO, AUDIO and
    /// SUBPICTURE get no item but still use up an id, so each id is "Stream" plus the stream index.
    /// </summary>
    private void AddChildren(PttFileItem item, NMTTranscoderLib.INMTranscoderItemConfigurator configuratior)
    {
      int iNumAudio = 0;
      int iVideo = 0;
      PttFileItem last = null;
      IPropertyContainer streamMetaData = null;

      IPropertyKey streamTypeKey = PropertyKeyFactory.Create(PredefinedPropertyKey.StreamType);
      int j = 0;

      for (int i = 0; i < this.RetrievedMetaData.StreamCount; i++)
      {
        var cfg = configuratior.GetChildItemConfigurator(configuratior.GetChildItemId(i));
        PttFileItem streamItem = null;
        streamMetaData = this.RetrievedMetaData.GetStreamMetadata(i);
        // A missing stream metadata entry ends the whole method, so later streams, the audio
        // numbering and the SourceType assignment are all skipped.
        if (streamMetaData == null)
          return;
        string type = streamMetaData.GetString(streamTypeKey);

        MetadataHelper.GetMetaInfoStringValue(cfg, "NMT.MetaData.Item.Type");
        string streamId = @"Stream" + (j++).ToString();
        switch (type)
        {
          case "VIDEO":
            streamItem = new PttFileVideoStream(streamMetaData, cfg, item, last, streamId, IsInterlaced, i);
            iVideo++;
            // Video items are named by a running video count, so the second video gets the
            // localized title format filled with 2.
            streamItem.Name = string.Format(Ellemex.Recode.Resources.StringLoader.LoadString("idsVideoTitle"), iVideo);
            this.Duration = streamItem.Duration;
            break;
          case "AUDIO":
            streamItem = new PttFileAudioStream(streamMetaData, cfg, item, last, streamId);
            iNumAudio++;
            break;
          case "SUBPICTURE":
            streamItem = new PttFileSubtitleStream(streamMetaData, cfg, item, last, streamId);
            break;
        }
        if (streamItem != null)
        {
          streamItem.EnableAll(true);
          last = streamItem;
        }
      }

      // Numbers the audio streams under this container from 0, ordered by language and then by
      // format. For example, two streams in one language and one in a language that sorts later
      // get 0, 1 and 2.
      int ii = 0;
      foreach (var audioStreams in item.Descendants()
        .Where(a => a is IAudioStream)
        .OrderBy(a => (a as IAudioStream).Language)
        .ThenBy(a => (a as IAudioStream).Format)
        .Select(a => a as PttItem))
				{
          audioStreams.Index = ii++;
				}
      // A container with at least one video stream marks the source as a video file, otherwise as
      // an audio file; the last container processed decides.
      this.SourceType = iVideo > 0 ? MediaSourceType.VideoFile : MediaSourceType.AudioFile;
    }

    #region IMediaSource Members
    public MediaSourceType SourceType
    {
      get;
      private set;
    }

    #endregion

    #region IDisposable Members

    public NMTTranscoderLib.INMTranscoder Transcoder
    {
      get;
      private set;
    }

    public Bitmap Thumbnail
    {
      get;
      protected set;
    }

    public IObjectMetadata RetrievedMetaData
    {
      get;
      protected set;
    }

    public void Dispose()
    {
      Dispose(true);
    }

    protected void Dispose(bool releaseManagedResources)
    {
      if (releaseManagedResources)
      {
        NMTTranscoderLib.INMTranscoder transcoder = this.Transcoder;
      }
    }

    #endregion
    /// <summary>
    /// Setting true sets the audio-only option on every descendant of the root's configurator,
    /// logging and skipping any that fail. Items under the first title that are not audio streams
    /// are then disabled when the value is true and enabled when it is false; setting false does
    /// not clear the configurator option.
    /// </summary>
    public bool IsAudioOnly
    {
      get { return _isAudioOnly; }
      set
      {
        _isAudioOnly = value;
        if (_isAudioOnly)
        {
          foreach (NMTTranscoderLib.INMTranscoderItemConfigurator nMTTranscoderItemConfigurator in PttConfigurator.Descendants())
          {
            try
            {
							nMTTranscoderItemConfigurator.GetItemOptions().SetAudioOnly(true);
            }
            catch (Exception ex)
            {
              Debug.WriteLine(ex.ToString());
            }
          }
        }
				foreach (IItem i in this.FirstChild.Descendants().Where(i => !(i is IAudioStream))
					.ToArray())
				{
					i.Enabled = !_isAudioOnly;
				}
      }
    }
  }
}
