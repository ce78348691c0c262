using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Core.Interfaces;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces
{
    /// <summary>
    /// Backs DetailsView. MediaItemResults is observable, so results added after binding appear
    /// without rebinding.
    /// </summary>
    public interface IDetailsViewModel : IViewModel
    {
        /// <summary>
        /// Message to display inside the Details view.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// A collection of results of upload to each media item.
        /// </summary>
        ObservableCollection<IMediaItemResult> MediaItemResults { get; }

        /// <summary>
        /// A command that closes the window.
        /// </summary>
        ICommand CloseCommand { get; }
    }
}
