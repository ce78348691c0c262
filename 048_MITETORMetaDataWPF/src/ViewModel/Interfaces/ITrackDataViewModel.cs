/*
 * Contract for one track, exposing each tag field as its own revocable property view model
 * alongside an identifier, a match view and status text.
 */
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface ITrackDataViewModel : IViewModel
    {
        IRevocablePropertyViewModel Track { get; }
        IRevocablePropertyViewModel Album { get; }
        IRevocablePropertyViewModel Artist { get; }
        IRevocablePropertyViewModel Title { get; }
        IRevocablePropertyViewModel Genre { get; }
        IRevocablePropertyViewModel Year { get; }
        IRevocablePropertyViewModel AlbumArt { get; }
        string TrackId { get; }
        IMatchAndStatusView MatchControl { get; }
        string Status { get; set; }
        /// <summary>
        /// Takes a property name, unlike the parameterless Refresh of each field's view model.
        /// </summary>
        void Refresh(string propertyName);
        bool IsSelected { get; set; }
        void ShowMatchList();
    }
}
