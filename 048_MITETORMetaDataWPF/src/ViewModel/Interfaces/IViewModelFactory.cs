/*
 * Declares factory methods for the program's view models: dialogs, disc and track views, album art
 * and match views. Callers pass data objects, genre and instrument lookups and flags, and get
 * interface-typed results back; the last four methods return string-keyed sets of revocable
 * property view models.
 */
using System.Collections.Generic;

using MITETOR.MetaDataWPF.Data;
using MITETOR.Utils.Client.Interface;
using System.Windows.Media.Imaging;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
    public interface IViewModelFactory
    {
        INoMatchViewModel CreateNoMatchViewModel();
		IGetMetaDataViewModel CreateGetMetaDataViewModel( IList<TrackData> tracks, IDictionary<string,string> genres );
		IMultiMatchViewModel CreateMultiMatchViewModel( IList<DiscInfo> discInfoList, IDictionary<string, string> genres, IImageResourceProvider imageResourceProvider );
        /// <summary>
        /// Genres map string to string, while instruments map each string key to a list of strings,
        /// the same shape CreateAdvancedInfoViewModel takes.
        /// </summary>
        IEditMetaDataViewModel CreateEditMetaDataViewModel( DiscInfo discInfo, IDictionary<string, string> genres, IList<string> ensembleTypes, IDictionary<string, IList<string>> instruments );
        ITrackDataViewModel CreateTrackDataViewModel(TrackData trackData, bool startNonEditable);
        IDiscInfoViewModel CreateDiscInfoViewModel(DiscInfo discInfo);
        IAdvancedInfoViewModel CreateAdvancedInfoViewModel( DiscInfo discInfo, IDictionary<string, IList<string>> instruments );
        IMessageViewModel CreateMessageViewModel(bool useYesNoButton, string message, string title);
        /// <summary>
        /// The owner is typed object, matching IRevocablePropertyViewModel.PropertyOwner.
        /// </summary>
        IAlbumArtViewModel CreateAlbumArtViewModel(BitmapFrame initialValue, object albumArtPropertyOwner);
        /// <summary>
        /// Unlike its siblings this returns IMatchAndStatusView, the same type
        /// ITrackDataViewModel.MatchControl exposes.
        /// </summary>
        IMatchAndStatusView CreateMatchAndStatusViewModel(IList<string> matches, string initialMatch);
        IEditSongViewModel CreateEditSongViewModel(IList<TrackData> tracks, IDictionary<string, string> genres);
        IDictionary<string, IRevocablePropertyViewModel> CreateRevocablePropertyViewModelsForDiscInfo(DiscInfo discInfo);
        IDictionary<string, IRevocablePropertyViewModel> CreateRevocablePropertyViewModelsForTrackData(TrackData trackData);
        IDictionary<string, IRevocablePropertyViewModel> CreateRevocablePropertyViewModelsForAdvancedDiscInfo(AdvancedDiscInfo advancedDiscInfo);
        IDictionary<string, IRevocablePropertyViewModel> CreateRevocablePropertyViewModelsForAdvancedTrackData(AdvancedTrackData advancedTrackData);
	}
}
