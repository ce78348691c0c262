/*
 * View model for previewing a disc that keeps the player's current title and the job list's
 * selected item in step. MediaSourceChanged rebuilds the flat Titles list from the disc's main
 * movies and extras and picks the first stream container as the starting title.
 * CurrentlyPlayingTitleChanged pushes a new title to the DiscPlaybackController and to the job's
 * SelectedItem, CurrentJobPropertyChangedHandler carries selection changes the other way, and
 * SkipToTitleEventHandler maps title IDs reported by playback back to items in the disc tree.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
  public sealed class DiscPlaybackVM : MasterPlaybackVM
  {
    public DiscPlaybackVM()
    {
      Titles = new ObservableCollection<IDvdItem>();
    }

    public string DiscPath
    {
      get
      {
        if (MediaSource == null)
          return null;
        return MediaSource.Uri.LocalPath;
      }
    }

    public ObservableCollection<IDvdItem> Titles { get; private set; }

    public override bool CanSelectTitles
    {
      get { return Titles != null && Titles.Count > 0; }
    }

    public override GenericPlaybackController CreateVideoPlaybackController(RenderingTargetType renderingType, double volume, bool isMuted)
    {
      return new DiscPlaybackController(renderingType, volume, isMuted);
    }

    #region PlaylbackSkipToTitleEventHandler

    protected override void CurrentlyPlayingTitleChanged()
    {
      DiscPlaybackController DiscPlaybackController = Controller as DiscPlaybackController;
      if (DiscPlaybackController != null && CurrentlyPlayingTitle != null)
      {
        // Categories and multi-angle titles are replaced by their first child, written to the
        // backing field rather than the property. The two checks run in order, so a category whose
        // first child is a multi-angle title ends up on that title's first child.
        if (CurrentlyPlayingTitle is IDvdCategory)
        {
          _currentlyPlayingTitle = (CurrentlyPlayingTitle as IDvdCategory).FirstChild as IMediaItem;
        }
        if (CurrentlyPlayingTitle is IMultiAngleTitle)
        {
          _currentlyPlayingTitle = (CurrentlyPlayingTitle as IMultiAngleTitle).FirstChild as IMediaItem;
        }
        // Only an initialized controller is asked to switch; before that the title is just
        // recorded.
        if (_controllerIsInitialized)
          DiscPlaybackController.SelectTitle(CurrentlyPlayingTitle, false);

        // The job list is updated only when it already holds an IMediaItem that differs, so once
        // both agree, neither this method nor CurrentJobPropertyChangedHandler assigns again.
        var selectedItem = ((MediaContentJobVM)_currentJobViewModel).SelectedItem as IMediaItem;
        if (selectedItem != null && CurrentlyPlayingTitle != selectedItem)
          ((MediaContentJobVM)_currentJobViewModel).SelectedItem = CurrentlyPlayingTitle;
      }
      ReportPropertyChanged("Title");
    }

    protected override void CurrentJobPropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName.CompareTo("SelectedItem") == 0)
      {
        var selectedItem = ((MediaContentJobVM)_currentJobViewModel).SelectedItem as IMediaItem;
        if (selectedItem != null && CurrentlyPlayingTitle != selectedItem)
          CurrentlyPlayingTitle = selectedItem;
      }
    }

    protected override void SkipToTitleEventHandler(object sender, PlaybackSkipToTitleEventArgs args)
    {
      if (args.ResultType != PlaybackSkipToResultType.TitleChanged || String.IsNullOrEmpty(args.NewTitleId))
        return;

      IMediaItem loadedElement = null;

      // A case-insensitive "ID-Reset" marks a new title set and maps to the first IDvdTitle
      // directly under MainMovies; any other ID is looked up across the main movies and extras.
      if (String.Compare(args.NewTitleId, "ID-Reset", true) == 0)//new titleset started
        loadedElement = LocateFirstItem();
      else
        loadedElement = LocateTitleWithID(args.NewTitleId);

      if (loadedElement != null
        && CurrentlyPlayingTitle != loadedElement
        )
      {
        // Sets the field rather than the property, then selects the same item in the job list.
        _currentlyPlayingTitle = loadedElement;
        ((MediaContentJobVM)_currentJobViewModel).SelectedItem = CurrentlyPlayingTitle;
      }
    }

    #endregion


    protected override void OnPlaybackDone()
    {
      base.OnPlaybackDone();
      // leave preview screen if play back has been finished
      Locator.Instance.MasterVM.TrySelectView("MainViewMode.DiscRippingJobs");
    }

    protected override void MediaSourceChanged()
    {
      // Cleared first so that a null or non-disc source leaves the list empty.
      Titles.Clear();
      if (MediaSource == null)
        return;

      IDvdMediaSource dvdMediaSource = MediaSource as IDvdMediaSource;
      if (dvdMediaSource == null)
        return;

      Titles.Add(dvdMediaSource.MainMovies);
      // MainMovies contributes matching items from every depth below it, Extras only its direct
      // children; each category node is added just before its own items.
      foreach (IItem element in dvdMediaSource.MainMovies.Descendants())
        if (element is IStreamContainer || element is IMultiAngleTitle)
          Titles.Add(element as IDvdItem);

      Titles.Add(dvdMediaSource.Extras);
      foreach (IItem element in dvdMediaSource.Extras.ImmediateChildren())
        if (element is IStreamContainer || element is IMultiAngleTitle)
          Titles.Add(element as IDvdItem);

      // Starts on the first stream container, which skips the two category entries added above.
      CurrentlyPlayingTitle = Titles.FirstOrDefault(o => o is IStreamContainer) as IStreamContainer;
      ReportPropertyChanged("Title");
      ReportPropertyChanged("Titles");
      ReportPropertyChanged("CanSelectTitles");
    }


    /// <summary>
    /// used in case there is a new title set. one have to locate the first playable item
    /// to set the selection on job list correct too.
    /// </summary>
    /// <returns></returns>
    private IMediaItem LocateFirstItem()
    {
      IDvdMediaSource dvdMediaSource = MediaSource as IDvdMediaSource;
      if (dvdMediaSource == null)
        return null;
      // Only direct children of MainMovies are checked; the result is null when none is an
      // IDvdTitle.
      foreach (IItem element in dvdMediaSource.MainMovies.ImmediateChildren())
      {
        IDvdTitle title = element as IDvdTitle;
        if (title != null)
          return title;
      }

      return null;
    }

    private IMediaItem LocateTitleWithID(string uniqueId)
    {
      IDvdMediaSource dvdMediaSource = MediaSource as IDvdMediaSource;
      if (dvdMediaSource == null)
        return null;

      // Main movies are searched before extras, and the first case-insensitive UniqueId match
      // wins.
      foreach (IItem element in dvdMediaSource.MainMovies.Descendants())
      {
        if (String.Compare(element.UniqueId, uniqueId, true) == 0)
        {
          IItem title = element;
          // Climbs from the matched node to the nearest enclosing IDvdTitle or IDvdAngle, or keeps
          // the node itself if it already is one.
          while (!(title is IDvdTitle) && !(title is IDvdAngle))
            title = title.Parent;     // traverse the tree upwards
          return (title as IMediaItem);
        }
      }

      foreach (IItem element in dvdMediaSource.Extras.Descendants())
      {
        if (String.Compare(element.UniqueId, uniqueId, true) == 0)
        {
          IItem title = element;
          while (!(title is IDvdTitle) && !(title is IDvdAngle))
            title = title.Parent;     // traverse the tree upwards
          return title as IMediaItem;
        }
      }
      return null;
    }
  }
}
