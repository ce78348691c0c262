/*
 * View model that holds a settable message for a loading view.
 */
namespace MITETOR.WebCommunity.Core.ViewModel.Interfaces
{
    public interface ILoadingViewModel
    {
        string Message { get; set; }
    }
}
