/*
 * Groups a compressable item's audio and subtitle streams into merged stream groups and reports
 * whether all of them are enabled. The constructor builds the groups as deferred LINQ queries and
 * hands them to a SimpleStreamContainer, which copies them into lists. GroupedAudioStreams and
 * GroupedSubtitleStreams re-run the same queries on each read, so they return newly built, sorted
 * group objects rather than the instances held by StreamContainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.MediaInfo
{
  public class SelectedSettings
  {
    private ICompressableItem _source;
    private SimpleStreamContainer _streamContainer;
    private IEnumerable<AudioStreamGroup> _groupedAudioStreams = null;
    private IEnumerable<SubtitleStreamGroup> _groupedSubtitleStreams = null;

    public SelectedSettings(ICompressableItem Source)
    {
      _source = Source;
      CreateStreamGroups();
    }

    public bool AllLanguages
    {
      get
      {
        // True when no audio stream below the source is disabled, which also holds when the source
        // has no audio streams at all.
        if (_source != null)
          return _source.Descendants().Where(v => v is IAudioStream && !v.Enabled).FirstOrDefault() == null;
        return false;
      }
    }

    public bool? AllSubtitles
    {
      get
      {
        if (_source != null)
        {
          var all = _source.Descendants().Where(v => v is ISubtitleStream).Select(v => v as ISubtitleStream);
          // Returns null rather than true when there are no subtitle streams, so callers can tell
          // "none" apart from "all enabled".
          if (all.Count() > 0)
            return all.Where(v => !v.Enabled).FirstOrDefault() == null;
        }
        return null;
      }
    }

    public IStreamContainer StreamContainer
    {
      get { return _streamContainer; }
    }

    /// <summary>
    /// Audio streams share a group only when Format, TwoLetterLC, Extension and Channels all match,
    /// because anonymous-type keys compare every member; two tracks with the same language, format
    /// and extension but 2 and 6 channels land in separate groups. Subtitles group on TwoLetterLC
    /// and Extension only.
    /// </summary>
    private void CreateStreamGroups()
    {
      //Create audio stream groups              
      _groupedAudioStreams = _source.Descendants().Where(v => v is IAudioStream).
        GroupBy(v => new { (v as IAudioStream).Format, (v as IAudioStream).TwoLetterLC, (v as IAudioStream).Extension, (v as IAudioStream).Channels }).
        Select(grp => new AudioStreamGroup(grp.ToList().Select(x => x as IAudioStream).ToList()));

      //Create subtitle stream groups
      _groupedSubtitleStreams = _source.Descendants().Where(v => v is ISubtitleStream).
        GroupBy(v => new { (v as ISubtitleStream).TwoLetterLC, (v as ISubtitleStream).Extension }).
        Select(grp => new SubtitleStreamGroup(grp.ToList().Select(x => x as ISubtitleStream).ToList()));

      _streamContainer = new SimpleStreamContainer(_groupedAudioStreams, _groupedSubtitleStreams, null);
    }

    public IEnumerable<AudioStreamGroup> GroupedAudioStreams
    {
      get
      {
        return _groupedAudioStreams.OrderBy(x => x.Language).ThenBy(x => x.Format).ToList();
      }
    }

    public IEnumerable<SubtitleStreamGroup> GroupedSubtitleStreams
    {
      get
      {
        return _groupedSubtitleStreams.OrderBy(x => x.Name).ToList();
      }
    }
  }
}
