using System.Globalization;
using Elnolin.Sdk.ExternalPlaylist;

namespace MiniHub.ViewModels
{
	public partial class ViewModeInfoExternalPlaylist
	{
		/// <summary>
		/// An entry of the external playlist view for one playlist, named after it with its track
		/// count; each entry gets a key of its own.
		/// </summary>
		public ViewModeInfoExternalPlaylist(ExternalPlaylistViewModel playlistItem)
			: base(string.Empty, MiniHubViewModel.ExternalPlaylist, playlistItem, (++key).ToString(CultureInfo.InvariantCulture))
		{
			this.playlistItem = playlistItem;
			if (playlistItem != null)
			{
				playlistItem.PropertyChanged += playlistItem_PropertyChanged;
				UpdateUIName();
			}
		}
	}
}
