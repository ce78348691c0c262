/*
 * Holds plain lists of audio, subtitle and video streams behind the IStreamContainer interface, so
 * a set of grouped streams can be passed along as one container. The constructor copies each
 * non-null sequence into its own list, enumerating it once, and leaves a list null when its
 * argument is null. The three stream getters hand back those lists as they are.
 * GetAutoDetectedCrop returns a default CropRect, and PropertyChanged starts with an empty
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ellemex.Recode.CommonContracts;
using System.ComponentModel;

namespace Ellemex.Recode.MediaInfo
{
  /// <summary>
  /// Temporary class which is needed to be transported from job viewmodel to 
  /// compression assistant data/viewmodel.
  /// </summary>
  class SimpleStreamContainer : IStreamContainer, INotifyPropertyChanged
  {
    List<IAudioStream> _audioStreams;
    List<ISubtitleStream> _subtitleStreams;
    List<IVideoStream> _videoStreams;

    /// <summary>
    /// A null argument leaves the matching property null rather than empty; SelectedSettings passes
    /// null for video, so VideoStreams is null for its container. A deferred query passed in is run
    /// once here, and because its results are copied into a new list, later changes to the query's
    /// source do not alter this container's contents.
    /// </summary>
    public SimpleStreamContainer(IEnumerable<IAudioStream> audioStreams, IEnumerable<ISubtitleStream> subtitleStreams, IEnumerable<IVideoStream> videoStreams)
    {
      if (audioStreams != null)
        _audioStreams = new List<IAudioStream>(audioStreams);
      if (subtitleStreams != null)
        _subtitleStreams = new List<ISubtitleStream>(subtitleStreams);
      if (videoStreams != null)
        _videoStreams = new List<IVideoStream>(videoStreams);
    }
    #region IStreamContainer Members

    public IEnumerable<IAudioStream> AudioStreams
    {
      get { return _audioStreams; }
    }

    public IEnumerable<IVideoStream> VideoStreams
    {
      get { return _videoStreams; }
    }

    public IEnumerable<ISubtitleStream> SubtitleStreams
    {
      get { return _subtitleStreams; }
    }

    public long Duration
    {
      get { throw new NotImplementedException(); }
    }

    public TrimRange Trim
    {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }

    public CropRect Crop
    {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }

    public CropAspectRatio CropAspect
    {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }

    public CropMode CropMode
    {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Returns a default-constructed CropRect and does not inspect the streams.
    /// </summary>
    public CropRect GetAutoDetectedCrop()
    {
      return new CropRect();
    }

    #endregion

    #region IMediaItem Members

    public string Name
    {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }

    public long Size
    {
      get { throw new NotImplementedException(); }
    }

    #endregion

    #region IItem Members

    public IItem Next
    {
      get { throw new NotImplementedException(); }
    }

    public IItem Parent
    {
      get { throw new NotImplementedException(); }
    }

    public IItem Previous
    {
      get { throw new NotImplementedException(); }
    }

    public IItem FirstChild
    {
      get { throw new NotImplementedException(); }
    }

    public IEnumerable<IItem> Children
    {
      get { throw new NotImplementedException(); }
    }

    public int Index
    {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }

    public bool CanSetName
    {
      get { throw new NotImplementedException(); }
    }

    public bool Enabled
    {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }

    public bool CanBeDisabled
    {
      get { throw new NotImplementedException(); }
    }

    public void EnableAll(bool bEnable)
    {
      throw new NotImplementedException();
    }

    public bool IsRoot
    {
      get { throw new NotImplementedException(); }
    }

    public string UniqueId
    {
      get { throw new NotImplementedException(); }
    }

    #endregion

    #region INotifyPropertyChanged Members

    /// <summary>
    /// The empty delegate means the event always has at least one handler, so it can be invoked
    /// without a null check.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged = delegate { };

    #endregion
  }
}
