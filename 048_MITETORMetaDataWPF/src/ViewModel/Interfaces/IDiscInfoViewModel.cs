/*
 * Declares a disc info view model that exposes album art, album, artist, genre and year as
 * revocable properties. It also has an editable flag and an event that carries a string when a
 * property changes.
 */
using System;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface IDiscInfoViewModel : IViewModel
	{
		event Action<string> DiscInfoPropertyChanged;

		IRevocablePropertyViewModel AlbumArt
		{
			get;
		}

		IRevocablePropertyViewModel Album
		{
			get;
		}

		IRevocablePropertyViewModel Artist
		{
			get;
		}

		IRevocablePropertyViewModel Genre
		{
			get;
		}

		IRevocablePropertyViewModel Year
		{
			get;
		}

		bool IsEditable
		{
			get;
			set;
		}
	}
}
