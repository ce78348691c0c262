/*
 * Backs the summary shown after an upload to a community, deriving a header, counts and the
 * visibility of the details button from each media item's result. The uploaded count is computed
 * once and cached, so later changes to item results are not reflected in it. ShowDetailsCommand
 * gathers every item whose result is not Uploaded and opens a modal details view for them. The
 * factories build that view, and it is owned by the upload window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MITETOR.Utils.Client.Tools;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Export.View.Interfaces;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.StringResources;

namespace MITETOR.WebCommunity.Export.ViewModel
{
  public class UploadFinishedViewModel : ViewModelBase, IUploadFinishedViewModel
  {
    #region Private datamembers

    private ICommand _closeCommand;
    private ICommand _tellAFriendCommand;
    private ICommand _viewOnlineCommand;
    private ICommand _showDetailsCommand;

    /// <summary>
    /// Stays null until TotalUploaded is first read; after that it holds the cached count.
    /// </summary>
    private int? _totalUploaded;


    private IList<IMediaItem> MediaItems { get; set; }
    private IViewFactory ViewFactory { get; set; }
    private IViewModelFactory ViewModelFactory { get; set; }
    #endregion

    #region Public properties

    public UploadFinishedViewModel(string communityName, IList<IMediaItem> mediaItems, IViewFactory viewFactory, IViewModelFactory viewModelFactory)
    {
      CommunityName = communityName;
      MediaItems = mediaItems;
      ViewFactory = viewFactory;
      ViewModelFactory = viewModelFactory;
    }

    public string CommunityName { get; set; }

    public string UploadHeader
    {
      get
      {
        // A single uploaded item is enough to select the success header, and zero selects the
        // failure header; both are formatted with CommunityName.
        if (TotalUploaded > 0)
        {
          return string.Format(Strings.IDS_EXPORT_UPLOADTOXSUCCESSFUL, CommunityName);
        }
        return string.Format(Strings.IDS_EXPORT_UPLOADTOXFAILED, CommunityName);
      }
    }

    public string UploadMessage
    {
      get
      {
        if (TotalUploaded > 0)
        {
          return string.Empty;
        }
        return string.Empty;
      }
    }

    public int TotalUploaded
    {
      get
      {
        if (_totalUploaded == null)
        {
          // Counts the items whose Result is Uploaded; two Uploaded items and one item with
          // another result give 2.
          _totalUploaded = MediaItems.Where(item => item.Result == ResultType.Uploaded).ToList().Count;
        }
        return _totalUploaded.Value;
      }
    }

    public int TotalItemCount
    {
      get
      {
        return MediaItems.Count;
      }
    }

    public Visibility DetailsVisibility
    {
      get
      {
        // Shows the details button whenever at least one item did not upload: 5 items with 3
        // uploaded gives Visible, and 5 of 5 gives Hidden.
        if (TotalItemCount != TotalUploaded)
        {
          return Visibility.Visible;
        }
        return Visibility.Hidden;
      }
    }

    public BitmapFrame Thumbnail
    {
      get
      {
        // Reads the first item, so the list must not be empty.
        return MediaItems[0].Thumbnail;
      }
    }

    #region Commands

    public ICommand CloseCommand
    {
      get
      {
        if (_closeCommand == null)
        {
          // The command parameter is expected to be the IWindow to close.
          _closeCommand = new RelayCommand((param) =>
          {
            (param as IWindow).Close();
          });
        }

        return _closeCommand;
      }
    }

    public ICommand TellAFriendCommand
    {
      get
      {
        if (_tellAFriendCommand == null)
        {
          _tellAFriendCommand = new RelayCommand((param) =>
          {
          }, (param) =>
          {
            return false;
          });
        }
        return _tellAFriendCommand;
      }
    }

    public ICommand ViewOnlineCommand
    {
      get
      {
        if (_viewOnlineCommand == null)
        {
          _viewOnlineCommand = new RelayCommand((param) =>
          {
          }, (param) =>
          {
            return false;
          });
        }

        return _viewOnlineCommand;
      }
    }

    public ICommand ShowDetailsCommand
    {
      get
      {
        if (_showDetailsCommand == null)
        {
          _showDetailsCommand = new RelayCommand(param =>
          {
            // Unlike TotalUploaded, this filter runs afresh on every execution.
            List<IMediaItem> errorItems = MediaItems.Where(item => item.Result != ResultType.Uploaded).ToList();
            string message = string.Format("The following files couldn't be uploaded to {0}", CommunityName);
            IDetailsViewModel dvm =
                this.ViewModelFactory.CreateDetailsViewModel(errorItems, message);
            var detailsView = this.ViewFactory.CreateDetailsView(dvm);
            // Setting the upload window as owner and using ShowDialog keeps the dialog modal over
            // that window until it is dismissed.
            detailsView.Owner = this.ViewFactory.UploadWindowView;
            detailsView.ShowDialog();
          });
        }
        return _showDetailsCommand;
      }
    }

    #endregion

    #endregion
  }
}
