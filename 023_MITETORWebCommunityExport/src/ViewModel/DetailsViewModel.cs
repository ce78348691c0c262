/*
 * Builds the rows of a details window from the export's media items. The first read of
 * MediaItemResults turns each item into a row with its title, outcome and a details text, then
 * caches that collection. Message is a bound text with change notification. CloseCommand closes
 * the window that the view passes in as the command parameter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MITETOR.StringResources;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Tools;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;

namespace MITETOR.WebCommunity.Export.ViewModel
{
	public class DetailsViewModel : ViewModelBase, IDetailsViewModel
	{
		#region Member Variables
		/// <summary>
		/// Stays null until MediaItemResults is first read. The rows are built once, so results set
		/// on the items after that read do not appear.
		/// </summary>
		private ObservableCollection<IMediaItemResult> _mediaItemResults = null;
		private string _message;
		private ICommand _closeCommand = null;
		#endregion

		#region PROPERTIES
		private IList<IMediaItem> MediaItems { get; set; }
		#endregion

		#region CONSTRUCTORS
		public DetailsViewModel(IList<IMediaItem> mediaItems, string message)
		{
			this.MediaItems = mediaItems;
			this.Message = message;
		}
		#endregion

		#region PUBLIC PROPERTIES
		/// <summary>
		/// MediaItemResults that are bind to the view
		/// </summary>
		public ObservableCollection<IMediaItemResult> MediaItemResults
		{
			get
			{
				if (_mediaItemResults == null)
				{
					_mediaItemResults = GetMediaItemResults();
				}

				return _mediaItemResults;
			}
		}

		/// <summary>
		/// Message above items
		/// </summary>
		public string Message
		{
			get
			{
				return _message;
			}

			set
			{
				if (_message == value)
					return;

				_message = value;
				OnPropertyChanged("Message");
			}
		}
		
		/// <summary>
		/// Command that closes the details window
		/// </summary>
		public ICommand CloseCommand
		{
			get
			{
				if (_closeCommand == null)
				{
					_closeCommand = new RelayCommand(param => (param as IWindow).Close());
				}

				return _closeCommand;
			}
		}
		#endregion

		#region PRIVATE METHODS
		private ObservableCollection<IMediaItemResult> GetMediaItemResults()
		{
			ObservableCollection<IMediaItemResult> result = new ObservableCollection<IMediaItemResult>();

			foreach (IMediaItem item in MediaItems)
			{
				string details = string.Empty;

				// An error text stored on the item takes priority over the generic text for its
				// result; the upload code stores server error messages there.
				if (!string.IsNullOrEmpty(item.ErrorDescription))
				{
					details = item.ErrorDescription;
				}
				else
				{
					switch (item.Result)
					{
						// For an unsupported type, the item's MIME type is passed into the
						// description lookup along with the result.
						case ResultType.UnsupportedType:
						{
							details = item.Result.GetLocalizableDescription(item.MimeType);
							break;
						}
						default:
						{
							details = item.Result.GetLocalizableDescription();
							break;
						}
					}
				}

				// Each row is keyed by the item's Id and takes the title, the chosen details text
				// and the result value as they are at this moment.
				MediaItemResult mediaItemResult = new MediaItemResult(item.Id)
				{
					Title = item.Title,
					Details = details,
					Result = item.Result
				};

				result.Add(mediaItemResult);
			}

			return result;
		}
		#endregion
	}
}
